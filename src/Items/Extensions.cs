/*
 * Maps the item enums to text for display: a title-case name for each value, an opening markup tag
 * for each rarity, and a lowercase icon tag for each equipment class. Every method is a switch
 * with a default arm, so none throws on a value outside its enum. The Name and IconTag overloads
 * are told apart only by the enum they extend. Armor icons also take a base EP to pick a tier.
 * Weapon icons are derived from AttackSpeedMS instead of being listed per class, so those two
 * methods must change together. The name fallback is "Unknown" and the icon fallback is lowercase
 * "unknown".
 */
namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Display names, markup, icon tags and attack speeds of the item enums. Values outside the
    /// declared members (a bad byte off the wire) get "Unknown" names and the "unknown" icon tag.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Gives the title-case name of each of the seven rarities; multiword members such as
        /// ULTRA_RARE get a space in place of the underscore.
        /// </summary>
        public static string Name(this ItemRarity rarity)
        {
            switch (rarity)
            {
                case ItemRarity.COMMON: return "Common";
                case ItemRarity.UNCOMMON: return "Uncommon";
                case ItemRarity.RARE: return "Rare";
                case ItemRarity.ULTRA_RARE: return "Ultra Rare";
                case ItemRarity.LEGENDARY: return "Legendary";
                case ItemRarity.PRECURSOR: return "Precursor";
                case ItemRarity.ULTIMATE: return "Ultimate";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Colour tag that opens a rarity-coloured span; the caller closes it with "[-]". Common
        /// and anything unknown are white.
        /// </summary>
        public static string GetMarkup(this ItemRarity rarity)
        {
            // COMMON has no case of its own and reaches the default, so it shares "[w]" with
            // out-of-range values. Giving COMMON a different tag needs an explicit case here.
            switch (rarity)
            {
                case ItemRarity.UNCOMMON: return "[g]";
                case ItemRarity.RARE: return "[b]";
                case ItemRarity.ULTRA_RARE: return "[p]";
                case ItemRarity.LEGENDARY: return "[o]";
                case ItemRarity.PRECURSOR: return "[y]";
                case ItemRarity.ULTIMATE: return "[r]";
                default: return "[w]";
            }
        }

        /// <summary>
        /// Gives the name of an item's slot type; seven types are named and anything else reads
        /// "Unknown".
        /// </summary>
        public static string Name(this ItemType type)
        {
            switch (type)
            {
                case ItemType.WEAPON: return "Weapon";
                case ItemType.ARMOR: return "Armor";
                case ItemType.STORAGE: return "Storage";
                case ItemType.HARVESTER: return "Harvester";
                case ItemType.ENGINE: return "Engine";
                case ItemType.COMPUTER: return "Computer";
                case ItemType.SPECIAL: return "Special";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Gives the names of the thirteen armor classes: three hulls, three shields, three armors
        /// and four gambits, the same families that IconTag groups them into.
        /// </summary>
        public static string Name(this ArmorClass c)
        {
            switch (c)
            {
                case ArmorClass.TITANIUM_HULL: return "Titanium Hull";
                case ArmorClass.COMPOSITE_HULL: return "Composite Hull";
                case ArmorClass.CARBIDE_HULL: return "Carbide Hull";
                case ArmorClass.EXOPRENE_SHIELD: return "Exoprene Shield";
                case ArmorClass.CYTOPLAST_SHIELD: return "Cytoplast Shield";
                case ArmorClass.HOLOCRINE_SHIELD: return "Holocrine Shield";
                case ArmorClass.DIAMOND_ARMOR: return "Diamond Armor";
                case ArmorClass.THORIUM_ARMOR: return "Thorium Armor";
                case ArmorClass.OSMIUM_ARMOR: return "Osmium Armor";
                case ArmorClass.CITADEL_GAMBIT: return "Citadel Gambit";
                case ArmorClass.AJAX_GAMBIT: return "Ajax Gambit";
                case ArmorClass.AEGIS_GAMBIT: return "Aegis Gambit";
                case ArmorClass.KISMET_GAMBIT: return "Kismet Gambit";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// The family (hull, shield, armor or gambit) followed by an EP tier: 1 up to EP 10, 2 up
        /// to EP 20, 3 above. Example: a Titanium Hull at EP 12 gives "hull_2".
        /// </summary>
        public static string IconTag(this ArmorClass c, sbyte baseEp)
        {
            // Every case that breaks out of the switch sets family. The default returns early, so
            // an unlisted class yields "unknown" without reading baseEp.
            string family;
            switch (c)
            {
                // The three hull classes share one family, so their icons differ only by EP tier.
                // A Titanium Hull and a Carbide Hull at the same EP get the same tag.
                case ArmorClass.TITANIUM_HULL:
                case ArmorClass.COMPOSITE_HULL:
                case ArmorClass.CARBIDE_HULL:
                    family = "hull";
                    break;
                case ArmorClass.EXOPRENE_SHIELD:
                case ArmorClass.CYTOPLAST_SHIELD:
                case ArmorClass.HOLOCRINE_SHIELD:
                    family = "shield";
                    break;
                case ArmorClass.DIAMOND_ARMOR:
                case ArmorClass.THORIUM_ARMOR:
                case ArmorClass.OSMIUM_ARMOR:
                    family = "armor";
                    break;
                // The gambits form the only family with four members. All four map to "gambit".
                case ArmorClass.CITADEL_GAMBIT:
                case ArmorClass.AJAX_GAMBIT:
                case ArmorClass.AEGIS_GAMBIT:
                case ArmorClass.KISMET_GAMBIT:
                    family = "gambit";
                    break;
                default:
                    return "unknown";
            }
            // The low tier includes its boundary: EP 10 gives 1, EP 11 and EP 20 give 2, and EP 21
            // gives 3. A negative EP lands in tier 1 and the sbyte maximum of 127 in tier 3, so
            // the tier is always 1 to 3.
            var tier = baseEp <= 10 ? 1 : baseEp <= 20 ? 2 : 3;
            // String concatenation turns the int tier into text. A Kismet Gambit at EP 25 yields
            // "gambit_3" and an Exoprene Shield at EP 5 yields "shield_1".
            return family + "_" + tier;
        }

        /// <summary>
        /// Gives the names of the seven engine classes, each the member name in title case followed
        /// by "Drive".
        /// </summary>
        public static string Name(this EngineClass c)
        {
            switch (c)
            {
                case EngineClass.GRAVITY: return "Gravity Drive";
                case EngineClass.SKIP: return "Skip Drive";
                case EngineClass.FISSION: return "Fission Drive";
                case EngineClass.IMPULSE: return "Impulse Drive";
                case EngineClass.FUSION: return "Fusion Drive";
                case EngineClass.NEUTRON: return "Neutron Drive";
                case EngineClass.STEALTH: return "Stealth Drive";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Maps each engine class to its own tag, "engine_" plus the member name in lower case.
        /// Unlike the armor tag, this one takes no EP and has no tier.
        /// </summary>
        public static string IconTag(this EngineClass c)
        {
            switch (c)
            {
                case EngineClass.GRAVITY: return "engine_gravity";
                case EngineClass.SKIP: return "engine_skip";
                case EngineClass.FISSION: return "engine_fission";
                case EngineClass.IMPULSE: return "engine_impulse";
                case EngineClass.FUSION: return "engine_fusion";
                case EngineClass.NEUTRON: return "engine_neutron";
                case EngineClass.STEALTH: return "engine_stealth";
                default: return "unknown";
            }
        }

        /// <summary>
        /// Gives the names of the 48 harvester classes: four families (LCD, HX, WP, DCD), each with
        /// tiers V1 to V12. Each name is the member name with its underscore turned into a space.
        /// </summary>
        public static string Name(this HarvesterClass c)
        {
            switch (c)
            {
                case HarvesterClass.LCD_V1: return "LCD V1";
                case HarvesterClass.LCD_V2: return "LCD V2";
                case HarvesterClass.LCD_V3: return "LCD V3";
                case HarvesterClass.LCD_V4: return "LCD V4";
                case HarvesterClass.LCD_V5: return "LCD V5";
                case HarvesterClass.LCD_V6: return "LCD V6";
                case HarvesterClass.LCD_V7: return "LCD V7";
                case HarvesterClass.LCD_V8: return "LCD V8";
                case HarvesterClass.LCD_V9: return "LCD V9";
                case HarvesterClass.LCD_V10: return "LCD V10";
                case HarvesterClass.LCD_V11: return "LCD V11";
                case HarvesterClass.LCD_V12: return "LCD V12";
                case HarvesterClass.HX_V1: return "HX V1";
                case HarvesterClass.HX_V2: return "HX V2";
                case HarvesterClass.HX_V3: return "HX V3";
                case HarvesterClass.HX_V4: return "HX V4";
                case HarvesterClass.HX_V5: return "HX V5";
                case HarvesterClass.HX_V6: return "HX V6";
                case HarvesterClass.HX_V7: return "HX V7";
                case HarvesterClass.HX_V8: return "HX V8";
                case HarvesterClass.HX_V9: return "HX V9";
                case HarvesterClass.HX_V10: return "HX V10";
                case HarvesterClass.HX_V11: return "HX V11";
                case HarvesterClass.HX_V12: return "HX V12";
                case HarvesterClass.WP_V1: return "WP V1";
                case HarvesterClass.WP_V2: return "WP V2";
                case HarvesterClass.WP_V3: return "WP V3";
                case HarvesterClass.WP_V4: return "WP V4";
                case HarvesterClass.WP_V5: return "WP V5";
                case HarvesterClass.WP_V6: return "WP V6";
                case HarvesterClass.WP_V7: return "WP V7";
                case HarvesterClass.WP_V8: return "WP V8";
                case HarvesterClass.WP_V9: return "WP V9";
                case HarvesterClass.WP_V10: return "WP V10";
                case HarvesterClass.WP_V11: return "WP V11";
                case HarvesterClass.WP_V12: return "WP V12";
                case HarvesterClass.DCD_V1: return "DCD V1";
                case HarvesterClass.DCD_V2: return "DCD V2";
                case HarvesterClass.DCD_V3: return "DCD V3";
                case HarvesterClass.DCD_V4: return "DCD V4";
                case HarvesterClass.DCD_V5: return "DCD V5";
                case HarvesterClass.DCD_V6: return "DCD V6";
                case HarvesterClass.DCD_V7: return "DCD V7";
                case HarvesterClass.DCD_V8: return "DCD V8";
                case HarvesterClass.DCD_V9: return "DCD V9";
                case HarvesterClass.DCD_V10: return "DCD V10";
                case HarvesterClass.DCD_V11: return "DCD V11";
                case HarvesterClass.DCD_V12: return "DCD V12";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// One icon per family; the tiers of a family share it.
        /// </summary>
        public static string IconTag(this HarvesterClass c)
        {
            // The families are grouped by explicit case lists, not by parsing the member name. A
            // new tier must be added both to Name and to the right block here, or its icon falls
            // back to "unknown".
            switch (c)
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
                    return "harvester_lcd";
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
                    return "harvester_hx";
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
                    return "harvester_wp";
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
                    return "harvester_dcd";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Gives the names of the 17 special classes. Every SpecialClass member has a case, so the
        /// default only matches values cast from outside the enum, such as a negative or too-large
        /// sbyte.
        /// </summary>
        public static string Name(this SpecialClass c)
        {
            switch (c)
            {
                case SpecialClass.ADVANCED_CONSTRUCT: return "Advanced Construct";
                case SpecialClass.ADVANCED_ELECTRONICS: return "Advanced Electronics";
                case SpecialClass.ADVANCED_MUNITIONS: return "Advanced Munitions";
                case SpecialClass.ADVANCED_PROPULSION: return "Advanced Propulsion";
                case SpecialClass.ADVANCED_SHIELDS: return "Advanced Shields";
                case SpecialClass.ALIEN_HUNTER: return "Alien Hunter";
                case SpecialClass.BATTLE_RAM: return "Battle Ram";
                case SpecialClass.BOUNTY_HUNTER: return "Bounty Hunter";
                case SpecialClass.DEFLECTOR: return "Deflector";
                case SpecialClass.GRAPPLING_HOOK: return "Grappling Hook";
                case SpecialClass.NOVA: return "Nova";
                case SpecialClass.PROSPECTOR: return "Prospector";
                case SpecialClass.SCOUT: return "Scout";
                case SpecialClass.TANK: return "Tank";
                case SpecialClass.TECHNICIAN: return "Technician";
                case SpecialClass.TRACTOR: return "Tractor";
                case SpecialClass.WEIRD_ALIEN_ARTIFACT: return "Weird Alien Artifact";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Gives each special class its own tag, "special_" plus the member name in lower case.
        /// Unlike harvesters, special classes aren't grouped into shared icons.
        /// </summary>
        public static string IconTag(this SpecialClass c)
        {
            switch (c)
            {
                case SpecialClass.ADVANCED_CONSTRUCT: return "special_advanced_construct";
                case SpecialClass.ADVANCED_ELECTRONICS: return "special_advanced_electronics";
                case SpecialClass.ADVANCED_MUNITIONS: return "special_advanced_munitions";
                case SpecialClass.ADVANCED_PROPULSION: return "special_advanced_propulsion";
                case SpecialClass.ADVANCED_SHIELDS: return "special_advanced_shields";
                case SpecialClass.ALIEN_HUNTER: return "special_alien_hunter";
                case SpecialClass.BATTLE_RAM: return "special_battle_ram";
                case SpecialClass.BOUNTY_HUNTER: return "special_bounty_hunter";
                case SpecialClass.DEFLECTOR: return "special_deflector";
                case SpecialClass.GRAPPLING_HOOK: return "special_grappling_hook";
                case SpecialClass.NOVA: return "special_nova";
                case SpecialClass.PROSPECTOR: return "special_prospector";
                case SpecialClass.SCOUT: return "special_scout";
                case SpecialClass.TANK: return "special_tank";
                case SpecialClass.TECHNICIAN: return "special_technician";
                case SpecialClass.TRACTOR: return "special_tractor";
                case SpecialClass.WEIRD_ALIEN_ARTIFACT: return "special_weird_alien_artifact";
                default: return "unknown";
            }
        }

        /// <summary>
        /// Gives the names of the 70 weapon classes, listed alphabetically. Multiword members such
        /// as PLASMA_LANCE get a space in place of the underscore.
        /// </summary>
        public static string Name(this WeaponClass c)
        {
            switch (c)
            {
                case WeaponClass.ACCELERATOR: return "Accelerator";
                case WeaponClass.AGONY: return "Agony";
                case WeaponClass.ANIMUS: return "Animus";
                case WeaponClass.ATOMIZER: return "Atomizer";
                case WeaponClass.AUTO_CANNON: return "Auto Cannon";
                case WeaponClass.BANSHEE: return "Banshee";
                case WeaponClass.BASILISK: return "Basilisk";
                case WeaponClass.BEHEMOTH: return "Behemoth";
                case WeaponClass.BRUTALIZER: return "Brutalizer";
                case WeaponClass.BURST_CANNON: return "Burst Cannon";
                case WeaponClass.CATACLYSM: return "Cataclysm";
                case WeaponClass.CORRUPTOR: return "Corruptor";
                case WeaponClass.DARKNESS: return "Darkness";
                case WeaponClass.DEMOLISHER: return "Demolisher";
                case WeaponClass.DESOLATOR: return "Desolator";
                case WeaponClass.DESTRUCTION: return "Destruction";
                case WeaponClass.DISRUPTOR: return "Disruptor";
                case WeaponClass.DRAGON: return "Dragon";
                case WeaponClass.ERADICATOR: return "Eradicator";
                case WeaponClass.EXODUS: return "Exodus";
                case WeaponClass.EXTERMINATOR: return "Exterminator";
                case WeaponClass.FIRECAT: return "Firecat";
                case WeaponClass.FRENZY: return "Frenzy";
                case WeaponClass.FUSION_BEAM: return "Fusion Beam";
                case WeaponClass.GARGOYLE: return "Gargoyle";
                case WeaponClass.GAUSS_CANNON: return "Gauss Cannon";
                case WeaponClass.GLORY: return "Glory";
                case WeaponClass.GRAVITY_SMASHER: return "Gravity Smasher";
                case WeaponClass.HARPY: return "Harpy";
                case WeaponClass.HELLCANNON: return "Hellcannon";
                case WeaponClass.HORROR: return "Horror";
                case WeaponClass.HYDRA: return "Hydra";
                case WeaponClass.INCINERATOR: return "Incinerator";
                case WeaponClass.ION_CANNON: return "Ion Cannon";
                case WeaponClass.KRAKEN: return "Kraken";
                case WeaponClass.LEVIATHAN: return "Leviathan";
                case WeaponClass.MASS_DRIVER: return "Mass Driver";
                case WeaponClass.MESON_BLASTER: return "Meson Blaster";
                case WeaponClass.MINDSLAYER: return "Mindslayer";
                case WeaponClass.MUTILATOR: return "Mutilator";
                case WeaponClass.NULLCANNON: return "Nullcannon";
                case WeaponClass.OBLIVION: return "Oblivion";
                case WeaponClass.OMEGA_RIFLE: return "Omega Rifle";
                case WeaponClass.OPHIDIAN: return "Ophidian";
                case WeaponClass.PAIN: return "Pain";
                case WeaponClass.PENATRATOR: return "Penatrator";
                case WeaponClass.PHASER: return "Phaser";
                case WeaponClass.PLASMA_LANCE: return "Plasma Lance";
                case WeaponClass.PROPHECY: return "Prophecy";
                case WeaponClass.PROTON_LAUNCHER: return "Proton Launcher";
                case WeaponClass.PULVERIZER: return "Pulverizer";
                case WeaponClass.RADIANCE: return "Radiance";
                case WeaponClass.RAIL_GUN: return "Rail Gun";
                case WeaponClass.RAPTURE: return "Rapture";
                case WeaponClass.RAVAGER: return "Ravager";
                case WeaponClass.RIFTBREAKER: return "Riftbreaker";
                case WeaponClass.RIPPER: return "Ripper";
                case WeaponClass.RUIN: return "Ruin";
                case WeaponClass.SCREAMER: return "Screamer";
                case WeaponClass.SERPENT: return "Serpent";
                case WeaponClass.SILENCE: return "Silence";
                case WeaponClass.SMOLDER: return "Smolder";
                case WeaponClass.SOULTAKER: return "Soultaker";
                case WeaponClass.STARSHATTER: return "Starshatter";
                case WeaponClass.SUCCUBUS: return "Succubus";
                case WeaponClass.TORMENT: return "Torment";
                case WeaponClass.VAPORIZER: return "Vaporizer";
                case WeaponClass.VIPER: return "Viper";
                case WeaponClass.VOIDBLASTER: return "Voidblaster";
                case WeaponClass.WYVERN: return "Wyvern";
                // Only values outside the 70 listed classes reach this arm. AttackSpeedMS also
                // gives those values 5000 ms, and IconTag shows them as "unknown".
                default: return "Unknown";
            }
        }

        /// <summary>
        /// One icon per firing kind: rapid, beam or heavy, the same grouping as AttackSpeedMS.
        /// </summary>
        public static string IconTag(this WeaponClass c)
        {
            // The icon follows the rate, not the class. Moving a weapon to another rate group
            // changes its icon too. Any rate other than 2000, 3000 or 4000, including the 5000
            // fallback, shows "unknown". For example, VIPER returns 2000 and so gets
            // "weapon_rapid".
            switch (c.AttackSpeedMS())
            {
                case 2000: return "weapon_rapid";
                case 3000: return "weapon_beam";
                case 4000: return "weapon_heavy";
                default: return "unknown";
            }
        }

        /// <summary>
        /// Milliseconds between shots. Weapons that share a firing sound share a rate: the rapid
        /// (machine) weapons fire every 2000 ms, the beams every 3000 ms and the heavy weapons every
        /// 4000 ms. NULL (no weapon) and unknown classes take the unarmed 5000 ms.
        /// </summary>
        public static int AttackSpeedMS(this WeaponClass c)
        {
            // Each of the 70 classes named by Name(WeaponClass) appears in exactly one group
            // below: 21 at 2000 ms, 22 at 3000 ms and 27 at 4000 ms. So every named weapon gets a
            // rate below 5000 and a matching icon.
            switch (c)
            {
                case WeaponClass.AGONY:
                case WeaponClass.ANIMUS:
                case WeaponClass.AUTO_CANNON:
                case WeaponClass.BASILISK:
                case WeaponClass.BURST_CANNON:
                case WeaponClass.CATACLYSM:
                case WeaponClass.DEMOLISHER:
                case WeaponClass.EXTERMINATOR:
                case WeaponClass.FRENZY:
                case WeaponClass.GAUSS_CANNON:
                case WeaponClass.GLORY:
                case WeaponClass.MUTILATOR:
                case WeaponClass.OBLIVION:
                case WeaponClass.RAPTURE:
                case WeaponClass.RAVAGER:
                case WeaponClass.RUIN:
                case WeaponClass.SCREAMER:
                case WeaponClass.SERPENT:
                case WeaponClass.SMOLDER:
                case WeaponClass.TORMENT:
                case WeaponClass.VIPER:
                    // This is the rapid group. A class added here also gets "weapon_rapid" through
                    // IconTag, with no separate icon entry needed.
                    return 2000;
                case WeaponClass.ACCELERATOR:
                case WeaponClass.BANSHEE:
                case WeaponClass.BRUTALIZER:
                case WeaponClass.CORRUPTOR:
                case WeaponClass.DARKNESS:
                case WeaponClass.DESOLATOR:
                case WeaponClass.DRAGON:
                case WeaponClass.FUSION_BEAM:
                case WeaponClass.HORROR:
                case WeaponClass.INCINERATOR:
                case WeaponClass.KRAKEN:
                case WeaponClass.MESON_BLASTER:
                case WeaponClass.MINDSLAYER:
                case WeaponClass.OPHIDIAN:
                case WeaponClass.PHASER:
                case WeaponClass.PLASMA_LANCE:
                case WeaponClass.RADIANCE:
                case WeaponClass.RAIL_GUN:
                case WeaponClass.SILENCE:
                case WeaponClass.SOULTAKER:
                case WeaponClass.VAPORIZER:
                case WeaponClass.WYVERN:
                    // This is the beam group of 22 classes. A class moved here from another group
                    // changes both its rate and its icon to "weapon_beam".
                    return 3000;
                case WeaponClass.ATOMIZER:
                case WeaponClass.BEHEMOTH:
                case WeaponClass.DESTRUCTION:
                case WeaponClass.DISRUPTOR:
                case WeaponClass.ERADICATOR:
                case WeaponClass.EXODUS:
                case WeaponClass.FIRECAT:
                case WeaponClass.GARGOYLE:
                case WeaponClass.GRAVITY_SMASHER:
                case WeaponClass.HARPY:
                case WeaponClass.HELLCANNON:
                case WeaponClass.HYDRA:
                case WeaponClass.ION_CANNON:
                case WeaponClass.LEVIATHAN:
                case WeaponClass.MASS_DRIVER:
                case WeaponClass.NULLCANNON:
                case WeaponClass.OMEGA_RIFLE:
                case WeaponClass.PAIN:
                case WeaponClass.PENATRATOR:
                case WeaponClass.PROPHECY:
                case WeaponClass.PROTON_LAUNCHER:
                case WeaponClass.PULVERIZER:
                case WeaponClass.RIFTBREAKER:
                case WeaponClass.RIPPER:
                case WeaponClass.STARSHATTER:
                case WeaponClass.SUCCUBUS:
                case WeaponClass.VOIDBLASTER:
                    // This is the heavy group and the largest of the three, with 27 classes. Its
                    // members get "weapon_heavy".
                    return 4000;
                default:
                    // The 5000 fallback matches no IconTag case, so an unlisted weapon value gets
                    // a rate but an "unknown" icon.
                    return 5000;
            }
        }

        /// <summary>
        /// Only CARGO_BAY has a name; every other storage value reads "Unknown".
        /// </summary>
        public static string Name(this StorageClass c)
        {
            switch (c)
            {
                case StorageClass.CARGO_BAY: return "Cargo Bay";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Covers the same single member as Name: CARGO_BAY maps to "storage_cargo_bay" and
        /// anything else to "unknown".
        /// </summary>
        public static string IconTag(this StorageClass c)
        {
            switch (c)
            {
                case StorageClass.CARGO_BAY: return "storage_cargo_bay";
                default: return "unknown";
            }
        }

        /// <summary>
        /// Only TARGETING_COMPUTER is named; every other computer value reads "Unknown".
        /// </summary>
        public static string Name(this ComputerClass c)
        {
            switch (c)
            {
                case ComputerClass.TARGETING_COMPUTER: return "Targeting Computer";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// The family word leads the tag, as in the other icon tags, so TARGETING_COMPUTER becomes
        /// "computer_targeting" instead of a lowercased member name.
        /// </summary>
        public static string IconTag(this ComputerClass c)
        {
            switch (c)
            {
                case ComputerClass.TARGETING_COMPUTER: return "computer_targeting";
                default: return "unknown";
            }
        }
    }
}
