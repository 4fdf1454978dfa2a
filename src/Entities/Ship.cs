/*
 * Models a player's ship on the client: the decoded wire state (class, cargo, PvP flag,
 * experience, seven equipment slots and inventory) plus stats recomputed on every read. Set fills
 * the fields from an IByteBuffer in a fixed order after the base entity data. The stat properties
 * then combine Level, the ship class, the owner's Tech flags and each equipped item's
 * contribution, with floors or caps where noted. The XP, cargo and PvP setters raise OnChanged
 * only when the value differs, while Set and SetResourceCount write fields silently. OnClick and
 * OnLongPress turn taps into repair, attack, follow or detail actions on the shared game state.
 */
using System;
using System.Text;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities
{
    /// <summary>
    /// Every stat property walks the same seven slots and skips null ones, so an empty slot adds
    /// nothing instead of failing; adding a slot means touching each of these sums.
    /// </summary>
    public class Ship
        : PlayerCombatEntity
    {
        #region Backing Fields

        /// <summary>
        /// Read as the first byte after the base data in Set; drives base EP, move penalty, evasion
        /// bonus, display name and the Wyrd-class special cases.
        /// </summary>
        private ShipClass _class;
        private bool _pvpFlag;
        /// <summary>
        /// Raw experience only; Level is derived from it on each read rather than stored, so
        /// changing XP shifts every level-based stat at once.
        /// </summary>
        private int _xp;
        /// <summary>
        /// Each slot is null when empty or when the item decoded for it in Set was not of the
        /// slot's type.
        /// </summary>
        private WeaponItem _weapon;
        private ArmorItem _armor;
        private StorageItem _storage;
        private HarvesterItem _harvester;
        private EngineItem _engine;
        private ComputerItem _computer;
        private SpecialItem _special;
        /// <summary>
        /// Cargo counts are sbyte, so each stays within -128..127; ResourceCapacity caps its result
        /// at 127 to match this range.
        /// </summary>
        private sbyte _organics;
        private sbyte _gas;
        private sbyte _metals;
        private sbyte _radioactives;
        private sbyte _darkMatter;
        /// <summary>
        /// Null until Set runs or the setter assigns a list; both replace the list wholesale rather
        /// than editing it in place.
        /// </summary>
        private List<EquipmentItem> _inventory;

        #endregion

        #region Properties

        public override EntityType Type
        {
            get { return EntityType.SHIP; }
        }

        public override string Title
        {
            // Falls back to a placeholder while the owning player is not yet known.
            get { return Player == null ? "?Unknown" : Player.Name; }
        }

        public override string SubTitle
        {
            // Own and friendly ships show corporation before alliance, everyone else alliance
            // before corporation, and with neither the tag is Privateer. Example: an enemy in both
            // a corporation and an alliance shows the alliance name, while a friend with the same
            // memberships shows the corporation name, each wrapped in angle brackets.
            get
            {
                StringBuilder sb = new StringBuilder(50);
                sb.Append("<");
                switch (Relation)
                {
                    case RelationType.SELF:
                    case RelationType.FRIEND:
                        if (Corporation == null)
                        {
                            if (Alliance == null)
                            {
                                sb.Append("Privateer");
                            }
                            else
                            {
                                Alliance.AppendName(sb, false);
                            }
                        }
                        else
                        {
                            Corporation.AppendName(sb, false);
                        }
                        break;
                    default:
                        if (Alliance != null)
                        {
                            Alliance.AppendName(sb, false);
                        }
                        else if (Corporation != null)
                        {
                            Corporation.AppendName(sb, false);
                        }
                        else
                        {
                            sb.Append("Privateer");
                        }
                        break;
                }
                sb.Append(">");
                return sb.ToString();
            }
        }

        public float Level
        {
            // The expression simplifies to (sqrt(20.25 + xp/5) - 3.5) / 10, the inverse of a
            // quadratic XP curve. At 0 XP this is (4.5 - 3.5)/10 = 0.1; at 2900 XP sqrt(600.25) =
            // 24.5 gives 2.1; at 54500 XP sqrt(10920.25) = 104.5 gives 10.1. The result is
            // fractional, and XP below -101.25 makes the root argument negative, giving NaN.
            get { return (-3.5f + (float)Math.Sqrt(12.25f - 2f * (-4f - (_xp / 10f)))) / 10f; }
        }

        public int AvailableEP
        {
            // Not clamped: when fitted costs exceed MaxEP the result is negative.
            get { return MaxEP - UsedEP; }
        }

        public int UsedEP
        {
            // Sum of EPCost over filled slots, 0 with nothing fitted; for example a weapon costing
            // 3 and an engine costing 2 give 5.
            get
            {
                int total = 0;
                if (_weapon != null)
                    total += _weapon.EPCost;
                if (_armor != null)
                    total += _armor.EPCost;
                if (_storage != null)
                    total += _storage.EPCost;
                if (_harvester != null)
                    total += _harvester.EPCost;
                if (_engine != null)
                    total += _engine.EPCost;
                if (_computer != null)
                    total += _computer.EPCost;
                if (_special != null)
                    total += _special.EPCost;
                return total;
            }
        }

        public int MaxEP
        {
            // Starts from the class's base points and adds each fitted item's EPBonus; no floor or
            // cap is applied.
            get
            {
                int maxEP = _class.BaseEquipPoints();
                if (_weapon != null)
                    maxEP += _weapon.EPBonus;
                if (_armor != null)
                    maxEP += _armor.EPBonus;
                if (_storage != null)
                    maxEP += _storage.EPBonus;
                if (_harvester != null)
                    maxEP += _harvester.EPBonus;
                if (_engine != null)
                    maxEP += _engine.EPBonus;
                if (_computer != null)
                    maxEP += _computer.EPBonus;
                if (_special != null)
                    maxEP += _special.EPBonus;
                return maxEP;
            }
        }

        public int HarvestSpeedMS
        {
            // Without a harvester the speed falls back to 90000 ms.
            get
            {
                if (_harvester != null)
                    return _harvester.HarvestSpeedMS;
                return 90000;
            }
        }

        public int HarvestCapacity
        {
            // Without a harvester the capacity falls back to 1.
            get
            {
                if (_harvester != null)
                    return _harvester.HarvestCapacity;
                return 1;
            }
        }

        public int ResourceCapacity
        {
            // Base 10, plus 10 with AdvancedStorage, plus every item's ResourceCapacity. The total
            // is capped at 127 so it fits the sbyte cargo counters, and a non-positive total reads
            // as 0. Example: AdvancedStorage plus a storage item giving 120 sums to 140 and
            // returns 127.
            get
            {
                int totalResourceCapacity = 10;
                if (Tech != null && Tech.AdvancedStorage)
                    totalResourceCapacity += 10;
                if (_weapon != null)
                    totalResourceCapacity += _weapon.ResourceCapacity;
                if (_armor != null)
                    totalResourceCapacity += _armor.ResourceCapacity;
                if (_storage != null)
                    totalResourceCapacity += _storage.ResourceCapacity;
                if (_harvester != null)
                    totalResourceCapacity += _harvester.ResourceCapacity;
                if (_engine != null)
                    totalResourceCapacity += _engine.ResourceCapacity;
                if (_computer != null)
                    totalResourceCapacity += _computer.ResourceCapacity;
                if (_special != null)
                    totalResourceCapacity += _special.ResourceCapacity;
                if (totalResourceCapacity > 0)
                {
                    if (totalResourceCapacity > sbyte.MaxValue)
                        totalResourceCapacity = sbyte.MaxValue;
                    return totalResourceCapacity;
                }
                return 0;
            }
        }

        public float SplashChance
        {
            // The level share plus flat 5-point bonuses from the Splash tech and the WyrdInvader
            // class, then item contributions, with no cap. Example: Level 10.1 with the tech and
            // no items gives 0.505 + 5 = 5.505.
            get
            {
                float splashChance = 0.05f * Level; // each level 0.05 per cent
                if (Tech != null && Tech.Splash)
                    splashChance += 5f;
                // Extra splash bonus with the WyrdInvader
                if (_class == ShipClass.WyrdInvader)
                    splashChance += 5f;

                if (_weapon != null)
                    splashChance += _weapon.SplashChance;
                if (_armor != null)
                    splashChance += _armor.SplashChance;
                if (_storage != null)
                    splashChance += _storage.SplashChance;
                if (_harvester != null)
                    splashChance += _harvester.SplashChance;
                if (_engine != null)
                    splashChance += _engine.SplashChance;
                if (_computer != null)
                    splashChance += _computer.SplashChance;
                if (_special != null)
                    splashChance += _special.SplashChance;
                return splashChance;
            }
        }

        public override int MaxHull
        {
            get
            {
                // Base 1400 plus Level*3 rounded, plus 310 with AdvancedHulls, plus item bonuses,
                // and never below 1. Example: Level 10.1 gives round(30.3) = 30, so 1430, or 1740
                // with the tech.
                int maxHull = (int)(1400.0 + Math.Round(Level * 3));
                if (Tech != null && Tech.AdvancedHulls)
                    maxHull += 310;
                if (_weapon != null)
                    maxHull += _weapon.MaxHullBonus;
                if (_armor != null)
                    maxHull += _armor.MaxHullBonus;
                if (_storage != null)
                    maxHull += _storage.MaxHullBonus;
                if (_harvester != null)
                    maxHull += _harvester.MaxHullBonus;
                if (_engine != null)
                    maxHull += _engine.MaxHullBonus;
                if (_computer != null)
                    maxHull += _computer.MaxHullBonus;
                if (_special != null)
                    maxHull += _special.MaxHullBonus;
                return maxHull > 0 ? maxHull : 1;
            }
        }

        public float OutgoingDamageMod
        {
            // An additive fraction consumed by MinimumDamage; it starts at 0, so a ship with no
            // items leaves base damage unchanged.
            get
            {
                float mod = 0f;
                if (_weapon != null)
                    mod += _weapon.OutgoingDamageMod;
                if (_armor != null)
                    mod += _armor.OutgoingDamageMod;
                if (_storage != null)
                    mod += _storage.OutgoingDamageMod;
                if (_harvester != null)
                    mod += _harvester.OutgoingDamageMod;
                if (_engine != null)
                    mod += _engine.OutgoingDamageMod;
                if (_computer != null)
                    mod += _computer.OutgoingDamageMod;
                if (_special != null)
                    mod += _special.OutgoingDamageMod;
                return mod;
            }
        }

        public float IncomingDamageMod
        {
            // Summed the same way as the outgoing mod; this class only exposes the value and does
            // not apply it anywhere.
            get
            {
                float mod = 0f;
                if (_weapon != null)
                    mod += _weapon.IncomingDamageMod;
                if (_armor != null)
                    mod += _armor.IncomingDamageMod;
                if (_storage != null)
                    mod += _storage.IncomingDamageMod;
                if (_harvester != null)
                    mod += _harvester.IncomingDamageMod;
                if (_engine != null)
                    mod += _engine.IncomingDamageMod;
                if (_computer != null)
                    mod += _computer.IncomingDamageMod;
                if (_special != null)
                    mod += _special.IncomingDamageMod;
                return mod;
            }
        }

        public float MetalRepairMod
        {
            // A sum of item contributions only, with no level, class or tech term.
            get
            {
                float mod = 0f;
                if (_weapon != null)
                    mod += _weapon.MetalRepairMod;
                if (_armor != null)
                    mod += _armor.MetalRepairMod;
                if (_storage != null)
                    mod += _storage.MetalRepairMod;
                if (_harvester != null)
                    mod += _harvester.MetalRepairMod;
                if (_engine != null)
                    mod += _engine.MetalRepairMod;
                if (_computer != null)
                    mod += _computer.MetalRepairMod;
                if (_special != null)
                    mod += _special.MetalRepairMod;
                return mod;
            }
        }

        public float XpMod
        {
            // Gains 0.1 from the Analysis tech, then each item's XpMod.
            get
            {
                float mod = 0f;
                // technology bonuses
                if (Tech != null && Tech.Analysis)
                    mod += 0.1f;
                // equipment bonuses
                if (_weapon != null)
                    mod += _weapon.XpMod;
                if (_armor != null)
                    mod += _armor.XpMod;
                if (_storage != null)
                    mod += _storage.XpMod;
                if (_harvester != null)
                    mod += _harvester.XpMod;
                if (_engine != null)
                    mod += _engine.XpMod;
                if (_computer != null)
                    mod += _computer.XpMod;
                if (_special != null)
                    mod += _special.XpMod;
                return mod;
            }
        }

        public int MinimumDamage
        {
            // Base power is the weapon's BaseEP, one higher with AdvancedWeapons, or 1 when
            // unarmed. CombatHelper turns it and the attack interval into a base figure, which is
            // scaled by (1 + OutgoingDamageMod) and given a Level/5 bonus before rounding.
            // Example: base 20, mod 0.25 and Level 10.1 give 20 + 5 + 2.02 = 27.02, returned as
            // 27.
            get
            {
                // sum the modifiers
                float mod = OutgoingDamageMod;
                // base power
                int basePower;
                if (_weapon != null)
                    basePower = Tech != null && Tech.AdvancedWeapons
                                    ? _weapon.BaseEP + 1
                                    : _weapon.BaseEP;
                else
                    basePower = 1;
                // minimal damage
                float baseDamage = CombatHelper.getPlayerMinDamage(basePower, AttackSpeedMS);
                return (int)Math.Round(baseDamage + baseDamage * mod + Level / 5);
            }
        }

        public int AttackSpeedMS
        {
            // Unarmed ships use a 5000 ms interval, which also feeds MinimumDamage.
            get { return _weapon == null ? 5000 : _weapon.AttackSpeedMS; }
        }

        public int MoveSpeedMS
        {
            get
            {
                // Start at 8000 ms plus the class penalty, subtract 1000 with AdvancedEngines, add
                // item adjustments, then floor at 4000. Example: no penalty, the tech and an
                // engine adjusting by -2500 give 4500, while an adjustment of -4000 would reach
                // 3000 and be raised to 4000.
                int baseTime = 8000 + _class.MoveSpeedPenalty();
                if (Tech != null && Tech.AdvancedEngines)
                    baseTime -= 1000;
                if (_weapon != null)
                    baseTime += _weapon.MoveSpeedMSAdjust;
                if (_armor != null)
                    baseTime += _armor.MoveSpeedMSAdjust;
                if (_storage != null)
                    baseTime += _storage.MoveSpeedMSAdjust;
                if (_harvester != null)
                    baseTime += _harvester.MoveSpeedMSAdjust;
                if (_engine != null)
                    baseTime += _engine.MoveSpeedMSAdjust;
                if (_computer != null)
                    baseTime += _computer.MoveSpeedMSAdjust;
                if (_special != null)
                    baseTime += _special.MoveSpeedMSAdjust;
                return baseTime > 4000 ? baseTime : 4000;
            }
        }

        public float CriticalChance
        {
            get
            {
                // 0.05 per level, plus 5 with the Critical tech, plus items, with no cap.
                float criticalChance = 0.05f * Level;
                // Extra critical bonus from Technology
                if (Tech != null && Tech.Critical)
                    criticalChance += 5f;
                if (_weapon != null)
                    criticalChance += _weapon.CriticalChance;
                if (_armor != null)
                    criticalChance += _armor.CriticalChance;
                if (_storage != null)
                    criticalChance += _storage.CriticalChance;
                if (_harvester != null)
                    criticalChance += _harvester.CriticalChance;
                if (_engine != null)
                    criticalChance += _engine.CriticalChance;
                if (_computer != null)
                    criticalChance += _computer.CriticalChance;
                if (_special != null)
                    criticalChance += _special.CriticalChance;
                return criticalChance;
            }
        }

        public float EvasionChance
        {
            get
            {
                // Uses 0.1 per level, twice the splash and critical rate, then adds the class
                // bonus, 5 with the Evasion tech and item contributions.
                float evasionChance = 0.1f * Level;
                // Apply the ship class evasion bonus
                evasionChance += _class.EvasionBonus();

                // Apply Technology bonus
                if (Tech != null && Tech.Evasion)
                    evasionChance += 5f;

                if (_weapon != null)
                    evasionChance += _weapon.EvasionChance;
                if (_armor != null)
                    evasionChance += _armor.EvasionChance;
                if (_storage != null)
                    evasionChance += _storage.EvasionChance;
                if (_harvester != null)
                    evasionChance += _harvester.EvasionChance;
                if (_engine != null)
                    evasionChance += _engine.EvasionChance;
                if (_computer != null)
                    evasionChance += _computer.EvasionChance;
                if (_special != null)
                    evasionChance += _special.EvasionChance;
                return evasionChance;
            }
        }

        public float HitChance
        {
            get
            {
                // sum our chances
                float hitChance = 0.1f * Level;
                // Apply Technology Bonus for Battle!
                if (Tech != null && Tech.ToHit)
                    hitChance += 8.0f;

                if (_weapon != null)
                    hitChance += _weapon.HitChance;
                if (_armor != null)
                    hitChance += _armor.HitChance;
                if (_storage != null)
                    hitChance += _storage.HitChance;
                if (_harvester != null)
                    hitChance += _harvester.HitChance;
                if (_engine != null)
                    hitChance += _engine.HitChance;
                if (_computer != null)
                    hitChance += _computer.HitChance;
                if (_special != null)
                    hitChance += _special.HitChance;
                return hitChance;
            }
        }

        public int StunDurationMSAdjust
        {
            get
            {
                // WyrdReaper ships start at +1000 ms and others at 0; item adjustments are added
                // and the result is not clamped.
                int stunDuration = (_class == ShipClass.WyrdReaper) ? 1000 : 0;
                if (_weapon != null)
                    stunDuration += _weapon.StunDurationMSAdjust;
                if (_armor != null)
                    stunDuration += _armor.StunDurationMSAdjust;
                if (_storage != null)
                    stunDuration += _storage.StunDurationMSAdjust;
                if (_harvester != null)
                    stunDuration += _harvester.StunDurationMSAdjust;
                if (_engine != null)
                    stunDuration += _engine.StunDurationMSAdjust;
                if (_computer != null)
                    stunDuration += _computer.StunDurationMSAdjust;
                if (_special != null)
                    stunDuration += _special.StunDurationMSAdjust;
                return stunDuration;
            }
        }

        public float CriticalDamageMod
        {
            get
            {
                // A sum of item contributions only; 0 when nothing is fitted.
                float mod = 0f;
                if (_weapon != null)
                    mod += _weapon.CriticalDamageMod;
                if (_armor != null)
                    mod += _armor.CriticalDamageMod;
                if (_storage != null)
                    mod += _storage.CriticalDamageMod;
                if (_harvester != null)
                    mod += _harvester.CriticalDamageMod;
                if (_engine != null)
                    mod += _engine.CriticalDamageMod;
                if (_computer != null)
                    mod += _computer.CriticalDamageMod;
                if (_special != null)
                    mod += _special.CriticalDamageMod;
                return mod;
            }
        }

        public float StunChance
        {
            get
            {
                // WyrdReaper ships start at 8 and others at 0, then item chances are added.
                float stunChance = (_class == ShipClass.WyrdReaper) ? 8f : 0f;
                if (_weapon != null)
                    stunChance += _weapon.StunChance;
                if (_armor != null)
                    stunChance += _armor.StunChance;
                if (_storage != null)
                    stunChance += _storage.StunChance;
                if (_harvester != null)
                    stunChance += _harvester.StunChance;
                if (_engine != null)
                    stunChance += _engine.StunChance;
                if (_computer != null)
                    stunChance += _computer.StunChance;
                if (_special != null)
                    stunChance += _special.StunChance;
                return stunChance;
            }
        }

        public float GrappleChance
        {
            get
            {
                // A sum of item contributions only, with no level, class or tech term.
                float grappleChance = 0f;
                if (_weapon != null)
                    grappleChance += _weapon.GrappleChance;
                if (_armor != null)
                    grappleChance += _armor.GrappleChance;
                if (_storage != null)
                    grappleChance += _storage.GrappleChance;
                if (_harvester != null)
                    grappleChance += _harvester.GrappleChance;
                if (_engine != null)
                    grappleChance += _engine.GrappleChance;
                if (_computer != null)
                    grappleChance += _computer.GrappleChance;
                if (_special != null)
                    grappleChance += _special.GrappleChance;
                return grappleChance;
            }
        }

        public float StunResist
        {
            get
            {
                // This and the resist properties after it follow one pattern: a plain sum over
                // fitted items with no level, class or tech term and no cap.
                float stunResist = 0f;
                if (_weapon != null)
                    stunResist += _weapon.StunResist;
                if (_armor != null)
                    stunResist += _armor.StunResist;
                if (_storage != null)
                    stunResist += _storage.StunResist;
                if (_harvester != null)
                    stunResist += _harvester.StunResist;
                if (_engine != null)
                    stunResist += _engine.StunResist;
                if (_computer != null)
                    stunResist += _computer.StunResist;
                if (_special != null)
                    stunResist += _special.StunResist;
                return stunResist;
            }
        }

        public float GrappleResist
        {
            get
            {
                float grappleResist = 0f;
                if (_weapon != null)
                    grappleResist += _weapon.GrappleResist;
                if (_armor != null)
                    grappleResist += _armor.GrappleResist;
                if (_storage != null)
                    grappleResist += _storage.GrappleResist;
                if (_harvester != null)
                    grappleResist += _harvester.GrappleResist;
                if (_engine != null)
                    grappleResist += _engine.GrappleResist;
                if (_computer != null)
                    grappleResist += _computer.GrappleResist;
                if (_special != null)
                    grappleResist += _special.GrappleResist;
                return grappleResist;
            }
        }

        public float CriticalResist
        {
            get
            {
                float critResist = 0f;
                if (_weapon != null)
                    critResist += _weapon.CriticalResist;
                if (_armor != null)
                    critResist += _armor.CriticalResist;
                if (_storage != null)
                    critResist += _storage.CriticalResist;
                if (_harvester != null)
                    critResist += _harvester.CriticalResist;
                if (_engine != null)
                    critResist += _engine.CriticalResist;
                if (_computer != null)
                    critResist += _computer.CriticalResist;
                if (_special != null)
                    critResist += _special.CriticalResist;
                return critResist;
            }
        }

        public float SplashResist
        {
            get
            {
                float splashResist = 0f;
                if (_weapon != null)
                    splashResist += _weapon.SplashResist;
                if (_armor != null)
                    splashResist += _armor.SplashResist;
                if (_storage != null)
                    splashResist += _storage.SplashResist;
                if (_harvester != null)
                    splashResist += _harvester.SplashResist;
                if (_engine != null)
                    splashResist += _engine.SplashResist;
                if (_computer != null)
                    splashResist += _computer.SplashResist;
                if (_special != null)
                    splashResist += _special.SplashResist;
                return splashResist;
            }
        }

        public int StealthPower
        {
            get
            {
                // WyrdAssassin always reports 4, even with a stealth engine fitted; otherwise a
                // STEALTH engine reports its rarity as an integer and anything else reports 0. The
                // first test guarantees _engine is non-null wherever Rarity is read.
                if (_class == ShipClass.WyrdAssassin || (_engine != null && _engine.Class == EngineClass.STEALTH))
                    return _class == ShipClass.WyrdAssassin ? 4 : ((int)_engine.Rarity);
                return 0;
            }
        }

        public int ScanPower
        {
            get
            {
                // Only a SCOUT special grants scan power, equal to its rarity value; any other
                // special or none gives 0.
                if (_special == null || _special.Class != SpecialClass.SCOUT)
                    return 0;
                return (int)_special.Rarity;
            }
        }

        public ShipClass Class
        {
            get { return _class; }
        }

        public bool PvPFlag
        {
            get { return _pvpFlag; }
            set
            {
                // Skips OnChanged when the value is unchanged, so listeners hear only real
                // changes.
                if (_pvpFlag == value)
                    return;
                _pvpFlag = value;
                OnChanged();
            }
        }

        public int XP
        {
            get { return _xp; }
            set
            {
                // Changing XP also moves Level and every stat derived from it; this single
                // notification covers them all.
                if (_xp == value)
                    return;
                _xp = value;
                OnChanged();
            }
        }

        public WeaponItem Weapon
        {
            get { return _weapon; }
        }

        public ArmorItem Armor
        {
            get { return _armor; }
        }

        public StorageItem Storage
        {
            get { return _storage; }
        }

        public HarvesterItem Harvester
        {
            get { return _harvester; }
        }

        public EngineItem Engine
        {
            get { return _engine; }
        }

        public ComputerItem Computer
        {
            get { return _computer; }
        }

        public SpecialItem Special
        {
            get { return _special; }
        }

        public sbyte Organics
        {
            get { return _organics; }
            set
            {
                // The same unchanged-value guard as the other setters; the cargo setters below
                // repeat it.
                if (_organics == value)
                    return;
                _organics = value;
                OnChanged();
            }
        }

        public sbyte Gas
        {
            get { return _gas; }
            set
            {
                if (_gas == value)
                    return;
                _gas = value;
                OnChanged();
            }
        }

        public sbyte Metals
        {
            get { return _metals; }
            set
            {
                if (_metals == value)
                    return;
                _metals = value;
                OnChanged();
            }
        }

        public sbyte Radioactives
        {
            get { return _radioactives; }
            set
            {
                if (_radioactives == value)
                    return;
                _radioactives = value;
                OnChanged();
            }
        }

        public sbyte DarkMatter
        {
            get { return _darkMatter; }
            set
            {
                if (_darkMatter == value)
                    return;
                _darkMatter = value;
                OnChanged();
            }
        }

        public List<EquipmentItem> Inventory
        {
            get { return _inventory; }
            set
            {
                // Raises OnChanged even when the same list is assigned again, unlike the guarded
                // setters above.
                _inventory = value;
                OnChanged();
            }
        }

        #endregion

        /// <summary>
        /// Fields keep default values, with empty slots and a null inventory, until Set decodes
        /// data or a setter assigns it.
        /// </summary>
        public Ship(IGameState state, int id)
            : base(state, id)
        {
        }

        #region Events

        public override void OnClick()
        {
            // A tap on an own, friendly or neutral ship repairs it when TapToRepair is on and ends
            // there; with the setting off it falls through to the checks below.
            switch (Relation)
            {
                case RelationType.NEUTRAL:
                case RelationType.SELF:
                case RelationType.FRIEND:
                    if (State.MySettings.EntityList.TapToRepair)
                    {
                        State.DoRepair(this);
                        return;
                    }
                    break;
            }

            // Tapping the ship already under attack: an enemy with TapToAttack opens its details
            // instead of re-attacking, and every other case drops the attack below.
            if (State.MyAttackTarget == this)
            {
                switch (Relation)
                {
                    case RelationType.ENEMY:
                        if (State.MySettings.EntityList.TapToAttack)
                        {
                            State.UI.Show(new ShowEntityDetailEventArgs(State, this));
                            return;
                        }
                        break;
                }

                // Passes null to DoAttack, and to DoFollow only when this ship is also the follow
                // target.
                State.DoAttack(null);
                if (State.MyFollowTarget == this)
                    State.DoFollow(null);
            }
            else if (State.MySettings.EntityList.TapToAttack && Relation == RelationType.ENEMY)
            {
                // Reached only for an enemy that is not yet the attack target; any other tap opens
                // details.
                State.DoAttack(this);
            }
            else
            {
                State.UI.Show(new ShowEntityDetailEventArgs(State, this));
            }
        }

        public override void OnLongPress()
        {
            // For friendly-side ships the long press is the opposite of the tap setting: with
            // TapToRepair on it opens details, and with it off it repairs.
            switch (Relation)
            {
                case RelationType.NEUTRAL:
                case RelationType.SELF:
                case RelationType.FRIEND:
                    if (State.MySettings.EntityList.TapToRepair)
                        State.UI.Show(new ShowEntityDetailEventArgs(State, this));
                    else
                        State.DoRepair(this);
                    break;
                default:
                    // Other relations attack unless already targeted, and follow unless already
                    // following this ship or currently following a friendly ship, so an existing
                    // follow of a friend is kept.
                    if (State.MyAttackTarget != this)
                        State.DoAttack(this);
                    if (State.MyFollowTarget != this)
                    {
                        if (State.MyFollowTarget == null || State.MyFollowTarget.Relation != RelationType.FRIEND)
                            State.DoFollow(this);
                    }
                    break;
            }
        }
        #endregion

        protected internal override void Set(IByteBuffer input)
        {
            // The read order is the wire format and must match the sender: base entity data, class
            // byte, the five cargo counts (dark matter first, organics last), PvP flag, XP int,
            // seven slot items from weapon to special, then the inventory. Fields are assigned
            // directly, so no OnChanged is raised here.
            base.Set(input);

            _class = (ShipClass)input.Get();
            _darkMatter = input.Get();
            _radioactives = input.Get();
            _metals = input.Get();
            _gas = input.Get();
            _organics = input.Get();
            _pvpFlag = input.GetBool();
            _xp = input.GetInt();
            // EquipmentItem.Execute decodes one item, and the as cast leaves the slot null if the
            // result is null or of another item type.
            _weapon = EquipmentItem.Execute(input) as WeaponItem;
            _armor = EquipmentItem.Execute(input) as ArmorItem;
            _storage = EquipmentItem.Execute(input) as StorageItem;
            _harvester = EquipmentItem.Execute(input) as HarvesterItem;
            _engine = EquipmentItem.Execute(input) as EngineItem;
            _computer = EquipmentItem.Execute(input) as ComputerItem;
            _special = EquipmentItem.Execute(input) as SpecialItem;
            // The count byte is masked to 0..255, so a raw -56 becomes 200.
            int itemCount = input.Get() & 0xFF;
            List<EquipmentItem> items = new List<EquipmentItem>(itemCount);
            for (int i = 0; i < itemCount; i++)
            {
                EquipmentItem item = EquipmentItem.Execute(input);
                // Null items are skipped, so the list can be shorter than the count; the loop
                // still runs itemCount times so every entry is read.
                if (item != null)
                    items.Add(item);
            }
            _inventory = items;
        }

        public int GetResourceCount(ResourceType resource)
        {
            // Unknown resource types yield 0.
            switch (resource)
            {
                case ResourceType.ORGANIC: return _organics;
                case ResourceType.GAS: return _gas;
                case ResourceType.METAL: return _metals;
                case ResourceType.RADIOACTIVE: return _radioactives;
                case ResourceType.DARKMATTER: return _darkMatter;
            }
            return 0;
        }

        public void SetResourceCount(ResourceType resource, sbyte count)
        {
            // Writes the field without the change check or OnChanged used by the cargo properties;
            // unknown types are ignored.
            switch (resource)
            {
                case ResourceType.ORGANIC: _organics = count; break;
                case ResourceType.GAS: _gas = count; break;
                case ResourceType.METAL: _metals = count; break;
                case ResourceType.RADIOACTIVE: _radioactives = count; break;
                case ResourceType.DARKMATTER: _darkMatter = count; break;
            }
        }

        public EquipmentItem GetEquippedItem(ItemType type)
        {
            // Maps an ItemType to its slot; types with no slot return null, the same as an empty
            // slot.
            switch (type)
            {
                case ItemType.WEAPON: return _weapon;
                case ItemType.ARMOR: return _armor;
                case ItemType.STORAGE: return _storage;
                case ItemType.HARVESTER: return _harvester;
                case ItemType.ENGINE: return _engine;
                case ItemType.COMPUTER: return _computer;
                case ItemType.SPECIAL: return _special;
            }
            return null;
        }

        public bool Has(SpecialClass special)
        {
            // False when no special is fitted.
            return _special != null && _special.Class == special;
        }

        public bool Has(EngineClass engine)
        {
            // False when no engine is fitted.
            return _engine != null && _engine.Class == engine;
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            // Produces the owner's name, then "'s", then the class name; with markup it is
            // prefixed by the relation's markup and closed with "[-]".
            if (markup)
                sb.Append(Relation.GetMarkup());
            sb.Append(Player == null ? "Unknown?" : Player.Name);
            sb.Append("'s ");
            sb.Append(_class.Name());
            if (markup)
                sb.Append("[-]");
        }
    }
}
