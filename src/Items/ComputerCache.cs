/*
 * Keeps one shared ComputerItem per combination of computer class, required ship class, rarity,
 * durability and binding flags. The buffer overload decodes these fields in wire order and
 * delegates to the keyed Get. That Get descends a four-level dictionary, creating missing levels,
 * to a four-slot array indexed by the flag pair, and builds the item only when its slot is empty.
 * GetUpgrade maps an engineering action to new attribute values and looks them up through the same
 * Get, so the result is a separate cached instance.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
    public static class ComputerCache
    {
        /// <summary>
        /// Static and process-wide; nothing removes entries, so the tree grows with each new
        /// combination requested.
        /// </summary>
        private static readonly Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>> _cache = new Dictionary<ComputerClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>>();

        /// <summary>
        /// Read order is rarity, durability, noDrop, the bindOnEquip byte only when noDrop is
        /// false, then computer class and ship class.
        /// </summary>
        public static ComputerItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // When noDrop is set, no bind-on-equip byte is present and the flag is taken as false,
            // so decoded items never reach slot 0.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (ComputerClass) input.Get();
            var ship = (ShipClass) input.Get();

            return Get( type, ship, rarity, durability, noDrop, bindOnEquip );
        }

        public static ComputerItem Get( ComputerClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // Locking the whole tree keeps the check-then-create sequence atomic, so two threads
            // cannot each build an item for the same key.
            lock (_cache)
            {
                Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>> ships;
                if (!_cache.TryGetValue( type, out ships ))
                {
                    ships = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>>();
                    _cache[type] = ships;
                }

                Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>> rarities;
                if (!ships.TryGetValue( ship, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, ComputerItem[]>>();
                    ships[ship] = rarities;
                }

                Dictionary<sbyte, ComputerItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, ComputerItem[]>();
                    rarities[rarity] = durabilities;
                }

                ComputerItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new ComputerItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Slot index: noDrop with bindOnEquip is 0, noDrop alone is 1, bindOnEquip alone
                // is 2, and neither flag is 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new ComputerItem( type, ship, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Gives null if CanUpgrade refuses the action or no case handles it; otherwise only one
        /// attribute changes and the rest are copied from the item.
        /// </summary>
        public static ComputerItem GetUpgrade( EngineeringType type, ComputerItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Durability rises by 10 but is capped at 100, so 85 becomes 95 and 97 becomes
                // 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.RequiredShip, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // The required ship becomes the next ShipClass value by numeric order; class down
                // uses the previous value.
                case EngineeringType.CLASS_UP: return Get( item.Class, item.RequiredShip + 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.CLASS_DOWN: return Get( item.Class, item.RequiredShip - 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                // Rarity advances one enum step while the ship requirement stays the same.
                case EngineeringType.RARITY: return Get( item.Class, item.RequiredShip, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
