/*
 * Models an engine, one kind of equipment, whose behaviour is picked by its engine class and
 * scaled by the rarity it inherits. Stat properties switch on that class to feed the base class's
 * pros-and-cons text, while value, icon, name and description text are derived from class and
 * rarity. Write appends the class byte after the base fields, and upgrades are checked here but
 * built by EngineCache.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    public class EngineItem : EquipmentItem
    {
        /// <summary>
        /// Fixed at construction; every class-dependent property below switches on it.
        /// </summary>
        private readonly EngineClass _class;

        public override ItemType Type
        {
            get { return ItemType.ENGINE; }
        }

        public override int EPCost
        {
            get
            {
                switch(_class)
                {
                    case EngineClass.GRAVITY:
                        return 0;
                    case EngineClass.SKIP:
                        return 0;
                    case EngineClass.FISSION:
                        return 0;
                    case EngineClass.IMPULSE:
                        return 0;
                    case EngineClass.FUSION:
                        return 0;
                    case EngineClass.NEUTRON:
                        return 0;
                    case EngineClass.STEALTH:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        public override int MaxCreditValue
        {
            get
            {
                // Common engines have a flat value; other rarities scale with the cube of the
                // rarity's number, so a rarity numbered 2 gives 2*2*2*5400 = 43200 before
                // durability is applied in ActualCreditValue.
                if(Rarity == ItemRarity.COMMON)
					return 2700;

				var numRarity = (int)Rarity;
				return numRarity * numRarity * numRarity * 5400;
            }
        }

        public override string IconTag
        {
            get { return _class.IconTag(); }
        }

        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch(_class)
                {
                    case EngineClass.GRAVITY:
                        return 0;
                    case EngineClass.SKIP:
                        return 0;
                    case EngineClass.FISSION:
                        return 0;
                    case EngineClass.IMPULSE:
                        return 0;
                    case EngineClass.FUSION:
                        return 0;
                    case EngineClass.NEUTRON:
                        return 0;
                    case EngineClass.STEALTH:
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        public override int EPBonus
        {
            get
            {
                // Only gravity engines grant an extra equip point.
                switch(_class)
                {
                    case EngineClass.GRAVITY:
                        return 1;
                    default:
                        return 0;
                }
            }
        }

        public override float EvasionChance
        {
            get
            {
                // Gravity, skip and stealth engines add evasion equal to the rarity's number;
                // every other class, including unlisted ones, falls through to zero.
                switch(_class)
                {
                    case EngineClass.GRAVITY:
                    case EngineClass.SKIP:
                    case EngineClass.STEALTH:
                        return (int)Rarity;
                }

                return 0.0f;
            }
        }

        public override float HitChance
        {
            get
            {
                // Same three classes as EvasionChance at one and a half times the rarity's number,
                // so rarity 3 gives 4.5.
                switch(_class)
                {
                    case EngineClass.GRAVITY:
                    case EngineClass.SKIP:
                    case EngineClass.STEALTH:
                        return (int)Rarity * 1.5f;
                }

                return 0.0f;
            }
        }

        public override int ResourceCapacity
        {
            get
            {
                // Only fission engines add resource capacity, one per rarity step.
                switch(_class)
                {
                    case EngineClass.FISSION:
                        return (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        public EngineClass Class
        {
            get { return _class; }
        }

        internal protected EngineItem(EngineClass engineClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
            : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = engineClass;
        }

        public override void Write(IByteBuffer output)
        {
            // The class byte follows everything the base writes, so a reader must take it last.
            base.Write(output);
			output.Write((sbyte)_class);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return EngineCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
			// Common or lower items can take no engineering at all. Repair needs durability from 2
			// to 99, so a full or nearly destroyed engine is refused; rarity upgrades stop at
			// ULTIMATE, and unbinding applies only to no-drop items.
			if(Rarity <= ItemRarity.COMMON)
				return false;

			switch(type)
			{
				case EngineeringType.REPAIR:
					return Durability > 1 && Durability < 100;
				case EngineeringType.DECONSTRUCT:
					return true;
				case EngineeringType.RARITY:
					return Rarity < ItemRarity.ULTIMATE;
				case EngineeringType.UNBIND:
					return NoDrop;
				default:
					return false;
			}
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
			sb.Append(" Engine");
        }

        public override void AppendDescription(StringBuilder sb)
        {
            // The figures move with rarity: at rarity 3 a gravity engine shows 16% instant jump, a
            // skip engine 21% durability loss and a neutron engine one dark matter every 6 jumps.
            // Fission, impulse, fusion and any unlisted class append nothing, leaving Description
            // empty.
            switch(_class)
            {
                case EngineClass.GRAVITY:
                    sb.Append(10 + (int)Rarity*2);
                    sb.Append("% Chance of Instant Jump");
                    break;
                case EngineClass.STEALTH:
                    sb.Append("Silent Movement\nInvisible to Scanning");
                    break;
                case EngineClass.SKIP:
                    sb.Append("Very Fast Movement\n");
                    sb.Append(27 - (int)Rarity * 2);
                    sb.Append("% Chance of Durability Loss");
                    break;
                case EngineClass.NEUTRON:
                    sb.Append("Very Fast Movement\nBurns 1 DarkMatter Every ");
                    sb.Append(3 + (int)Rarity);
                    sb.Append(" Jumps");
                    break;
                case EngineClass.FISSION:
                case EngineClass.IMPULSE:
                case EngineClass.FUSION:
                    break;
            }
        }
    }
}
