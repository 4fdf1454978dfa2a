using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// A computer built for one ship class. Rarity raises its hit and critical chance and lowers
    /// the EP it costs; class engineering moves the required ship one class up or down.
    /// </summary>
    public class ComputerItem : EquipmentItem
    {
        private readonly ComputerClass _class;

        private readonly ShipClass _requiredShip;

        public override ItemType Type => ItemType.COMPUTER;

        public override int EPCost
        {
            get
            {
                // One point less every two rarity steps: common costs 3, uncommon and rare 2,
                // ultra rare and legendary 1, precursor and ultimate 0.
                var ep = 3 - (int)Rarity / 2;
                return ep > 0 ? ep : 0;
            }
        }

        public override int MaxCreditValue
        {
            get
            {
                // Common is a flat half of the per-rarity factor, as for engines and specials.
                // The factor is the engine's 5400 scaled by 6/10, the ratio of their rarity
                // engineering costs. Example: rarity 3 gives 27*3240 = 87480.
                if (Rarity == ItemRarity.COMMON)
                    return 1620;
                var rarity = (int)Rarity;
                return rarity * rarity * rarity * 3240;
            }
        }

        public override string IconTag => _class.IconTag();

        public override float HitChance => (int)Rarity * 2f;

        public override float CriticalChance => (int)Rarity;

        public ComputerClass Class => _class;

        public ShipClass RequiredShip => _requiredShip;

        protected internal ComputerItem(ComputerClass computerClass, ShipClass requiredShip, ItemRarity rarity,
            sbyte durability, bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = computerClass;
            _requiredShip = requiredShip;
        }

        /// <summary>
        /// Base fields, then class, then required ship, the order ComputerCache.Get reads them in.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write((sbyte)_requiredShip);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return ComputerCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            if (Rarity <= ItemRarity.COMMON)
                return false;
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    return Durability > 1 && Durability < 100;
                case EngineeringType.CLASS_UP:
                    // Class steps stay within PIONEER to TWISTED_GP, as for specials.
                    return _requiredShip < ShipClass.TWISTED_GP;
                case EngineeringType.CLASS_DOWN:
                    return _requiredShip > ShipClass.PIONEER;
                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    return NoDrop;
                default:
                    // Computers have no rank.
                    return false;
            }
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Computer");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(_requiredShip.Name()).Append("-Class Ships");

            var wyrdEquivalent = _requiredShip.GetWyrdEquiv();
            // A wyrd equivalent is listed only when the required ship has one.
            if (wyrdEquivalent != ShipClass.None)
                sb.Append("\n").Append(wyrdEquivalent.Name()).Append(" Ships");
        }
    }
}
