/*
 * Models a harvester equipment item whose stats are all derived on demand from two values: the
 * harvester class held in _class and the Rarity kept by the EquipmentItem base. Each overridden
 * stat getter switches on the class. The family prefix (LCD, HX, WP, DCD) usually picks the scale
 * of a stat, and the variant number (V1 to V12) usually picks which stats the item grants at all.
 * Rarity's numeric value is then multiplied or divided into that scale. Nothing is cached, so a
 * changed rarity shows up in every property on its next read. Serialization, naming, description
 * text and upgrade checks build on the same two values; upgrade lookup is handed to
 * HarvesterCache.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
    public class HarvesterItem : EquipmentItem
    {
        /// <summary>
        /// The only state this class adds to the base item; it is set once in the constructor and
        /// drives every switch below.
        /// </summary>
        private readonly HarvesterClass _class;

        public override ItemType Type
        {
            get { return ItemType.HARVESTER; }
        }

        /// <summary>
        /// The equipment point cost depends only on family and rarity, never on the variant number.
        /// The four families have defaults of 2, 3, 4 and 5. Rarer items cost less, down to a floor
        /// of 0 for LCD and 2 for DCD.
        /// </summary>
        public override int EPCost
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        // Rarities not named in this switch, COMMON among them, fall to the
                        // default. For example, an LCD item of ULTRA_RARE rarity costs 1, and an
                        // LCD item of COMMON rarity costs 2.
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE: return 1;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR:
                            case ItemRarity.ULTIMATE: return 0;
                            default: return 2;
                        }

                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        // Worked example: HX_V4 at LEGENDARY returns 1. At ULTIMATE it returns 0.
                        // Any unlisted rarity returns the default of 3.
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE: return 2;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR: return 1;
                            case ItemRarity.ULTIMATE: return 0;
                            default: return 3;
                        }

                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        // Worked example: WP_V7 at PRECURSOR returns 2, one below the
                        // RARE/ULTRA_RARE cost of 3.
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE: return 3;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR: return 2;
                            case ItemRarity.ULTIMATE: return 1;
                            default: return 4;
                        }

                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        switch (Rarity)
                        {
                            case ItemRarity.RARE:
                            case ItemRarity.ULTRA_RARE: return 4;
                            case ItemRarity.LEGENDARY:
                            case ItemRarity.PRECURSOR: return 3;
                            case ItemRarity.ULTIMATE: return 2;
                            default: return 5;
                        }


                    // A class value outside the four listed families costs nothing.
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The credit value grows with the cube of the rarity's numeric value, times a per-family
        /// factor of 3600, 3800, 4000 or 4400. COMMON is special-cased to exactly half of each
        /// factor.
        /// </summary>
        public override int MaxCreditValue
        {
            get
            {
                // Cast once so that the cube below is done in integer arithmetic. The product is
                // an int, so its range is bounded by int.
                int rarityValue = (int)Rarity;


                // Unlike EPCost, this switch has no default branch. A class outside the four
                // families falls through to the int.MinValue return after the switch.
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        // COMMON bypasses the cube formula and returns a fixed price, whatever its
                        // numeric value.
                        if (Rarity == ItemRarity.COMMON)
                            return 1800;
                        // Worked example: a rarity with numeric value 4 gives 4*4*4*3600 = 230400
                        // for an LCD harvester. The same rarity on DCD gives 64*4400 = 281600.
                        return rarityValue * rarityValue * rarityValue * 3600;

                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 1900;
                        return rarityValue * rarityValue * rarityValue * 3800;

                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 2000;
                        return rarityValue * rarityValue * rarityValue * 4000;

                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        if (Rarity == ItemRarity.COMMON)
                            return 2200;
                        return rarityValue * rarityValue * rarityValue * 4400;
                }
                //can't happen
                return int.MinValue;
            }
        }

        public override string IconTag
        {
            // The icon is chosen by class alone, so two harvesters of the same class but different
            // rarity share an icon.
            get { return _class.IconTag(); }
        }

        /// <summary>
        /// Returns the number of milliseconds harvesting takes
        /// </summary>
        public int HarvestSpeedMS
        {
            // Each step of rarity takes 5000 ms off a base of 85000. For example, numeric rarity 3
            // gives 85000 - 15000 = 70000 ms. The result is always a whole multiple of 1000, so
            // the seconds shown in AppendDescription divide evenly.
            get { return 85000 - (int)Rarity * 5000; }
        }

        /// <summary>
        /// Return the amount of resources that can be harvested at once
        /// </summary>
        public int HarvestCapacity
        {
            get
            {
                // Like EPCost, capacity depends on the family alone: 2, 3, 4 or 5 per family.
                // Rarity and variant number have no effect on it.
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V4:
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V9:
                    case HarvesterClass.LCD_V10:
                    case HarvesterClass.LCD_V11:
                    case HarvesterClass.LCD_V12:
                        return 2;
                    case HarvesterClass.HX_V1:
                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V4:
                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V9:
                    case HarvesterClass.HX_V10:
                    case HarvesterClass.HX_V11:
                    case HarvesterClass.HX_V12:
                        return 3;
                    case HarvesterClass.WP_V1:
                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V4:
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V9:
                    case HarvesterClass.WP_V10:
                    case HarvesterClass.WP_V11:
                    case HarvesterClass.WP_V12:
                        return 4;
                    case HarvesterClass.DCD_V1:
                    case HarvesterClass.DCD_V2:
                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V4:
                    case HarvesterClass.DCD_V5:
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V9:
                    case HarvesterClass.DCD_V10:
                    case HarvesterClass.DCD_V11:
                    case HarvesterClass.DCD_V12:
                        return 5;

                    // Any class outside the four families can still harvest one unit at a time.
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// Only the V3 variant of each family grants resource capacity; every other class returns
        /// 0.
        /// </summary>
        public override int ResourceCapacity
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity;
                    case HarvesterClass.HX_V3:
                        // Adding 0.5 before the int cast truncates, which rounds halves upward.
                        // For example, numeric rarity 3 gives 4.5 + 0.5 = 5.0, so the result is 5.
                        return (int)((int)Rarity * 1.5f + 0.5f);
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V3:
                        // Same rounding as HX_V3 at a 2.5 scale. For example, numeric rarity 3
                        // gives 7.5 + 0.5 = 8.0, so the result is 8.
                        return (int)((int)Rarity * 2.5f + 0.5f);
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The result is zero or negative, scaled by rarity. Only V5 and V9 variants give a
        /// non-zero value, and V5 has the larger per-rarity step in every family. For example,
        /// LCD_V5 at numeric rarity 4 returns -600.
        /// </summary>
        public override int MoveSpeedMSAdjust
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                        return (int)Rarity * -150;
                    case HarvesterClass.HX_V5:
                        return (int)Rarity * -200;
                    case HarvesterClass.WP_V5:
                        return (int)Rarity * -250;
                    case HarvesterClass.DCD_V5:
                        return (int)Rarity * -300;
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * -50;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * -75;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * -115;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * -145;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V3 and V6 variants return a fractional modifier that is linear in rarity. For example,
        /// HX_V6 at numeric rarity 4 gives 4 * .015 = 0.06. All other classes return 0.
        /// </summary>
        public override float MetalRepairMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                        return (int)Rarity * .004f;
                    case HarvesterClass.HX_V3:
                        return (int)Rarity * .006f;
                    case HarvesterClass.WP_V3:
                        return (int)Rarity * .01f;
                    case HarvesterClass.DCD_V3:
                        return (int)Rarity * .013f;
                    case HarvesterClass.LCD_V6:
                        return (int)Rarity * .01f;
                    case HarvesterClass.HX_V6:
                        return (int)Rarity * .015f;
                    case HarvesterClass.WP_V6:
                        return (int)Rarity * .02f;
                    case HarvesterClass.DCD_V6:
                        return (int)Rarity * .0286f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V10 variants add outgoing damage. The divisor shrinks from 200 to 76 across the
        /// families, so the bonus per rarity step grows. For example, LCD_V10 at numeric rarity 4
        /// gives 4 / 200 = 0.02.
        /// </summary>
        public override float OutgoingDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V10:
                        return (int)Rarity / 200.0f;
                    case HarvesterClass.HX_V10:
                        return (int)Rarity / 130.0f;
                    case HarvesterClass.WP_V10:
                        return (int)Rarity / 93.0f;
                    case HarvesterClass.DCD_V10:
                        return (int)Rarity / 76.0f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V1 variants get a flat family base of .01 to .04 plus .01 per rarity step. For example,
        /// WP_V1 at numeric rarity 2 gives .03 + .02 = 0.05.
        /// </summary>
        public override float XpMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return .01f + (int)Rarity * .01f;
                    case HarvesterClass.HX_V1:
                        return .02f + (int)Rarity * .01f;
                    case HarvesterClass.WP_V1:
                        return .03f + (int)Rarity * .01f;
                    case HarvesterClass.DCD_V1:
                        return .04f + (int)Rarity * .01f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V4 variants add hull, at 75, 85, 100 or 143 per rarity step. For example, DCD_V4 at
        /// numeric rarity 3 adds 429.
        /// </summary>
        public override int MaxHullBonus
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return (int)Rarity * 75;
                    case HarvesterClass.HX_V4:
                        return (int)Rarity * 85;
                    case HarvesterClass.WP_V4:
                        return (int)Rarity * 100;
                    case HarvesterClass.DCD_V4:
                        return (int)Rarity * 143;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V7 variants raise critical damage. The modifier is linear in rarity, at .015 to
        /// .035 per step depending on family.
        /// </summary>
        public override float CriticalDamageMod
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V7:
                        return (int)Rarity * .015f;
                    case HarvesterClass.HX_V7:
                        return (int)Rarity * .02f;
                    case HarvesterClass.WP_V7:
                        return (int)Rarity * .025f;
                    case HarvesterClass.DCD_V7:
                        return (int)Rarity * .035f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V2 variants grant critical chance. LCD's 1 per rarity step is multiplied by 1.5, 2
        /// and 2.5 for HX, WP and DCD.
        /// </summary>
        public override float CriticalChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                        return (int)Rarity;
                    case HarvesterClass.HX_V2:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V2:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V2:
                        return (int)Rarity * 2.5f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V1 and V9 variants both grant evasion. V1 uses multipliers of 1 to 2.5 per rarity step,
        /// while V9 uses a smaller scale.
        /// </summary>
        public override float EvasionChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V1:
                        return (int)Rarity;
                    case HarvesterClass.HX_V1:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V1:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V1:
                        return (int)Rarity * 2.5f;
                    // The V9 scale divides rarity by 2, 1.6 and 1.2 for LCD, HX and WP, and DCD
                    // uses rarity unscaled. For example, numeric rarity 4 gives 2, 2.5, about 3.33
                    // and 4.
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity / 2f;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity / 1.6f;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V9 variants are the only source of splash chance, at 1.5 to 3 per rarity step. They
        /// stack with the V9 evasion and move-speed bonuses above.
        /// </summary>
        public override float SplashChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V9:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V9:
                        return (int)Rarity * 2;
                    case HarvesterClass.WP_V9:
                        return (int)Rarity * 2.5f;
                    case HarvesterClass.DCD_V9:
                        return (int)Rarity * 3.0f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V12 variants grant grapple chance; DCD uses the largest step of 2.75 per rarity.
        /// </summary>
        public override float GrappleChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V12:
                        return (int)Rarity;
                    case HarvesterClass.HX_V12:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.WP_V12:
                        return (int)Rarity * 2;
                    case HarvesterClass.DCD_V12:
                        return (int)Rarity * 2.75f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// V11 variants grant stun chance. The LCD, HX and WP results are rarity divided by a
        /// factor above 1, so each is below the raw rarity value.
        /// </summary>
        public override float StunChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V11:
                        return (int)Rarity / 1.3f;
                    case HarvesterClass.HX_V11:
                        return (int)Rarity / 1.2f;
                    case HarvesterClass.WP_V11:
                        return (int)Rarity / 1.1f;
                    case HarvesterClass.DCD_V11:
                        // DCD multiplies by 1.2 instead of dividing, so it is the only family
                        // whose stun chance exceeds the rarity value. For example, numeric rarity
                        // 5 gives 6.
                        return (int)Rarity * 1.2f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Only V8 variants raise hit chance, at 1.5, 2, 2.6 or 3.3 per rarity step.
        /// </summary>
        public override float HitChance
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V8:
                        return (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V8:
                        return (int)Rarity * 2;
                    case HarvesterClass.WP_V8:
                        return (int)Rarity * 2.6f;
                    case HarvesterClass.DCD_V8:
                        return (int)Rarity * 3.3f;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// The four resist properties that follow hand each family a flat base (LCD 5, HX 6, WP 8,
        /// DCD 11) plus rarity. The variant numbers that qualify vary per property and per family,
        /// and a few entries scale rarity by 1.5 or 2. For example, DCD_V2 at numeric rarity 4
        /// gives 11 + 6 = 17.
        /// </summary>
        public override float StunResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V3:
                    case HarvesterClass.LCD_V7:
                    case HarvesterClass.LCD_V11:
                        return 5 + (int)Rarity;
                    case HarvesterClass.HX_V4:
                        return 6 + (int)Rarity * 1.5f;
                    case HarvesterClass.HX_V8:
                    case HarvesterClass.HX_V12:
                        return 6 + (int)Rarity;
                    case HarvesterClass.WP_V5:
                    case HarvesterClass.WP_V9:
                        return 8 + (int)Rarity;
                    case HarvesterClass.DCD_V2:
                        return 11 + (int)Rarity * 1.5f;
                    case HarvesterClass.DCD_V6:
                    case HarvesterClass.DCD_V10:
                        return 11 + (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// LCD_V4 alone adds a 1.5 multiplier on rarity. For example, numeric rarity 4 gives 5 + 6
        /// = 11, against 9 for LCD_V8.
        /// </summary>
        public override float GrappleResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V4:
                        return 5 + (int)Rarity * 1.5f;
                    case HarvesterClass.LCD_V8:
                    case HarvesterClass.LCD_V12:
                        return 5 + (int)Rarity;

                    case HarvesterClass.HX_V5:
                    case HarvesterClass.HX_V9:
                        return 6 + (int)Rarity;

                    case HarvesterClass.WP_V2:
                    case HarvesterClass.WP_V6:
                    case HarvesterClass.WP_V10:
                        return 8 + (int)Rarity;

                    case HarvesterClass.DCD_V3:
                    case HarvesterClass.DCD_V7:
                    case HarvesterClass.DCD_V11:
                        return 11 + (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// DCD_V4 doubles the rarity term. For example, numeric rarity 3 gives 11 + 6 = 17, against
        /// 14 for DCD_V8 or DCD_V12.
        /// </summary>
        public override float CriticalResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V5:
                    case HarvesterClass.LCD_V9:
                        return 5 + (int)Rarity;

                    case HarvesterClass.HX_V2:
                    case HarvesterClass.HX_V6:
                    case HarvesterClass.HX_V10:
                        return 6 + (int)Rarity;

                    case HarvesterClass.WP_V3:
                    case HarvesterClass.WP_V7:
                    case HarvesterClass.WP_V11:
                        return 8 + (int)Rarity;


                    case HarvesterClass.DCD_V8:
                    case HarvesterClass.DCD_V12:
                        return 11 + (int)Rarity;
                    case HarvesterClass.DCD_V4:
                        return 11 + (int)Rarity * 2;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// WP_V4 and DCD_V5 double the rarity term; the other listed variants add rarity once.
        /// </summary>
        public override float SplashResist
        {
            get
            {
                switch (_class)
                {
                    case HarvesterClass.LCD_V2:
                    case HarvesterClass.LCD_V6:
                    case HarvesterClass.LCD_V10:
                        return 5 + (int)Rarity;

                    case HarvesterClass.HX_V3:
                    case HarvesterClass.HX_V7:
                    case HarvesterClass.HX_V11:
                        return 6 + (int)Rarity;

                    case HarvesterClass.WP_V4:
                        return 8 + (int)Rarity * 2;
                    case HarvesterClass.WP_V8:
                    case HarvesterClass.WP_V12:
                        return 8 + (int)Rarity;


                    case HarvesterClass.DCD_V5:
                        return 11 + (int)Rarity * 2;
                    case HarvesterClass.DCD_V9:
                        return 11 + (int)Rarity;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Read-only access to the class, so the class cannot change after construction.
        /// </summary>
        public HarvesterClass Class { get { return _class; } }

        /// <summary>
        /// Restricted to derived types and this assembly, so outside code cannot construct
        /// harvesters directly. Rarity, durability and the drop and bind flags go to the base; only
        /// the class is kept here.
        /// </summary>
        protected internal HarvesterItem(HarvesterClass harvesterClass, ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
            : base(rarity, durability, noDrop, bindOnEquip)
        {
            _class = harvesterClass;
        }
        /// <summary>
        /// The class is written as one signed byte after everything the base writes. A reader must
        /// consume the base fields first and then this byte, and a class value must fit in an
        /// sbyte.
        /// </summary>
        public override void Write(IByteBuffer output)
        {
            base.Write(output);
            output.Write((sbyte)_class);
        }

        /// <summary>
        /// The name comes from the class alone, so rarity does not appear in it; AppendSubTitle
        /// supplies the rarity.
        /// </summary>
        public override void AppendName(StringBuilder sb)
        {
            sb.Append(_class.Name());
        }

        /// <summary>
        /// Lookup is delegated to HarvesterCache with the requested engineering type and this item.
        /// </summary>
        public override EquipmentItem GetUpgrade(EngineeringType type)
        {
            return HarvesterCache.GetUpgrade(type, this);
        }

        /// <summary>
        /// Items at or below COMMON rarity cannot be engineered at all. That check runs before the
        /// type switch, so no engineering type can override it.
        /// </summary>
        public override bool CanUpgrade(EngineeringType type)
        {
            if (Rarity <= ItemRarity.COMMON)
                return false;
            switch (type)
            {
                case EngineeringType.DECONSTRUCT:
                    return true;
                case EngineeringType.REPAIR:
                    // Repair is allowed only while durability is strictly between 1 and 100.
                    // Values of 1 or below, and 100 or above, are refused.
                    return Durability > 1 && Durability < 100;
                case EngineeringType.RARITY:
                    // Rarity can be raised until it reaches ULTIMATE, which is treated as the top.
                    return Rarity < ItemRarity.ULTIMATE;
                case EngineeringType.UNBIND:
                    // Unbinding is offered only for items flagged NoDrop.
                    return NoDrop;
                default:
                    // Engineering types not listed here are refused for harvesters.
                    return false;
            }
        }

        /// <summary>
        /// Produces the rarity's display name followed by " Harvester"; the class name is left to
        /// AppendName.
        /// </summary>
        public override void AppendSubTitle(StringBuilder sb)
        {
            sb.Append(Rarity.Name());
            sb.Append(" Harvester");
        }

        /// <summary>
        /// Two lines separated by a newline: capacity from HarvestCapacity and speed in whole
        /// seconds.
        /// </summary>
        public override void AppendDescription(StringBuilder sb)
        {
            sb.Append(HarvestCapacity);
            sb.Append(" Harvest Capacity\n");
            // Integer division converts milliseconds to seconds. For example, 70000 ms prints as
            // "70s Harvest Speed".
            sb.Append(HarvestSpeedMS / 1000);
            sb.Append("s Harvest Speed");
        }
    }
}
