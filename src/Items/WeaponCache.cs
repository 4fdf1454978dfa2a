/*
 * Hands out one shared WeaponItem per combination of weapon class, ep, rarity, durability and
 * binding flags. The buffer overload decodes the fields in wire order and delegates to the keyed
 * Get. That Get walks a four-level dictionary, adding any missing level, to a four-slot array
 * indexed by the flag pair, and creates the item on first request. GetUpgrade maps an engineering
 * action to adjusted attributes and returns the cached item for them through the same Get.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class WeaponCache
    {
        /// <summary>
        /// Process-wide and append-only; every distinct combination requested remains cached.
        /// </summary>
        private static readonly Dictionary<WeaponClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>>>> _cache = new Dictionary<WeaponClass, Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>>>>();

        /// <summary>
        /// Read order is rarity, durability, noDrop, the bindOnEquip byte only when noDrop is
        /// false, then weapon class and ep.
        /// </summary>
        public static WeaponItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // No-drop weapons have no bind-on-equip byte and the flag is taken as false, so
            // decoded weapons never use slot 0.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (WeaponClass) input.Get();
            var ep = input.Get();

            return Get( type, ep, rarity, durability, noDrop, bindOnEquip );
        }

        public static WeaponItem Get( WeaponClass type, sbyte ep, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // One lock covers the walk and the slot fill, so a key can never end up with two
            // different instances.
            lock (_cache)
            {
                Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>>> eps;
                if (!_cache.TryGetValue( type, out eps )) {
                    eps = new Dictionary<sbyte, Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>>>();
                    _cache[type] = eps;
                }

                Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>> rarities;
                if (!eps.TryGetValue( ep, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, WeaponItem[]>>();
                    eps[ep] = rarities;
                }

                Dictionary<sbyte, WeaponItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, WeaponItem[]>();
                    rarities[rarity] = durabilities;
                }

                WeaponItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new WeaponItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Slot mapping: both flags 0, noDrop only 1, bindOnEquip only 2, neither 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new WeaponItem( type, ep, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Returns null if CanUpgrade refuses the action or no case handles it; the item passed in
        /// is not modified.
        /// </summary>
        public static WeaponItem GetUpgrade( EngineeringType type, WeaponItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Repair adds 10 durability capped at 100, so 20 becomes 30 and 96 becomes 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.BaseEP, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // The new ep key is BaseEP plus one, or minus one for rank down, cast back to
                // sbyte after int arithmetic.
                case EngineeringType.RANK_UP: return Get( item.Class, (sbyte) ( item.BaseEP + 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                case EngineeringType.RANK_DOWN: return Get( item.Class, (sbyte) ( item.BaseEP - 1 ), item.Rarity, item.Durability, item.NoDrop, item.BindOnEquip );
                // Rarity steps up one enum value; every other attribute is copied from the item.
                case EngineeringType.RARITY: return Get( item.Class, item.BaseEP, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
