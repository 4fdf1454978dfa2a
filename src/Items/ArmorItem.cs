/*
 * Armor equipment that stores only an armor class and a base EP value, and derives every stat on
 * demand by combining them with the rarity held by the base class. Each stat property switches on
 * the class, so a class without a case in that property gets zero for the stat. The four gambit
 * classes share a higher credit formula and a +1 EP bonus. Write serializes the base fields first
 * and then these two values, while naming, icons and upgrade results come from methods on
 * ArmorClass and from ArmorCache.
 */
using System;
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    public class ArmorItem : EquipmentItem
    {
        /// <summary>
        /// Set only in the constructor; it picks the branch in every stat switch below.
        /// </summary>
        private readonly ArmorClass _class;

        /// <summary>
        /// Also set only in the constructor; it scales most stats and indexes the numeral table in
        /// AppendName, so it must stay non-negative and within that table's range.
        /// </summary>
        private readonly sbyte _baseEp;

        public override ItemType Type => ItemType.ARMOR;

        public override int MaxCreditValue
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.AJAX_GAMBIT:
                    case ArmorClass.AEGIS_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT:
                        // Common gambit armor is priced linearly; for example, base EP 10 gives
                        // 2200 + 500 = 2700. Other rarities grow with the cube of the rarity
                        // value: with rarity value 2 and base EP 10, 8 * 4400 + 10 * 100 * 2 =
                        // 37200.
                        if (Rarity == ItemRarity.COMMON) return 2200 + _baseEp * 50;
                        var rar = (int) Rarity;
                        return rar * rar * rar * 4400 + _baseEp * 100 * rar;
                    default:
                        // Same shape as the gambit formula but with lower constants; common with
                        // base EP 10 gives 1700.
                        if (Rarity == ItemRarity.COMMON) return 1200 + _baseEp * 50;
                        var rarity = (int) Rarity;
                        return rarity * rarity * rarity * 2400 + _baseEp * 100 * rarity;
                }
            }
        }

        public override int EPCost
        {
            get
            {
                // Each rarity step lowers the cost by one, clamped at zero; for example, base EP 5
                // at rarity value 3 costs 5 - 3 + 1 = 3.
                var ep = _baseEp - (int) Rarity + 1;
                return ep > 0 ? ep : 0;
            }
        }

        public override string IconTag => _class.IconTag(_baseEp);

        public override int EPBonus
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.AJAX_GAMBIT:
                    case ArmorClass.AEGIS_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT: return 1;
                    default: return 0;
                }
            }
        }

        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.TITANIUM_HULL:
                    // The sign splits the classes: base EP 4 gives -1000 for the first group and
                    // +1000 for the second.
                    case ArmorClass.DIAMOND_ARMOR: return _baseEp * -250;
                    case ArmorClass.CARBIDE_HULL:
                    case ArmorClass.HOLOCRINE_SHIELD:
                    case ArmorClass.OSMIUM_ARMOR: return _baseEp * 250;
                    default: return 0;
                }
            }
        }

        public override float MetalRepairMod
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.CYTOPLAST_SHIELD:
                    // Scales with rarity alone; rarity value 3 gives 0.21.
                    case ArmorClass.HOLOCRINE_SHIELD: return (int) Rarity * 0.07f;
                    default: return 0;
                }
            }
        }

        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    // Float division keeps the fraction; base EP 10 with rarity value 5 gives 15 /
                    // 270 ≈ 0.056.
                    case ArmorClass.AEGIS_GAMBIT: return (_baseEp + (int) Rarity) / 270f;
                    default: return 0;
                }
            }
        }

        public override float IncomingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT:
                        // Points are twice the base EP minus the rarity value, clamped at zero.
                        // For example, base EP 6 at rarity value 2 gives 10 points, which is 0.10
                        // here and 0.05 at the half rate below.
                        var fullRatePoints = _baseEp * 2 - (int) Rarity;
                        return fullRatePoints > 0 ? fullRatePoints * 0.01f : 0;
                    case ArmorClass.AJAX_GAMBIT:
                    case ArmorClass.AEGIS_GAMBIT:
                        var halfRatePoints = _baseEp * 2 - (int) Rarity;
                        return halfRatePoints > 0 ? halfRatePoints * 0.005f : 0;
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.COMPOSITE_HULL:
                    case ArmorClass.CARBIDE_HULL:
                        // Hulls get a negative modifier only above rarity value 3, at -0.02 per
                        // step; rarity value 5 gives -0.04.
                        return (int) Rarity > 3 ? ((int) Rarity - 3) * -0.02f : 0;
                    default: return 0;
                }
            }
        }

        public override int MaxHullBonus
        {
            get
            {
                switch (_class)
                {
                    // Each class has a fixed hull-per-EP multiplier; for example, Titanium at base
                    // EP 10 adds 2150.
                    case ArmorClass.TITANIUM_HULL: return 215 * _baseEp;
                    case ArmorClass.COMPOSITE_HULL: return 310 * _baseEp;
                    case ArmorClass.CARBIDE_HULL: return 405 * _baseEp;
                    case ArmorClass.EXOPRENE_SHIELD: return 210 * _baseEp;
                    case ArmorClass.CYTOPLAST_SHIELD:
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.AJAX_GAMBIT: return 305 * _baseEp;
                    case ArmorClass.HOLOCRINE_SHIELD: return 400 * _baseEp;
                    case ArmorClass.DIAMOND_ARMOR: return 220 * _baseEp;
                    case ArmorClass.THORIUM_ARMOR: return 315 * _baseEp;
                    case ArmorClass.OSMIUM_ARMOR: return 410 * _baseEp;
                    case ArmorClass.KISMET_GAMBIT: return 50 * _baseEp;
                    case ArmorClass.AEGIS_GAMBIT: return 275 * _baseEp;
                    default: return 0;
                }
            }
        }

        public override float CriticalDamageMod
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.KISMET_GAMBIT: return (_baseEp + (int) Rarity) * 0.03f;
                    default: return 0;
                }
            }
        }
        public override float CriticalChance
        {
            get
            {
                switch (_class)
                {
                    // The integer sum is returned as a float; base EP 7 with rarity value 3 gives
                    // 10.
                    case ArmorClass.CITADEL_GAMBIT: return _baseEp + (int) Rarity;
                    default: return 0;
                }
            }
        }
        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.EXOPRENE_SHIELD:
                    // Dividing by 2f keeps halves, so base EP 5 gives 2.5. The heavier classes in
                    // the next group lose the full base EP instead.
                    case ArmorClass.DIAMOND_ARMOR: return _baseEp / 2f;
                    case ArmorClass.CARBIDE_HULL:
                    case ArmorClass.HOLOCRINE_SHIELD:
                    case ArmorClass.OSMIUM_ARMOR: return -_baseEp;
                    default: return 0;
                }
            }
        }
        public override float SplashChance
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.AEGIS_GAMBIT: return _baseEp + (int) Rarity;
                    default: return 0;
                }
            }
        }
        public override float GrappleChance
        {
            get
            {
                switch (_class)
                {
                    // Base EP 8 with rarity value 2 gives 5 here and 4 in StunChance, which
                    // divides by 2.5f.
                    case ArmorClass.AJAX_GAMBIT: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }
        public override float StunChance
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.AJAX_GAMBIT: return (_baseEp + (int) Rarity) / 2.5f;
                    default: return 0;
                }
            }
        }
        public override float HitChance
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.CITADEL_GAMBIT:
                    case ArmorClass.KISMET_GAMBIT: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }

        public override float StunResist
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.DIAMOND_ARMOR:
                    case ArmorClass.THORIUM_ARMOR:
                    case ArmorClass.OSMIUM_ARMOR: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }
        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.TITANIUM_HULL:
                    case ArmorClass.COMPOSITE_HULL:
                    case ArmorClass.CARBIDE_HULL: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }
        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.EXOPRENE_SHIELD:
                    case ArmorClass.CYTOPLAST_SHIELD:
                    case ArmorClass.HOLOCRINE_SHIELD: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }
        public override float SplashResist
        {
            get
            {
                switch (_class)
                {
                    case ArmorClass.DIAMOND_ARMOR:
                    case ArmorClass.THORIUM_ARMOR:
                    case ArmorClass.OSMIUM_ARMOR: return (_baseEp + (int) Rarity) / 2f;
                    default: return 0;
                }
            }
        }

        public ArmorClass Class => _class;

        public sbyte BaseEP => _baseEp;

        /// <summary>
        /// The constructor is protected internal, so instances are created inside this assembly or
        /// by subclasses. Rarity, durability and the binding flags are kept by the base class.
        /// </summary>
        protected internal ArmorItem(ArmorClass armorClass, sbyte baseEp, ItemRarity rarity, sbyte durability,
            bool noDrop, bool bindOnEquip) : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = armorClass;
            _baseEp = baseEp;
        }

        public override void Write(IByteBuffer output)
        {
            // The base fields come first, then the class narrowed to sbyte, then the base EP, so a
            // reader must consume them in the same order.
            base.Write(output);
            output.Write((sbyte) _class);
            output.Write(_baseEp);
        }

        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
            sb.Append(" ");
            // Yields names such as the class name followed by the numeral for the base EP.
            sb.Append(Util.NUMERALS[_baseEp]);
        }

        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            // The upgraded item is looked up in ArmorCache from the operation type and this item's
            // values.
            return ArmorCache.GetUpgrade(type, this);
        }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Common and lower rarities reject every engineering operation before the type is
            // examined.
            if (Rarity <= ItemRarity.COMMON) return false;
            switch (type)
            {
                case EngineeringType.REPAIR:
                    // Repair applies only while durability is strictly between 1 and 100; at
                    // exactly 1 or 100 it is refused.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.RANK_UP:
                    // Base EP caps at 30 for rank increases.
                    return _baseEp < 30;
                case EngineeringType.RANK_DOWN:
                    // Uses the rarity-adjusted EPCost, not the base EP; for example, base EP 5 at
                    // rarity value 5 has cost 1 and cannot rank down.
                    return EPCost > 1;
                case EngineeringType.CLASS_UP:
                case EngineeringType.CLASS_DOWN:
                    // Armor never changes class through engineering.
                    return false;
                case EngineeringType.RARITY:
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Unbinding is offered only to items flagged NoDrop.
                    return NoDrop;
                default:
                    return false;
            }
        }

        public override void AppendSubTitle(StringBuilder sb)
        {
            // Produces the rarity name followed by " Armor".
            sb.Append(Rarity.Name());
            sb.Append(" Armor");
        }

        /// <summary>
        /// Leaves the builder unchanged, so armor adds no description text.
        /// </summary>
        public override void AppendDescription(StringBuilder sb)
        {
        }
    }
}
