/*
 * Shares one EngineItem per combination of engine class, rarity, durability and binding flags. The
 * buffer overload decodes those fields and hands them to the keyed Get. That Get walks a
 * three-level dictionary to a four-slot array chosen by the flag pair and creates the item on
 * first request. GetUpgrade derives new attributes for repair or rarity actions and returns the
 * matching cached instance from the same Get.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class EngineCache
    {
        /// <summary>
        /// Shared across the process; entries are added and never removed.
        /// </summary>
        private static readonly Dictionary<EngineClass, Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>> _cache = new Dictionary<EngineClass, Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>>();

        /// <summary>
        /// Reads rarity, durability, noDrop, the bindOnEquip byte only if noDrop is false, then
        /// engine class; the stream must match this order.
        /// </summary>
        public static EngineItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // No-drop engines carry no bind-on-equip byte, so decoded engines never occupy slot 0.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (EngineClass) input.Get();

            return Get( type, rarity, durability, noDrop, bindOnEquip );
        }

        public static EngineItem Get( EngineClass type, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // The single lock makes lookup and creation one step, so equal arguments always return
            // the same object.
            lock (_cache)
            {
                Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>> rarities;
                if (!_cache.TryGetValue( type, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, EngineItem[]>>();
                    _cache[type] = rarities;
                }

                Dictionary<sbyte, EngineItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, EngineItem[]>();
                    rarities[rarity] = durabilities;
                }

                EngineItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new EngineItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Both flags map to 0, noDrop only to 1, bindOnEquip only to 2, and neither to 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new EngineItem( type, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Null comes back when CanUpgrade refuses or when the action is anything other than repair
        /// or rarity.
        /// </summary>
        public static EngineItem GetUpgrade( EngineeringType type, EngineItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Repair adds 10 durability up to a ceiling of 100, for example 60 becomes 70 and
                // 92 becomes 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                case EngineeringType.RARITY: return Get( item.Class, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
