using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// A weapon. Its base EP is its damage power, its class sets how often it fires, and rarity
    /// lowers the EP it costs.
    /// </summary>
    public class WeaponItem : EquipmentItem
    {
        private readonly WeaponClass _class;

        private readonly sbyte _baseEp;

        public override ItemType Type => ItemType.WEAPON;

        public override int EPCost
        {
            get
            {
                // As for armor, each rarity step cuts the cost by one, clamped at zero. Example:
                // base EP 5 at rarity 3 costs 5 - 3 + 1 = 3.
                var ep = _baseEp - (int)Rarity + 1;
                return ep > 0 ? ep : 0;
            }
        }

        public override int MaxCreditValue
        {
            get
            {
                // Armor's prices scaled by 6/5, the ratio of the weapon and armor rarity
                // engineering costs. Example: base EP 10 at rarity 3 gives 27*2880 + 10*100*3 =
                // 80760.
                if (Rarity == ItemRarity.COMMON)
                    return 1440 + _baseEp * 50;
                var rarity = (int)Rarity;
                return rarity * rarity * rarity * 2880 + _baseEp * 100 * rarity;
            }
        }

        public override string IconTag => _class.IconTag();

        /// <summary>
        /// Milliseconds between shots, set by the class alone.
        /// </summary>
        public int AttackSpeedMS => _class.AttackSpeedMS();

        public WeaponClass Class => _class;

        /// <summary>
        /// The weapon's damage power; Ship adds one for AdvancedWeapons.
        /// </summary>
        public sbyte BaseEP => _baseEp;

        protected internal WeaponItem(WeaponClass weaponClass, sbyte baseEp, ItemRarity rarity, sbyte durability,
            bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = weaponClass;
            _baseEp = baseEp;
        }

        /// <summary>
        /// Base fields, then class, then base EP, the order WeaponCache.Get reads them in.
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
            return WeaponCache.GetUpgrade(type, this);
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
                    // Weapons never change class through engineering.
                    return false;
            }
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Weapon");
        }

        /// <summary>
        /// Two lines, for example "30 Damage\n3s Attack Speed" for base EP 10 firing every 3000 ms.
        /// </summary>
        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append((int)System.Math.Round(CombatHelper.getPlayerMinDamage(_baseEp, AttackSpeedMS)));
            sb.Append(" Damage\n");
            sb.Append((AttackSpeedMS / 1000f).ToString("#,0.##"));
            sb.Append("s Attack Speed");
        }
    }
}
