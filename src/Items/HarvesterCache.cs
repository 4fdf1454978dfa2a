/*
 * Shares one HarvesterItem per combination of harvester class, rarity, durability and binding
 * flags. The buffer overload decodes these fields and passes them to the keyed Get. That Get
 * descends a three-level dictionary to a four-slot array chosen by the flag pair, and creates the
 * item only if its slot is still empty. GetUpgrade handles repair and rarity actions by requesting
 * the adjusted combination through the same Get.
 */
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Items
{
    public static class HarvesterCache
    {
        /// <summary>
        /// Process-wide cache that only grows; each combination requested stays for the process
        /// lifetime.
        /// </summary>
        private static readonly Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>> _cache = new Dictionary<HarvesterClass, Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>>();

        /// <summary>
        /// Wire order is rarity, durability, noDrop, the bindOnEquip byte only when noDrop is
        /// false, then harvester class.
        /// </summary>
        public static HarvesterItem Get( IByteBuffer input )
        {
            var rarity = (ItemRarity) input.Get();
            var durability = input.Get();
            var noDrop = input.GetBool();
            // A no-drop harvester has no bind-on-equip byte and counts as not bind-on-equip,
            // leaving slot 0 unused by decoded items.
            var bindOnEquip = noDrop ? false : input.GetBool();
            var type = (HarvesterClass) input.Get();

            return Get( type, rarity, durability, noDrop, bindOnEquip );
        }

        public static HarvesterItem Get( HarvesterClass type, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip )
        {
            // Holding one lock across the whole lookup stops two threads from creating separate
            // instances for the same key.
            lock (_cache)
            {
                Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>> rarities;
                if (!_cache.TryGetValue( type, out rarities ))
                {
                    rarities = new Dictionary<ItemRarity, Dictionary<sbyte, HarvesterItem[]>>();
                    _cache[type] = rarities;
                }

                Dictionary<sbyte, HarvesterItem[]> durabilities;
                if (!rarities.TryGetValue( rarity, out durabilities ))
                {
                    durabilities = new Dictionary<sbyte, HarvesterItem[]>();
                    rarities[rarity] = durabilities;
                }

                HarvesterItem[] bindingTypes;
                if (!durabilities.TryGetValue( durability, out bindingTypes ))
                {
                    bindingTypes = new HarvesterItem[4];
                    durabilities[durability] = bindingTypes;
                }

                // Flag pair to slot: both give 0, noDrop alone gives 1, bindOnEquip alone gives 2,
                // and neither gives 3.
                var bindingType = noDrop ? ( bindOnEquip ? 0 : 1 ) : ( bindOnEquip ? 2 : 3 );
                var item = bindingTypes[bindingType];

                if (item == null)
                {
                    item = new HarvesterItem( type, rarity, durability, noDrop, bindOnEquip );
                    bindingTypes[bindingType] = item;
                }

                return item;
            }
        }

        /// <summary>
        /// Returns null if CanUpgrade refuses the action or the action is neither repair nor
        /// rarity.
        /// </summary>
        public static HarvesterItem GetUpgrade( EngineeringType type, HarvesterItem item )
        {
            if (!item.CanUpgrade( type ))
                return null;

            switch (type)
            {
                // Durability is raised by 10 and capped at 100, so 30 becomes 40 and 99 becomes
                // 100.
                case EngineeringType.REPAIR: return Get( item.Class, item.Rarity, (sbyte) ( ( item.Durability + 10 ) >= 100 ? 100 : item.Durability + 10 ), item.NoDrop, item.BindOnEquip );
                // Rarity moves to the next enum value by number; all other attributes are carried
                // over.
                case EngineeringType.RARITY: return Get( item.Class, item.Rarity + 1, item.Durability, item.NoDrop, item.BindOnEquip );
                default: return null;
            }
        }
    }
}
