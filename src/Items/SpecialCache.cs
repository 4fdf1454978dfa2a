/*
 * Provides one shared SpecialItem for each combination of special class, required ship class,
 * rarity, durability and binding flags. The buffer overload decodes the fields in wire order and
 * delegates to the keyed Get. That Get walks a four-level dictionary, adding any missing level, to
 * a four-slot array indexed by the binding flags, and creates the item on first use. GetUpgrade
 * turns an engineering action into adjusted attributes and returns the cached item for them
 * through the same Get, never editing the one it was given.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
    public static class SpecialCache
    {
        /// <summary>
        /// Static cache shared by every caller; entries are never removed, so memory grows with
        /// each distinct combination.
        /// </summary>
        private static readonly Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>> _cache = new Dictionary<SpecialClass, Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>>();

        /// <summary>
        /// The byte layout is rarity, durability, noDrop, the bindOnEquip byte only when noDrop is
        /// false, then special class and ship class.
        /// </summary>
        public static SpecialItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // With noDrop set there is no bind-on-equip byte and the flag defaults to false, so
            // slot 0 is never filled from this path.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (SpecialClass) input.Get();
            var ship = (ShipClass) input.Get();

            return Get( type, ship, rarity, durability, noDrop, bindOnEquip );
        }

        public static SpecialItem Get( SpecialClass type, ShipClass ship, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // A single lock around the walk and the creation keeps one instance per key even under
            // concurrent calls.
            lock (_cache)
            {
                Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>> ships;
                if (!_cache.TryGetValue( type, out ships ))
                {
                    ships = new Dictionary<ShipClass, Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>>();
                    _cache[type] = ships;
                }

                Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>> rarities;
                if (!ships.TryGetValue( ship, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, SpecialItem[]>>();
                    ships[ship] = rarities;
                }

                Dictionary<sbyte, SpecialItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, SpecialItem[]>();
                    rarities[rarity] = durabilities;
                }

                SpecialItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new SpecialItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Slot 0 is noDrop with bindOnEquip, 1 is noDrop alone, 2 is bindOnEquip alone,
                // and 3 is neither flag.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new SpecialItem( type, ship, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Null means CanUpgrade refused or the switch has no case for the action; otherwise one
        /// attribute is changed and the rest are copied.
        /// </summary>
        public static SpecialItem GetUpgrade( EngineeringType type, SpecialItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Repair adds 10 durability capped at 100, so 70 becomes 80 and 94 becomes 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.RequiredShip, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // Class up moves the required ship to the next ShipClass value by number, and
                // class down to the previous one.
                case EngineeringType.CLASS_UP: return Get( item.Class, item.RequiredShip + 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.CLASS_DOWN: return Get( item.Class, item.RequiredShip - 1, item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                // Only rarity advances one enum step; the ship requirement is kept.
                case EngineeringType.RARITY: return Get( item.Class, item.RequiredShip, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
