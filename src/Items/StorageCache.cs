/*
 * Keeps one shared StorageItem per combination of storage class, ep, rarity, durability and
 * binding flags. The buffer overload decodes these fields and passes them to the keyed Get. That
 * Get descends a four-level dictionary to a four-slot array chosen by the flag pair, building the
 * item only when its slot is empty. GetUpgrade computes the changed attribute for repair, rank or
 * rarity actions and fetches that combination from the same Get, so the result is another cached
 * object.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class StorageCache
    {
        /// <summary>
        /// Lives for the whole process and only gains entries.
        /// </summary>
        private static readonly Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>> _cache = new Dictionary<StorageClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>>();

        /// <summary>
        /// Fields arrive as rarity, durability, noDrop, the bindOnEquip byte only when noDrop is
        /// false, then storage class and ep.
        /// </summary>
        public static StorageItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // No-drop storage has no bind-on-equip byte and is treated as not bind-on-equip, so
            // slot 0 stays unused for decoded items.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (StorageClass) input.Get();
            var ep = input.Get();

            return Get( type, ep, rarity, durability, noDrop, bindOnEquip );
        }

        public static StorageItem Get( StorageClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // The lock spans the lookup and the creation, so concurrent callers with equal
            // arguments get one shared instance.
            lock (_cache)
            {
                Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>> eps;
                if (!_cache.TryGetValue( type, out eps )) {
                    eps = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>>();
                    _cache[type] = eps;
                }

                Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>> rarities;
                if (!eps.TryGetValue( ep, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, StorageItem[]>>();
                    eps[ep] = rarities;
                }

                Dictionary<sbyte, StorageItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, StorageItem[]>();
                    rarities[rarity] = durabilities;
                }

                StorageItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new StorageItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Both flags select slot 0, noDrop only 1, bindOnEquip only 2, and neither 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new StorageItem( type, ep, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Returns null when CanUpgrade rejects the action or no case matches; otherwise the result
        /// differs from the item in one attribute only.
        /// </summary>
        public static StorageItem GetUpgrade( EngineeringType type, StorageItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Durability goes up by 10 to at most 100, for example 50 becomes 60 and 93
                // becomes 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.BaseEP, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // Rank up keys on BaseEP plus one and rank down on BaseEP minus one, each computed
                // as int and cast back to sbyte.
                case EngineeringType.RANK_UP: return Get( item.Class, (sbyte) ( item.BaseEP + 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.RANK_DOWN: return Get( item.Class, (sbyte) ( item.BaseEP - 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                // Rarity moves to the next enum value by number; ep and durability are unchanged.
                case EngineeringType.RARITY: return Get( item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
