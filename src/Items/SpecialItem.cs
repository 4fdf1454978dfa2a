/*
 * Models a special equipment item whose stats depend only on its SpecialClass and Rarity. Each
 * stat property switches on the class and then either scales the integer value of Rarity or picks
 * a fixed value for named rarities; classes a property does not list give zero. The required ship
 * class limits which hulls can use the item, except for WEIRD_ALIEN_ARTIFACT, which skips that
 * check, cannot be repaired or engineered, and gets no ship lines in its description. Write
 * serializes the base data first, then the class and the required ship, so a reader must take them
 * in that order.
 */
using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Both fields are set only by the constructor and never change, so every stat below is a pure
    /// function of class, rarity and the base item's state.
    /// </summary>
    public class SpecialItem : EquipmentItem
    {
        /// <summary>
        /// Every stat switch reads this value; a class not named in a switch falls to that switch's
        /// default.
        /// </summary>
        private readonly SpecialClass _class;
        /// <summary>
        /// WorksInShip checks this through CanUseEquipment, and CanUpgrade keeps class steps
        /// between PIONEER and TWISTED_GP.
        /// </summary>
        private readonly ShipClass _requiredShip;

        public override ItemType Type { get { return ItemType.SPECIAL; } }

        public override int MaxCreditValue
        {
            // COMMON has a flat price. Every other rarity grows with the cube of its integer
            // value, so a rarity that casts to 3 gives 3*3*3*5800 = 156600.
            get { return Rarity == ItemRarity.COMMON ? 2900 : (int)Rarity * (int)Rarity * (int)Rarity * 5800; }
        }

        /// <summary>
        /// Specials never cost EP; some classes add EP through EPBonus instead.
        /// </summary>
        public override int EPCost { get { return 0; } }

        public override string IconTag { get { return _class.IconTag(); } }

        public override float MetalRepairMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TECHNICIAN:
                        // Rises 0.1 per rarity step above one: a rarity that casts to 1 gives 0.8,
                        // and one that casts to 3 gives 1.0.
                        return 0.8f + (((int)Rarity - 1f) * 0.1f);
                    default:
                        return 0;
                }
            }
        }

        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TECHNICIAN:
                    case SpecialClass.TANK:
                        // TECHNICIAN and TANK share a large penalty that shrinks by 0.05 per step:
                        // a cast value of 1 gives -0.8, and 5 gives -0.6.
                        return -0.8f + (((int)Rarity - 1f) * 0.05f);
                    case SpecialClass.NOVA:
                        // NOVA and ADVANCED_MUNITIONS get a small bonus with no offset, for
                        // example 0.06 when the rarity casts to 3.
                        return (int)Rarity * 0.02f;
                    case SpecialClass.ADVANCED_MUNITIONS:
                        return (int)Rarity * 0.017f;
                    default:
                        return 0;
                }
            }
        }

        public override float IncomingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TANK:
                        // TANK's value grows more negative by 0.02 per step past one: a cast value
                        // of 1 gives -0.5, and 4 gives -0.56.
                        return -0.5f + (((int)Rarity - 1f) * -0.02f);
                    case SpecialClass.ADVANCED_SHIELDS:
                        return (int)Rarity * -0.015f;
                    default:
                        return 0;
                }
            }
        }

        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.SCOUT:
                        // The value is negative and scales with rarity. A SCOUT whose rarity casts
                        // to 4 gives -1000; ADVANCED_PROPULSION at the same rarity gives -572.
                        return (int)Rarity * -250;
                    case SpecialClass.ADVANCED_PROPULSION:
                        return (int)Rarity * -143;
                    default:
                        return 0;
                }
            }
        }

        public override int EPBonus
        {
            get
            {
                // This is a table keyed on named rarities, not a formula. Rarities that are not
                // listed get 0, except ADVANCED_CONSTRUCT, whose default is 2, so that class adds
                // EP at every rarity, COMMON included.
                switch (_class)
                {
                    case SpecialClass.TANK:
                        // TANK gains EP only at ULTIMATE.
                        return Rarity == ItemRarity.ULTIMATE ? 1 : 0;
                    case SpecialClass.BATTLE_RAM:
                        switch (Rarity)
                        {
                            case ItemRarity.LEGENDARY:
                                return 1;
                            case ItemRarity.PRECURSOR:
                                return 2;
                            case ItemRarity.ULTIMATE:
                                return 3;
                            default:
                                return 0;
                        }
                    case SpecialClass.ALIEN_HUNTER:
                    case SpecialClass.BOUNTY_HUNTER:
                    case SpecialClass.DEFLECTOR:
                        switch (Rarity)
                        {
                            case ItemRarity.PRECURSOR:
                                return 1;
                            case ItemRarity.ULTIMATE:
                                return 2;
                            default:
                                return 0;
                        }
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        switch (Rarity)
                        {
                            case ItemRarity.PRECURSOR:
                                return 3;
                            case ItemRarity.ULTIMATE:
                                return 4;
                            default:
                                return 2;
                        }
                    case SpecialClass.ADVANCED_ELECTRONICS:
                    case SpecialClass.ADVANCED_MUNITIONS:
                        switch (Rarity)
                        {
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                                return 1;
                            case ItemRarity.ULTIMATE:
                                return 2;
                            default:
                                return 0;
                        }
                    case SpecialClass.ADVANCED_PROPULSION:
                    case SpecialClass.ADVANCED_SHIELDS:
                        switch (Rarity)
                        {
                            // Here ULTIMATE gives 2, ULTRA_RARE, LEGENDARY and PRECURSOR give 1,
                            // and the rest give 0.
                            case ItemRarity.ULTIMATE:
                                return 2;
                            case ItemRarity.ULTRA_RARE:
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                                return 1;
                            default:
                                return 0;
                        }
                    default:
                        return 0;
                }
            }
        }

        public override int ResourceCapacity
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        // Three capacity per rarity step: a rarity that casts to 4 gives 12.
                        return (int)Rarity * 3;
                    default:
                        return 0;
                }
            }
        }

        public override float CriticalChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        // ADVANCED_ELECTRONICS uses the same 1.5-per-step rate here as in
                        // HitChance, so the two values always match.
                        return (int)Rarity * 1.5f;
                    default:
                        return 0;
                }
            }
        }

        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                    case SpecialClass.ADVANCED_PROPULSION:
                        // The plain rarity value, so a cast value of 3 gives 3; SCOUT doubles it
                        // to 6.
                        return (int)Rarity;
                    case SpecialClass.SCOUT:
                        return (int)Rarity * 2;
                    default:
                        return 0;
                }
            }
        }

        public override float HitChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        return (int)Rarity * 1.5f;
                    default:
                        return 0;
                }
            }
        }

        public override int MaxHullBonus
        {
            get
            {
                const int shieldsHullPerRarity = 50;
                // Construct hull per step comes from the shields figure, 50 + 93 = 143, so
                // changing shieldsHullPerRarity also changes ADVANCED_CONSTRUCT.
                const int constructHullPerRarity = shieldsHullPerRarity + 93;

                switch (_class)
                {
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        // A rarity that casts to 4 gives 143 * 4 = 572 for construct and 200 for
                        // shields.
                        return constructHullPerRarity * ((int)Rarity);
                    case SpecialClass.ADVANCED_SHIELDS:
                        return shieldsHullPerRarity * ((int)Rarity);
                    default:
                        return 0;
                }
            }
        }

        public override float SplashChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_MUNITIONS:
                        return (int)Rarity * 2.5f;
                    default:
                        return 0;
                }
            }
        }

        public override float StunChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TRACTOR:
                        // A base of 2 plus 3 per step, so a rarity that casts to 2 gives 8.
                        return 2 + (int)Rarity * 3;
                    default:
                        return 0;
                }
            }
        }

        public override int StunDurationMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TRACTOR:
                        // A base of 1000 plus 750 per step, so a cast value of 2 gives 2500.
                        return 1000 + ((int)Rarity * 750);
                    default:
                        return 0;
                }
            }
        }

        public override float GrappleChance
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.GRAPPLING_HOOK:
                        // Seven per step, so a rarity that casts to 3 gives 21.
                        return (int)Rarity * 7;
                    default:
                        return 0;
                }
            }
        }

        public override float XpMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_CONSTRUCT:
                        // One hundredth per step, so a cast value of 5 gives 0.05.
                        return (int)Rarity * 0.01f;
                    default:
                        return 0;
                }
            }
        }

        public override float CriticalDamageMod
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_MUNITIONS:
                        // Munitions gets twice the per-step rate of electronics: a cast value of 2
                        // gives 0.12 against 0.06.
                        return (int)Rarity * 0.06f;
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        return (int)Rarity * 0.03f;
                    default:
                        return 0;
                }
            }
        }

        public override float StunResist
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                        return (int)Rarity * 2.5f;
                    case SpecialClass.SCOUT:
                        return (int)Rarity * 2f;
                    case SpecialClass.ADVANCED_PROPULSION:
                        // ADVANCED_PROPULSION uses the same 7.2-per-step rate here as in
                        // GrappleResist.
                        return (int)Rarity * 7.2f;
                    default:
                        return 0;
                }
            }
        }

        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.TANK:
                        // TANK resists grapple only at PRECURSOR (15) and ULTIMATE (30); every
                        // lower rarity gives 0.
                        switch (Rarity)
                        {
                            case ItemRarity.PRECURSOR:
                                return 15f;
                            case ItemRarity.ULTIMATE:
                                return 30f;
                            default:
                                return 0;
                        }
                    case SpecialClass.DEFLECTOR:
                        // DEFLECTOR gets the plain rarity value, so a cast value of 4 gives 4.
                        return (int)Rarity;
                    case SpecialClass.GRAPPLING_HOOK:
                        return (int)Rarity * 2f;
                    case SpecialClass.WEIRD_ALIEN_ARTIFACT:
                        return 0;
                    case SpecialClass.ADVANCED_SHIELDS:
                        return (int)Rarity * 2.5f;
                    case SpecialClass.ADVANCED_PROPULSION:
                        return (int)Rarity * 7.2f;
                    default:
                        return 0;
                }
            }
        }

        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_ELECTRONICS:
                        // ADVANCED_ELECTRONICS gains 3 per step, and ADVANCED_SHIELDS gains 2.5.
                        return (int)Rarity * 3;
                    case SpecialClass.ADVANCED_SHIELDS:
                        return (int)Rarity * 2.5f;
                    default:
                        return 0;
                }
            }
        }

        public override float SplashResist
        {
            get
            {
                switch (_class)
                {
                    case SpecialClass.ADVANCED_SHIELDS:
                        // Only ADVANCED_SHIELDS resists splash, at the same 2.5 per step it uses
                        // for its other resists.
                        return (int)Rarity * 2.5f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Adds the artifact exclusion to the base rule: an artifact is never repairable, and any
        /// other class follows the base answer.
        /// </summary>
        public override bool CanBeRepaired { get { return base.CanBeRepaired && _class != SpecialClass.WEIRD_ALIEN_ARTIFACT; } }

        public SpecialClass Class { get { return _class; } }

        public ShipClass RequiredShip { get { return _requiredShip; } }

        /// <summary>
        /// Protected internal, so only this assembly or subclasses can create one; rarity,
        /// durability and the two flags go straight to the base constructor.
        /// </summary>
        protected internal SpecialItem(SpecialClass specialClass, ShipClass requiredShipClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
            : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = specialClass;
            _requiredShip = requiredShipClass;
        }

        /// <summary>
        /// The base fields go first, then the class and the required ship as one signed byte each.
        /// Both enums must therefore fit in sbyte, and a reader must take them in this order.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
            output.Write((sbyte)_requiredShip);
        }

        public bool WorksInShip(ShipClass shipClass)
        {
            // An artifact fits any ship; every other class asks its required ship whether the
            // given ship can use the equipment.
            return _class == SpecialClass.WEIRD_ALIEN_ARTIFACT || _requiredShip.CanUseEquipment(shipClass);
        }

        /// <summary>
        /// The name comes from the class alone; the rarity appears in AppendSubTitle instead.
        /// </summary>
        public override void AppendName(StringBuilder sb) { sb.Append(_class.Name()); }

        /// <summary>
        /// The upgraded item is resolved by SpecialCache from the type and this item; CanUpgrade is
        /// not checked here.
        /// </summary>
        public override EquipmentItem GetUpgrade(EngineeringType type) { return SpecialCache.GetUpgrade(type, this); }

        public override bool CanUpgrade(EngineeringType type)
        {
            // Artifacts, and any item at or below COMMON, reject every engineering type before the
            // switch runs.
            if (_class == SpecialClass.WEIRD_ALIEN_ARTIFACT || Rarity <= ItemRarity.COMMON) return false;

            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Repair needs durability strictly between 1 and 100, so both 1 and 100 are
                    // refused.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.RANK_UP:
                case EngineeringType.RANK_DOWN:
                    // Rank changes never apply to specials.
                    return false;
                case EngineeringType.CLASS_UP:
                    // Class steps are bounded by ShipClass order: up stops below TWISTED_GP, and
                    // down stops above PIONEER.
                    return _requiredShip < ShipClass.TWISTED_GP;
                case EngineeringType.CLASS_DOWN:
                    return _requiredShip > ShipClass.PIONEER;
                case EngineeringType.RARITY:
                    // Rarity can rise until it reaches ULTIMATE.
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Unbinding is offered only for items flagged NoDrop.
                    return NoDrop;
            }

            // Any engineering type not listed above falls through to false.
            return false;
        }

        /// <summary>
        /// Produces the rarity's name followed by " Special".
        /// </summary>
        public override void AppendSubTitle(StringBuilder sb) { sb.Append(Rarity.Name()).Append(" Special"); }

        public override void AppendDescription(StringBuilder sb)
        {
            // Artifacts skip the ship lines entirely, which matches WorksInShip ignoring the
            // required ship for them.
            if (_class != SpecialClass.WEIRD_ALIEN_ARTIFACT)
            {
                sb.Append(_requiredShip.Name()).Append("-Class Ships");

                // A second ship line appears only when the required class has an equivalent other
                // than ShipClass.None.
                var wyrdEquivalent = _requiredShip.GetWyrdEquiv();
                if (wyrdEquivalent != ShipClass.None)
                {
                    sb.Append("\n").Append(wyrdEquivalent.Name()).Append(" Ships");
                }
            }

            // Each class line starts with a newline, so it follows the ship lines. Classes not
            // listed here, such as TANK, TRACTOR and the ADVANCED_ ones, add no extra text.
            switch (_class)
            {
                case SpecialClass.TECHNICIAN:
                    sb.Append("\nFree GRAPPLED ships on repair");
                    break;
                case SpecialClass.PROSPECTOR:
                    // For a rarity that casts to 3, this reads 14% asteroid chance, 15% kill bonus
                    // chance and 3x harvesting experience.
                    sb.Append("\n")
                        .Append(2 + ((int)Rarity * 4))
                        .Append("% chance to not deplete asteroids\n")
                        .Append(5 * (int)Rarity)
                        .Append("% chance of resource bonus from kills\n")
                        .Append((int)Rarity)
                        .Append("x experience bonus from harvesting");
                    break;
                case SpecialClass.SCOUT:
                    sb.Append("\nDetects moving ships nearby\nReveals stealth movement direction");
                    break;
                case SpecialClass.NOVA:
                    // Forty percent plus 5 per step, so a cast value of 2 shows 50%.
                    sb.Append("\nDamage killers for ")
                        .Append(40 + ((int)Rarity * 5))
                        .Append("% of their max hull\nImmune to Nova Device damage");
                    break;
                case SpecialClass.BATTLE_RAM:
                    // Five percent per step, so a cast value of 4 shows 20%.
                    sb.Append("\n").Append((int)Rarity * 5).Append("% chance to RAM hostiles when moving");
                    break;
                case SpecialClass.ALIEN_HUNTER:
                    // Only the adjective changes with rarity; any rarity not listed takes the
                    // Minor wording. Every branch ends with "\n+", so the percentage appended
                    // afterwards continues that line.
                    switch (Rarity)
                    {
                        case ItemRarity.RARE:
                            sb.Append("\nResource and loot drop bonus\n+");
                            break;
                        case ItemRarity.ULTRA_RARE:
                            sb.Append("\nEnhanced resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.LEGENDARY:
                            sb.Append("\nMajor resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.PRECURSOR:
                            sb.Append("\nSuperior resource and loot drop bonus\n+");
                            break;
                        case ItemRarity.ULTIMATE:
                            sb.Append("\nUltimate resource and loot drop bonus\n+");
                            break;
                        default:
                            sb.Append("\nMinor Resource and loot drop bonus\n+");
                            break;
                    }
                    // Two percent per step, so a cast value of 3 shows "+6% damage versus aliens".
                    sb.Append((int)Rarity * 2).Append("% damage versus aliens");
                    break;
                case SpecialClass.BOUNTY_HUNTER:
                    // Uses the same two-percent-per-step figure as ALIEN_HUNTER, applied to
                    // players and pirates.
                    sb.Append("\n+")
                        .Append((int)Rarity * 2)
                        .Append("% damage versus Players and Pirates\n+XP for killing players\nRepairs your items on player kill");
                    break;
                case SpecialClass.DEFLECTOR:
                    // Three percent per step, so a cast value of 5 shows 15% deflected.
                    sb.Append("\nSTUN deflected back at attackers\n")
                        .Append((int)Rarity * 3)
                        .Append("% damage deflected back at attackers");
                    break;
                case SpecialClass.WEIRD_ALIEN_ARTIFACT:
                    // An artifact's description is only this text, because the ship lines above
                    // were skipped for it.
                    sb.Append("\nIt emits a deep hum...\n...Curious.");
                    break;
            }
        }
    }
}
