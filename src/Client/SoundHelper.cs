/*
 * Chooses the sound effect, rate and delay that go with a combat or activity event, based on the
 * entity that caused it. The public entry points switch on the entity's type. They then hand off
 * to private overloads keyed by NPC class, ship class, engine class or weapon class, which choose
 * the sample and a per-class base rate. Many branches draw from the shared RNG.R, both to choose
 * among samples and to add a small offset to the rate, so repeated calls for the same entity can
 * give different results. A null return means the event has no sound, and damaged sounds come back
 * null on most calls.
 */
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Holds no state of its own; every varying result comes from draws on RNG.R, so the order of
    /// calls changes which values each call receives.
    /// </summary>
    public static class SoundHelper
    {
        #region Combat / Activity Sounds

        /// <summary>
        /// A sound comes back for about one hit in five: Next(5) is zero with chance 1/5, and every
        /// other draw gives null. Mines always give null, and because || short-circuits, a mine
        /// returns before any random draw is taken.
        /// </summary>
        public static EventSoundEffect GetDamagedSound(Entity entity)
        {
            if (entity.Type == EntityType.MINES || RNG.R.Next(5) != 0)
                return null;

            // The delay falls in [0.3, 0.8); for example, a NextDouble() of 0.4 gives 0.3 + 0.2 =
            // 0.5.
            float delay = .3F + (float)(RNG.R.NextDouble() * .5);

            // NPCs get faction-specific samples, while every other entity type falls back to a
            // random small boom with the same delay.
            switch (entity.Type)
            {
                case EntityType.NPC:
                    // The cast relies on the NPC type tag; the private overload needs the Npc
                    // itself to read its Faction and Class.
                    return GetDamagedSound((Npc)entity, delay);

                default:
                    return GetSmallBoom(delay);
            }
        }

        /// <summary>
        /// Heteroclite and Wyrd NPCs choose among their own damaged samples at their class rate
        /// plus an offset; any other faction falls through the switch to a small boom.
        /// </summary>
        private static EventSoundEffect GetDamagedSound(Npc npc, float delay)
        {
            switch (npc.Faction)
            {
                case NpcFaction.HETEROCLITE:
                    {
                        // Subtracting a negative product adds it, so the offset is the sum of two
                        // draws each in [0, 0.04) and lands in [0, 0.08); a Drone with base 1.35
                        // therefore gets a rate from 1.35 up to just under 1.43.
                        float rate = GetSoundRate(npc.Class) + (float)((RNG.R.NextDouble() * .04) - (RNG.R.NextDouble() * -.04));

                        // Next(2) yields 0 or 1, and the default label catches 0, so both samples
                        // are equally likely.
                        switch (RNG.R.Next(2))
                        {
                            default: return new EventSoundEffect(SoundEffectType.damaged_heteroclite_1, rate, delay);
                            case 1: return new EventSoundEffect(SoundEffectType.damaged_heteroclite_2, rate, delay);
                        }
                    }

                case NpcFaction.WYRD:
                    {
                        float rate = GetSoundRate(npc.Class) + (float)((RNG.R.NextDouble() * .04) - (RNG.R.NextDouble() * -.04));

                        // Next(4) yields 0 to 3, with 0 caught by default, so each of the four
                        // Wyrd samples has chance 1/4.
                        switch (RNG.R.Next(4))
                        {
                            default: return new EventSoundEffect(SoundEffectType.damaged_wyrd_1, rate, delay);
                            case 1: return new EventSoundEffect(SoundEffectType.damaged_wyrd_2, rate, delay);
                            case 2: return new EventSoundEffect(SoundEffectType.damaged_wyrd_3, rate, delay);
                            case 3: return new EventSoundEffect(SoundEffectType.damaged_wyrd_4, rate, delay);
                        }
                    }
            }

            // Reached only by factions with no case above; the delay drawn by the caller is kept.
            return GetSmallBoom(delay);
        }

        /// <summary>
        /// Picks one of four light explosion samples with equal chance; it serves non-NPC damage
        /// and fighter and repair drone deaths.
        /// </summary>
        public static EventSoundEffect GetSmallBoom(float delay)
        {
            // Both draws add, so the rate lies in [1, 1.16) and never drops below 1.
            float rate = 1F + (float)((RNG.R.NextDouble() * .08) - (RNG.R.NextDouble() * -.08));

            switch (RNG.R.Next(4))
            {
                default: return new EventSoundEffect(SoundEffectType.boom_0, rate, delay);
                case 1: return new EventSoundEffect(SoundEffectType.boom_1, rate, delay);
                case 2: return new EventSoundEffect(SoundEffectType.boom_2, rate, delay);
                case 3: return new EventSoundEffect(SoundEffectType.boom_7, rate, delay);
            }
        }

        /// <summary>
        /// Uses the same rate rule as GetSmallBoom, but draws from four heavier boom samples; it
        /// serves the deaths of ships, platforms, intradictors and garrisons and of NPCs whose
        /// faction has no death sample.
        /// </summary>
        public static EventSoundEffect GetBigBoom(float delay)
        {
            float rate = 1F + (float)((RNG.R.NextDouble() * .08) - (RNG.R.NextDouble() * -.08));

            switch (RNG.R.Next(4))
            {
                default: return new EventSoundEffect(SoundEffectType.boom_3, rate, delay);
                case 1: return new EventSoundEffect(SoundEffectType.boom_4, rate, delay);
                case 2: return new EventSoundEffect(SoundEffectType.boom_5, rate, delay);
                case 3: return new EventSoundEffect(SoundEffectType.boom_6, rate, delay);
            }
        }

        /// <summary>
        /// Only NPCs and ships have a harvest sound, at their class base rate with no random
        /// offset, so a Shuttle gives 1.25 and a Titan 0.97; every other type gives null.
        /// </summary>
        public static EventSoundEffect GetHarvestSound(Entity entity)
        {
            switch (entity.Type)
            {
                case EntityType.NPC:
                    return new EventSoundEffect(SoundEffectType.harvest, GetSoundRate(((Npc)entity).Class));

                case EntityType.SHIP:
                    return new EventSoundEffect(SoundEffectType.harvest, GetSoundRate(((Ship)entity).Class));

                default:
                    return null;
            }
        }

        /// <summary>
        /// Follows the same rule as GetHarvestSound with the repair sample: class rate for NPCs and
        /// ships, null for everything else.
        /// </summary>
        public static EventSoundEffect GetRepairSound(Entity entity)
        {
            switch (entity.Type)
            {
                case EntityType.NPC:
                    return new EventSoundEffect(SoundEffectType.repair, GetSoundRate(((Npc)entity).Class));

                case EntityType.SHIP:
                    return new EventSoundEffect(SoundEffectType.repair, GetSoundRate(((Ship)entity).Class));

                default:
                    return null;
            }
        }

        /// <summary>
        /// Ships are voiced by their equipped weapon and NPCs by their class; the other listed
        /// types get one fixed sample built without a rate; unlisted types give null.
        /// </summary>
        public static EventSoundEffect GetAttackSound(Entity entity)
        {
            switch (entity.Type)
            {
                case EntityType.SHIP:
                    // A ship with no weapon still produces a sound, because GetAttack(WeaponItem)
                    // maps null to WeaponClass.NULL.
                    return GetAttack(((Ship)entity).Weapon);

                case EntityType.FIGHTER:
                    {
                        // One draw in [0, 0.1) is subtracted, giving a rate in (1.2, 1.3]; a draw
                        // of 0.5 gives 1.25.
                        float rate = 1.3F - (float)(RNG.R.NextDouble() * .1);
                        return new EventSoundEffect(SoundEffectType.weapon_laser_5, rate);
                    }

                case EntityType.PLANET:
                    return new EventSoundEffect(SoundEffectType.attack_planet);

                case EntityType.NPC:
                    return GetAttack(((Npc)entity).Class);

                case EntityType.DEFENSE_PLATFORM:
                    return new EventSoundEffect(SoundEffectType.attack_defense_platform);

                // Mines reuse boom_7, one of the samples GetSmallBoom can pick, but with no rate
                // or delay given.
                case EntityType.MINES:
                    return new EventSoundEffect(SoundEffectType.boom_7);

                case EntityType.INTRADICTOR:
                    return new EventSoundEffect(SoundEffectType.attack_intradictor);

                case EntityType.REPAIR_DRONE:
                    // Repair drones reuse the repair sample that GetRepairSound builds, without a
                    // class rate.
                    return new EventSoundEffect(SoundEffectType.repair);

                case EntityType.GARRISON:
                    return new EventSoundEffect(SoundEffectType.attack_garrison);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Death sounds are a small boom for fighters and repair drones, a big boom for ships and
        /// structures, and class-based for NPCs. Planets get boom_5 at rate 0.5, and unlisted types
        /// give null. Every boom here is requested with a zero delay.
        /// </summary>
        public static EventSoundEffect GetDeathSound(Entity entity)
        {
            switch (entity.Type)
            {
                case EntityType.FIGHTER:
                case EntityType.REPAIR_DRONE:
                    return GetSmallBoom(0);

                case EntityType.PLANET:
                    // A fixed rate of 0.5 with no random offset, lower than any rate the other
                    // branches produce.
                    return new EventSoundEffect(SoundEffectType.boom_5, .5F);

                case EntityType.NPC:
                    // Dispatches on the NPC class; GetDeath reaches the faction through the class.
                    return GetDeath(((Npc)entity).Class);

                case EntityType.SHIP:
                case EntityType.DEFENSE_PLATFORM:
                case EntityType.INTRADICTOR:
                case EntityType.GARRISON:
                    return GetBigBoom(0);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Only NPCs and ships make a movement sound; every other type gives null.
        /// </summary>
        public static EventSoundEffect GetMoveSound(Entity entity)
        {
            switch (entity.Type)
            {
                case EntityType.NPC:
                    return GetMove((Npc)entity);

                case EntityType.SHIP:
                    return GetMove((Ship)entity);

                default:
                    return null;
            }
        }

        /// <summary>
        /// The rate is computed before the faction check, so its two RNG draws are taken even when
        /// the big-boom fallback at the end ignores it and draws its own.
        /// </summary>
        private static EventSoundEffect GetDeath(NpcClass npc)
        {
            float rate = GetSoundRate(npc) + (float)((RNG.R.NextDouble() * .04) - (RNG.R.NextDouble() * -.04));

            // Here the faction is derived from the class, whereas GetDamagedSound reads it from
            // the Npc instance.
            switch (npc.Faction())
            {
                case NpcFaction.HETEROCLITE:
                    // Heteroclite has a single death sample, so no variant draw is taken here.
                    return new EventSoundEffect(SoundEffectType.death_heteroclite_1, rate);

                case NpcFaction.WYRD:
                    switch (RNG.R.Next(2))
                    {
                        default: return new EventSoundEffect(SoundEffectType.death_wyrd_1, rate);
                        case 1: return new EventSoundEffect(SoundEffectType.death_wyrd_2, rate);
                    }
            }

            // Any faction other than the two above ends here with a big boom and no delay.
            return GetBigBoom(0);
        }

        /// <summary>
        /// One offset in [0, 0.08) is drawn up front and shared by whichever branch runs. Hive,
        /// Stronghold and SeedWorld return fixed samples that ignore both rate and offset. Classes
        /// not listed return null, so GetAttackSound yields no sound for them.
        /// </summary>
        private static EventSoundEffect GetAttack(NpcClass npc)
        {
            float rateJitter = (float)((RNG.R.NextDouble() * .04) - (RNG.R.NextDouble() * -.04));

            switch (npc)
            {
                case NpcClass.Drone:
                case NpcClass.Warrior:
                case NpcClass.Defender:
                case NpcClass.Predator:
                case NpcClass.Queen:
                case NpcClass.King:
                    // The six heteroclite classes share three samples chosen with equal chance,
                    // and the class rate separates them, for example Drone at 1.35 against King at
                    // 0.85.
                    switch (RNG.R.Next(3))
                    {
                        default: return new EventSoundEffect(SoundEffectType.attack_heteroclite_1, GetSoundRate(npc) + rateJitter);
                        case 1: return new EventSoundEffect(SoundEffectType.attack_heteroclite_2, GetSoundRate(npc) + rateJitter);
                        case 2: return new EventSoundEffect(SoundEffectType.attack_heteroclite_3, GetSoundRate(npc) + rateJitter);
                    }

                case NpcClass.Hive:
                    return new EventSoundEffect(SoundEffectType.attack_hive);

                // Each pirate class maps to its own weapon sample, from machine_1 for Raider up to
                // machine_5 for Enforcer, alternating with laser samples.
                case NpcClass.Raider:
                    return new EventSoundEffect(SoundEffectType.weapon_machine_1, GetSoundRate(npc) + rateJitter);

                case NpcClass.Bandit:
                    return new EventSoundEffect(SoundEffectType.weapon_laser_4, GetSoundRate(npc) + rateJitter);

                case NpcClass.Outlaw:
                    return new EventSoundEffect(SoundEffectType.weapon_machine_2, GetSoundRate(npc) + rateJitter);

                case NpcClass.Hijacker:
                    return new EventSoundEffect(SoundEffectType.weapon_laser_2, GetSoundRate(npc) + rateJitter);

                case NpcClass.Brigand:
                    return new EventSoundEffect(SoundEffectType.weapon_machine_3, GetSoundRate(npc) + rateJitter);

                case NpcClass.Prowler:
                    return new EventSoundEffect(SoundEffectType.weapon_laser_3, GetSoundRate(npc) + rateJitter);

                case NpcClass.Marauder:
                    return new EventSoundEffect(SoundEffectType.weapon_machine_4, GetSoundRate(npc) + rateJitter);

                case NpcClass.Corsair:
                    return new EventSoundEffect(SoundEffectType.weapon_laser_7, GetSoundRate(npc) + rateJitter);

                case NpcClass.Enforcer:
                    return new EventSoundEffect(SoundEffectType.weapon_machine_5, GetSoundRate(npc) + rateJitter);

                case NpcClass.Stronghold:
                    return new EventSoundEffect(SoundEffectType.attack_stronghold);

                // Colonizer and Assassin share attack_wyrd_2, and Wayfarer and Reaper share
                // attack_wyrd_3, so only their class rates tell them apart.
                case NpcClass.Colonizer:
                    return new EventSoundEffect(SoundEffectType.attack_wyrd_2, GetSoundRate(npc) + rateJitter);

                case NpcClass.Wayfarer:
                    return new EventSoundEffect(SoundEffectType.attack_wyrd_3, GetSoundRate(npc) + rateJitter);

                case NpcClass.Invader:
                    return new EventSoundEffect(SoundEffectType.attack_wyrd_1, GetSoundRate(npc) + rateJitter);

                case NpcClass.Assassin:
                    return new EventSoundEffect(SoundEffectType.attack_wyrd_2, GetSoundRate(npc) + rateJitter);

                case NpcClass.Reaper:
                    return new EventSoundEffect(SoundEffectType.attack_wyrd_3, GetSoundRate(npc) + rateJitter);

                case NpcClass.SeedWorld:
                    return new EventSoundEffect(SoundEffectType.attack_seed_world);

                default:
                    return null;
            }
        }

        /// <summary>
        /// NPC movement never lacks a sample, because GetMove(NpcClass) defaults to
        /// engine_pirate_1; the rate is the class base rate with no random offset.
        /// </summary>
        private static EventSoundEffect GetMove(Npc npc)
        {
            return new EventSoundEffect(GetMove(npc.Class), GetSoundRate(npc.Class));
        }

        /// <summary>
        /// The engine decides the sample first. When it yields NULL, because there is no engine or
        /// its class has no case, the hull class decides instead. The rate always comes from the
        /// hull, so a Titan with a STEALTH engine plays engine_stealth at 0.97.
        /// </summary>
        private static EventSoundEffect GetMove(Ship ship)
        {
            SoundEffectType sfx = GetMove(ship.Engine);

            // NULL is only a marker between these two helpers and is never passed to
            // EventSoundEffect from here.
            return new EventSoundEffect(sfx == SoundEffectType.NULL ? GetMoveSound(ship.Class) : sfx, GetSoundRate(ship.Class));
        }

        /// <summary>
        /// Returns SoundEffectType.NULL to mean that the engine has no sound of its own;
        /// GetMove(Ship) checks for that value and falls back to the hull class.
        /// </summary>
        private static SoundEffectType GetMove(EngineItem engine)
        {
            // A null engine skips the switch entirely and reaches the NULL return at the end.
            if (engine != null)
                switch (engine.Class)
                {
                    case EngineClass.FISSION:
                    case EngineClass.FUSION:
                        return SoundEffectType.engine_pirate_3;

                    case EngineClass.IMPULSE:
                        return SoundEffectType.engine_wyrd_2;

                    case EngineClass.GRAVITY:
                        return SoundEffectType.engine_wyrd_1;

                    case EngineClass.SKIP:
                    case EngineClass.NEUTRON:
                        return SoundEffectType.engine_skip;

                    case EngineClass.STEALTH:
                        return SoundEffectType.engine_stealth;
                }


            return SoundEffectType.NULL;
        }

        /// <summary>
        /// Heteroclite classes use engine_heteroclite_1 up to Predator and engine_heteroclite_2
        /// from Queen up; pirate classes spread over pirate and skip engines; Wyrd classes use Wyrd
        /// engines, except Assassin, which uses stealth.
        /// </summary>
        private static SoundEffectType GetMove(NpcClass npc)
        {
            switch (npc)
            {
                case NpcClass.Drone: return SoundEffectType.engine_heteroclite_1;
                case NpcClass.Warrior: return SoundEffectType.engine_heteroclite_1;
                case NpcClass.Defender: return SoundEffectType.engine_heteroclite_1;
                case NpcClass.Predator: return SoundEffectType.engine_heteroclite_1;
                case NpcClass.Queen: return SoundEffectType.engine_heteroclite_2;
                case NpcClass.King: return SoundEffectType.engine_heteroclite_2;
                case NpcClass.Hive: return SoundEffectType.engine_heteroclite_2;
                case NpcClass.Raider: return SoundEffectType.engine_pirate_3;
                case NpcClass.Bandit: return SoundEffectType.engine_pirate_3;
                case NpcClass.Outlaw: return SoundEffectType.engine_pirate_1;
                case NpcClass.Hijacker: return SoundEffectType.engine_skip;
                case NpcClass.Brigand: return SoundEffectType.engine_pirate_3;
                case NpcClass.Prowler: return SoundEffectType.engine_skip;
                case NpcClass.Marauder: return SoundEffectType.engine_pirate_3;
                case NpcClass.Corsair: return SoundEffectType.engine_pirate_1;
                case NpcClass.Enforcer: return SoundEffectType.engine_skip;
                case NpcClass.Stronghold: return SoundEffectType.engine_pirate_1;
                case NpcClass.Colonizer: return SoundEffectType.engine_wyrd_1;
                case NpcClass.Wayfarer: return SoundEffectType.engine_wyrd_2;
                case NpcClass.Invader: return SoundEffectType.engine_wyrd_1;
                case NpcClass.Assassin: return SoundEffectType.engine_stealth;
                case NpcClass.Reaper: return SoundEffectType.engine_wyrd_2;
                case NpcClass.SeedWorld: return SoundEffectType.engine_wyrd_2;

                // Unlisted classes fall back to engine_pirate_1, so this method never returns
                // NULL.
                default:
                    return SoundEffectType.engine_pirate_1;
            }
        }

        /// <summary>
        /// The rate falls by 0.04 per class step, from Shuttle at 1.25 to WyrdTerminus at 0.69, so
        /// larger hulls get lower values. Several classes share a step, such as Flagship, Carrier
        /// and WyrdInvader at 0.93. Unlisted classes get 1.
        /// </summary>
        private static float GetSoundRate(ShipClass ship)
        {
            switch (ship)
            {
                case ShipClass.Shuttle: return 1.25F;
                case ShipClass.Corvette: return 1.21F;
                case ShipClass.Frigate: return 1.17F;
                case ShipClass.Destroyer: return 1.13F;
                case ShipClass.Cruiser: return 1.09F;
                case ShipClass.Battleship: return 1.05F;
                case ShipClass.Dreadnought: return 1.01F;
                case ShipClass.Titan: return .97F;
                // The case labels stack, so every class in a group returns the same value.
                case ShipClass.Flagship:
                case ShipClass.Carrier:
                case ShipClass.WyrdInvader: return .93F;
                case ShipClass.Flayer:
                case ShipClass.WyrdAssassin: return .89F;
                case ShipClass.Executioner:
                case ShipClass.WyrdReaper: return .85F;
                case ShipClass.Devastator: return .81F;
                case ShipClass.Despoiler: return .77F;
                case ShipClass.Annihilator: return .73F;
                case ShipClass.WyrdTerminus: return .69F;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Used only when the engine gave no sample. Unlisted hulls, including Shuttle, Frigate,
        /// Cruiser and Dreadnought, get engine_pirate_1.
        /// </summary>
        private static SoundEffectType GetMoveSound(ShipClass ship)
        {
            switch (ship)
            {
                case ShipClass.Corvette:
                case ShipClass.Destroyer:
                case ShipClass.Battleship:
                    return SoundEffectType.engine_pirate_3;

                case ShipClass.Titan:
                case ShipClass.Flayer:
                case ShipClass.Devastator:
                case ShipClass.Annihilator:
                    return SoundEffectType.engine_pirate_2;

                case ShipClass.WyrdInvader:
                case ShipClass.WyrdReaper:
                    return SoundEffectType.engine_wyrd_1;

                case ShipClass.WyrdTerminus:
                    return SoundEffectType.engine_wyrd_2;

                case ShipClass.WyrdAssassin:
                    return SoundEffectType.engine_stealth;

                default:
                    return SoundEffectType.engine_pirate_1;
            }
        }

        /// <summary>
        /// Holds three descending ladders, one per NPC group, each ending at 0.75 for its largest
        /// class. All NPC rates derive from this table, and harvest, repair and move use it without
        /// an offset.
        /// </summary>
        private static float GetSoundRate(NpcClass npc)
        {
            switch (npc)
            {
                // Heteroclite classes step down by 0.1, from Drone at 1.35 to Hive at 0.75.
                case NpcClass.Drone: return 1.35F;
                case NpcClass.Warrior: return 1.25F;
                case NpcClass.Defender: return 1.15F;
                case NpcClass.Predator: return 1.05F;
                case NpcClass.Queen: return .95F;
                case NpcClass.King: return .85F;
                case NpcClass.Hive: return .75F;

                // Pirate classes step down by 0.05, from Raider at 1.2 to Stronghold at 0.75.
                case NpcClass.Raider: return 1.2F;
                case NpcClass.Bandit: return 1.15F;
                case NpcClass.Outlaw: return 1.10F;
                case NpcClass.Hijacker: return 1.05F;
                case NpcClass.Brigand: return 1;
                case NpcClass.Prowler: return .95F;
                case NpcClass.Marauder: return .9F;
                case NpcClass.Corsair: return .85F;
                case NpcClass.Enforcer: return .8F;
                case NpcClass.Stronghold: return .75F;

                // Wyrd classes step down by 0.1, from Colonizer at 1.25 to SeedWorld at 0.75.
                case NpcClass.Colonizer: return 1.25F;
                case NpcClass.Wayfarer: return 1.15F;
                case NpcClass.Invader: return 1.05F;
                case NpcClass.Assassin: return .95F;
                case NpcClass.Reaper: return .85F;
                case NpcClass.SeedWorld: return .75F;

                // Classes without a case use a neutral rate of 1.
                default:
                    return 1;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// An unarmed ship's null weapon becomes WeaponClass.NULL, so the next overload handles it
        /// without dereferencing the item.
        /// </summary>
        private static EventSoundEffect GetAttack(WeaponItem weapon)
        {
            return GetAttack(weapon == null ? WeaponClass.NULL : weapon.Class);
        }

        private static EventSoundEffect GetAttack(WeaponClass weapon)
        {
            // The value is AttackSpeedMS() divided by 1000, so it is in seconds.
            // A missing weapon (NULL) is treated as 5 seconds rather than calling AttackSpeedMS()
            // on NULL.
            float attackSpeedSeconds = weapon == WeaponClass.NULL ? 5 : weapon.AttackSpeedMS() / 1000F;
            // Three seconds gives the base 1.25; each second longer lowers the rate by 0.03 and
            // each second shorter raises it. For example, 5 s gives 1.25 - 0.06 = 1.19, and 1.5 s
            // gives 1.25 + 0.045 = 1.295.
            float rate = 1.25F - ((attackSpeedSeconds - 3) * .03F);

            // This is the same two-draw offset used elsewhere, adding a value in [0, 0.08).
            rate += (float)((RNG.R.NextDouble() * .04) - (RNG.R.NextDouble() * -.04));

            // WeaponClass.NULL has no case in GetSoundType, so an unarmed ship plays
            // weapon_machine_1 at about 1.19.
            return new EventSoundEffect(GetSoundType(weapon), rate);
        }

        /// <summary>
        /// Maps each weapon class to one of seven laser or five machine samples; many classes share
        /// a sample, so the rate from their attack speed is what separates them.
        /// </summary>
        private static SoundEffectType GetSoundType(WeaponClass weapon)
        {
            switch (weapon)
            {
                case WeaponClass.HORROR:
                case WeaponClass.BANSHEE:
                case WeaponClass.WYVERN:
                case WeaponClass.DRAGON:
                case WeaponClass.CORRUPTOR:
                case WeaponClass.INCINERATOR:
                    return SoundEffectType.weapon_laser_1;

                case WeaponClass.ACCELERATOR:
                case WeaponClass.PLASMA_LANCE:
                case WeaponClass.KRAKEN:
                case WeaponClass.DESOLATOR:
                case WeaponClass.SOULTAKER:
                    return SoundEffectType.weapon_laser_2;

                case WeaponClass.RAIL_GUN:
                case WeaponClass.DARKNESS:
                case WeaponClass.RADIANCE:
                case WeaponClass.BRUTALIZER:
                case WeaponClass.VAPORIZER:
                case WeaponClass.MINDSLAYER:
                    return SoundEffectType.weapon_laser_3;

                case WeaponClass.FUSION_BEAM:
                case WeaponClass.PHASER:
                case WeaponClass.MESON_BLASTER:
                case WeaponClass.SILENCE:
                case WeaponClass.OPHIDIAN:
                    return SoundEffectType.weapon_laser_4;

                case WeaponClass.HELLCANNON:
                case WeaponClass.OMEGA_RIFLE:
                case WeaponClass.DISRUPTOR:
                case WeaponClass.PENATRATOR:
                case WeaponClass.FIRECAT:
                case WeaponClass.BEHEMOTH:
                case WeaponClass.GARGOYLE:
                case WeaponClass.STARSHATTER:
                case WeaponClass.VOIDBLASTER:
                    return SoundEffectType.weapon_laser_5;

                case WeaponClass.LEVIATHAN:
                case WeaponClass.PULVERIZER:
                case WeaponClass.PROTON_LAUNCHER:
                case WeaponClass.DESTRUCTION:
                case WeaponClass.EXODUS:
                case WeaponClass.PROPHECY:
                case WeaponClass.PAIN:
                case WeaponClass.ATOMIZER:
                case WeaponClass.RIFTBREAKER:
                case WeaponClass.NULLCANNON:
                    return SoundEffectType.weapon_laser_6;

                case WeaponClass.MASS_DRIVER:
                case WeaponClass.RIPPER:
                case WeaponClass.GRAVITY_SMASHER:
                case WeaponClass.ION_CANNON:
                case WeaponClass.SUCCUBUS:
                case WeaponClass.HARPY:
                case WeaponClass.HYDRA:
                case WeaponClass.ERADICATOR:
                    return SoundEffectType.weapon_laser_7;

                case WeaponClass.SCREAMER:
                case WeaponClass.BURST_CANNON:
                case WeaponClass.SERPENT:
                    return SoundEffectType.weapon_machine_1;

                case WeaponClass.AUTO_CANNON:
                case WeaponClass.BASILISK:
                case WeaponClass.MUTILATOR:
                    return SoundEffectType.weapon_machine_2;

                case WeaponClass.CATACLYSM:
                case WeaponClass.VIPER:
                case WeaponClass.EXTERMINATOR:
                    return SoundEffectType.weapon_machine_3;

                case WeaponClass.GAUSS_CANNON:
                case WeaponClass.RAPTURE:
                case WeaponClass.TORMENT:
                case WeaponClass.FRENZY:
                case WeaponClass.DEMOLISHER:
                    return SoundEffectType.weapon_machine_4;

                case WeaponClass.GLORY:
                case WeaponClass.OBLIVION:
                case WeaponClass.RUIN:
                case WeaponClass.SMOLDER:
                case WeaponClass.AGONY:
                case WeaponClass.ANIMUS:
                case WeaponClass.RAVAGER:
                    return SoundEffectType.weapon_machine_5;

                // The default matches the SCREAMER group's sample and catches WeaponClass.NULL
                // along with any class not listed.
                default:
                    return SoundEffectType.weapon_machine_1;
            }
        }

        #endregion
    }
}
