/*
 * Hands out shared ArmorItem instances so that armor with identical attributes is represented by
 * one object. The buffer overload decodes the fields and passes them to the keyed Get. That Get
 * walks a four-level dictionary (class, ep, rarity, durability) down to a four-slot array chosen
 * by the two binding flags, and creates the item the first time a combination is requested.
 * GetUpgrade works out the changed attributes for an engineering action and fetches the matching
 * instance through the same Get, returning another cached object rather than altering the one
 * passed in.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class ArmorCache
    {
        /// <summary>
        /// Static and shared by every caller; entries are only ever added, so each distinct
        /// combination stays cached for the life of the process.
        /// </summary>
        private static readonly Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>> _cache = new Dictionary<ArmorClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>>();

        /// <summary>
        /// Fields are read in a fixed order: rarity, durability, noDrop, the bindOnEquip byte only
        /// when noDrop is false, then class and ep. The byte stream must follow this layout or
        /// every later field shifts.
        /// </summary>
        public static ArmorItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // A no-drop item carries no bind-on-equip byte and is treated as not bind-on-equip, so
            // items decoded here never use slot 0.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (ArmorClass) input.Get();
            var ep = input.Get();

            return Get( type, ep, rarity, durability, noDrop, bindOnEquip );
        }

        public static ArmorItem Get( ArmorClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // One lock over the whole tree makes creating missing levels and filling a slot a
            // single step, so concurrent requests for the same key receive the same instance.
            lock (_cache)
            {
                Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>> eps;
                if (!_cache.TryGetValue( type, out eps ))
                {
                    eps = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>>();
                    _cache[type] = eps;
                }

                Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>> rarities;
                if (!eps.TryGetValue( ep, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, ArmorItem[]>>();
                    eps[ep] = rarities;
                }

                Dictionary<sbyte, ArmorItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, ArmorItem[]>();
                    rarities[rarity] = durabilities;
                }

                ArmorItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new ArmorItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Each flag pair gets its own slot: both flags map to 0, noDrop only to 1,
                // bindOnEquip only to 2, and neither to 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new ArmorItem( type, ep, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Returns null when CanUpgrade rejects the action or the switch has no case for it;
        /// otherwise returns the cached item that differs only in the adjusted attribute.
        /// </summary>
        public static ArmorItem GetUpgrade( EngineeringType type, ArmorItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Repair adds 10 durability and caps it at 100, so 40 becomes 50 and 95 becomes
                // 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.BaseEP, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // The ep key is BaseEP plus one, computed as int and cast back to sbyte.
                case EngineeringType.RANK_UP: return Get( item.Class, (sbyte) ( item.BaseEP + 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.RANK_DOWN: return Get( item.Class, (sbyte) ( item.BaseEP - 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                // Rarity steps to the next enum value by numeric order.
                case EngineeringType.RARITY: return Get( item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
