using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Storage adds resource capacity in proportion to its base EP; rarity lowers the EP it costs.
    /// </summary>
    public class StorageItem : EquipmentItem
    {
        private readonly StorageClass _class;

        private readonly sbyte _baseEp;

        public override ItemType Type => ItemType.STORAGE;

        public override int EPCost
        {
            get
            {
                // As for armor, each rarity step cuts the cost by one, clamped at zero.
                var ep = _baseEp - (int)Rarity + 1;
                return ep > 0 ? ep : 0;
            }
        }

        public override int MaxCreditValue
        {
            get
            {
                // Armor's prices scaled by 4/5, the ratio of the storage and armor rarity
                // engineering costs. Example: base EP 10 at rarity 3 gives 27*1920 + 10*100*3 =
                // 54840.
                if (Rarity == ItemRarity.COMMON)
                    return 960 + _baseEp * 50;
                var rarity = (int)Rarity;
                return rarity * rarity * rarity * 1920 + _baseEp * 100 * rarity;
            }
        }

        public override string IconTag => _class.IconTag();

        /// <summary>
        /// Three units per base EP, so the rank-up limit of 30 gives 90, which with the ship's 20
        /// still fits under Ship's cap of 127.
        /// </summary>
        public override int ResourceCapacity => _baseEp * 3;

        public StorageClass Class => _class;

        public sbyte BaseEP => _baseEp;

        protected internal StorageItem(StorageClass storageClass, sbyte baseEp, ItemRarity rarity, sbyte durability,
            bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = storageClass;
            _baseEp = baseEp;
        }

        /// <summary>
        /// Base fields, then class, then base EP, the order StorageCache.Get reads them in.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write(_baseEp);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
            sb.Append(" ");
            // Base EP indexes the numeral table, which goes up to 30, the rank-up limit.
            sb.Append(Util.NUMERALS[_baseEp]);
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return StorageCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Items at rarity 1 or below accept no engineering at all.
            if (Rarity <= ItemRarity.COMMON)
                return false;
            switch (type)
            {
                case EngineeringType.REPAIR:
                    return Durability > 1 && Durability < 100;
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.RANK_UP:
                    return _baseEp < 30;
                case EngineeringType.RANK_DOWN:
                    // Checks the rarity-adjusted cost, as armor does.
                    return EPCost > 1;
                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    return NoDrop;
                default:
                    // Storage never changes class through engineering.
                    return false;
            }
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Storage");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(ResourceCapacity);
            sb.Append(" Resource Capacity");
        }
    }
}
