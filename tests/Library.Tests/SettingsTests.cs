/*
 * Covers per-account settings: finding an account record by player name and server, the event
 * filter that decides which game events show, and the sound each event asks for under the system
 * volumes. Each test logs in through TestHost with extra entities in the starting location, then
 * builds the event objects by hand instead of receiving them. The filter test checks visibility
 * for a fixed event list, first under the defaults and then one switch at a time. The sound test
 * renders each choice as a short string, so many cases fit into one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace Library.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Entity ids for the test locations. OtherId is a ship owned by player 101.
        /// </summary>
        private const int NpcId = 2000, OtherId = 1001, RockId = 3000;

        [Fact]
        public void RefreshFindsTheAccountByNameAndServer()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                var mine = host.State.MyAccount;
                mine.Settings.Social.AddIgnore("Eve");
                // Player 101 is named PILOT, the login name in capitals.
                host.Push(21, b => Wire.Player(b, 101, "PILOT", short.MinValue, CorpRankType.Recruit, 39, 39));
                // Refresh returns the existing account for a name that differs only in case on the
                // same server. It replaces the password and keeps the ignore list.
                Assert.Same(mine, host.Accounts.Refresh(host.State.Players.Get(101), null, "new", host.Login.ServerID));
                Assert.Equal("new", mine.Password);
                // IsIgnore ignores case: Eve was added, and eve matches.
                Assert.True(mine.Settings.Social.IsIgnore("eve"));
                // The same player on the next server id gets a separate account with an empty
                // ignore list.
                var elsewhere = host.Accounts.Refresh(host.State.MyPlayer, null, "x", (sbyte)(host.Login.ServerID + 1));
                Assert.NotSame(mine, elsewhere);
                Assert.False(elsewhere.Settings.Social.IsIgnore("Eve"));
            }
        }

        [Fact]
        public void EachFilterSwitchHidesExactlyItsEvents()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Npc(NpcId), Wire.ShipOf(OtherId, 101), Wire.Asteroid(RockId));
                GameState s = host.State;
                Ship me = s.MyShip;
                var npc = s.Entities.Get<Npc>(NpcId);
                var other = s.Entities.Get<Ship>(OtherId);
                var rock = s.Entities.Get<Entity>(RockId);
                // Auction 1 belongs to the local player and auction 2 to player 101, so the
                // auction switches can tell them apart by owner.
                var mine = s.Auctions.Get(1); mine.Owner = s.MyPlayer;
                var theirs = s.Auctions.Get(2); theirs.Owner = s.Players.Get(101);

                var attackStatus = new AttackTargetChangedEventArgs(s, npc);
                var follow = new FollowTargetChangedEventArgs(s, npc);
                var movement = new MovementStatusChangedEventArgs(s, true);
                var course = new CourseSetEventArgs(s, new List<Sector>());
                var achievement = new AchievementEventArgs(s, "A", "A");
                var bank = new BankChangedEventArgs(s, new List<EquipmentItem>());
                var flash = new CombatFlashEventArgs(s, AttackEventType.HIT);
                var hull = new EntityHullChangedEventArgs(s, me, 10, 5);
                var silent = new EntityExitEventArgs(s, other, EntityExitType.SILENT, Direction.None);
                var myAuction = new AuctionUpdatedEventArgs(s, mine);
                var myClosed = new AuctionRemovedEventArgs(s, mine);
                var theirAuction = new AuctionUpdatedEventArgs(s, theirs);
                var theirClosed = new AuctionRemovedEventArgs(s, theirs);
                var shipArrives = new EntityArriveEventArgs(s, other);
                var npcArrives = new EntityArriveEventArgs(s, npc);
                var rockArrives = new EntityArriveEventArgs(s, rock);
                var shipMoves = new EntityExitEventArgs(s, other, EntityExitType.MOVED, Direction.N);
                var npcDies = new EntityExitEventArgs(s, npc, EntityExitType.DESTROYED, Direction.None);
                var xp = new GainXpEventArgs(s, me, 10);
                var item = new GainItemEventArgs(s, me, WeaponCache.Get(WeaponClass.RAIL_GUN, 1, ItemRarity.COMMON, 100, false, false));
                var money = new MoneyChangeEventArgs(s, me, 5, 0);
                var unknownMoney = new MoneyChangeEventArgs(s, null, 5, 0);
                var harvest = new HarvestEventArgs(s, me, rock);
                var attack = new AttackEventArgs(s, npc, me, 5, AttackEventType.HIT);
                var chat = new ChatEventArgs(s, "hi", "", "Ann", ChatType.SECTOR);
                var all = new List<GameEventArgs>
                {
                    attackStatus, follow, movement, course, achievement, bank, flash, hull, silent, myAuction, myClosed,
                    theirAuction, theirClosed, shipArrives, npcArrives, rockArrives, shipMoves, npcDies, xp, item, money,
                    unknownMoney, harvest, attack, chat,
                    // These show under every filter.
                    new DisconnectEventArgs(s, "x"), new LoginSuccessEventArgs(s, s.MyPlayer, me), new PvPFlagChangeEventArgs(s, true),
                    new LocationChangedEventArgs(s, s.MyLoc, new List<Entity>()), new PopupWindowEventArgs(s, "x", true),
                    new AcceptDeclineWindowEventArgs(s, "t", "x", null, null), new ShowUrlEventArgs(s, "u", false),
                    new ShowEntityDetailEventArgs(s, npc), new TradeEventArgs(s), new TradeFailedEventArgs(s),
                    new SoundEventArgs(s, new EventSoundEffect(SoundEffectType.ui_on)),
                };

                var defaults = new GameEventsFilter();
                // Under default settings only the bank, flash, hull and silent-exit events are
                // hidden, in list order.
                Assert.Equal(new GameEventArgs[] { bank, flash, hull, silent }, all.Where(e => !e.IsVisible(defaults)).ToArray());

                // Each switch turned off, from "show everything", hides exactly these events.
                void Hides(Action<GameEventsFilter> off, params GameEventArgs[] hidden)
                {
                    // Every case starts from the defaults with Debug on, so nothing in the list is
                    // hidden before the switch is turned off. The hidden events must match in list
                    // order.
                    var filter = new GameEventsFilter();
                    filter.Misc.Debug = true;
                    off(filter);
                    Assert.Equal(hidden, all.Where(e => !e.IsVisible(filter)).ToArray());
                }
                // A relation filter with every relation off, used to switch off a whole category
                // at once.
                var never = new RelationFilter { Self = false, Friend = false, Neutral = false, Enemy = false };
                Hides(f => f.Misc.AttackStatus = false, attackStatus);
                Hides(f => f.Misc.FollowStatus = false, follow);
                Hides(f => f.Misc.MovementStatus = false, movement);
                Hides(f => f.Misc.CourseStatus = false, course);
                Hides(f => f.Misc.Achievements = false, achievement);
                // Debug off hides exactly the four events the defaults hide, so Debug is the one
                // default that hides anything.
                Hides(f => f.Misc.Debug = false, bank, flash, hull, silent);
                // My auctions still show through AllAuctions. The combined case below shows that
                // they hide only when both switches are off.
                Hides(f => f.Misc.MyAuctions = false);
                Hides(f => f.Misc.AllAuctions = false, theirAuction, theirClosed);
                Hides(f => { f.Misc.AllAuctions = false; f.Misc.MyAuctions = false; }, myAuction, myClosed, theirAuction, theirClosed);
                // The other ship arrives as Neutral and the NPC as Enemy. The asteroid's arrival
                // hides only when every relation is off.
                Hides(f => f.Misc.Arrivals.Neutral = false, shipArrives);
                Hides(f => f.Misc.Arrivals.Enemy = false, npcArrives);
                Hides(f => f.Misc.Arrivals = never, shipArrives, npcArrives, rockArrives);
                // Both the silent exit and the move of the other ship are Neutral departures.
                Hides(f => f.Misc.Departures.Neutral = false, silent, shipMoves);
                // The NPC's destruction is not hidden by the Enemy switch alone, only by turning
                // every relation off.
                Hides(f => f.Misc.Departures.Enemy = false);
                Hides(f => f.Misc.Departures = never, silent, shipMoves, npcDies);
                // XP and item gains on the local ship count as Self.
                Hides(f => f.Misc.Gains.Self = false, xp, item);
                Hides(f => f.Misc.Money.Self = false, money);
                // Money with no entity is hidden only when every relation is off.
                Hides(f => f.Misc.Money = never, money, unknownMoney);
                Hides(f => f.Misc.Harvests.Self = false, harvest);
                // An attack shows while either side passes the unit filter and either relation is on.
                Hides(f => f.Combat.Attacks[AttackEventType.HIT].Self = false);
                Hides(f => { f.Combat.Attacks[AttackEventType.HIT].Self = false; f.Combat.Attacks[AttackEventType.HIT].Enemy = false; }, attack);
                // The MISS switches do not touch a HIT event.
                Hides(f => { f.Combat.Attacks[AttackEventType.MISS].Self = false; f.Combat.Attacks[AttackEventType.MISS].Enemy = false; });
                // With the NPC unit off, the attack still shows because its target ship passes the
                // unit filter. It hides only when both units are off.
                Hides(f => f.Combat.Units[EntityType.NPC] = false);
                Hides(f => { f.Combat.Units[EntityType.NPC] = false; f.Combat.Units[EntityType.SHIP] = false; }, attack);
                // The CORP switch leaves a SECTOR chat visible.
                Hides(f => f.Chat[ChatType.CORP] = false);
                Hides(f => f.Chat[ChatType.SECTOR] = false, chat);
            }
        }

        [Fact]
        public void SoundsFollowTheVolumesAndTheSourceKind()
        {
            using (var host = new TestHost())
            {
                // Three NPC classes, another ship, an asteroid, a planet, a garrison and two
                // defense kinds, so every kind of sound source is present.
                host.LogIn(Wire.Npc(NpcId), Wire.Npc(NpcId + 1, NpcClass.Drone), Wire.Npc(NpcId + 2, NpcClass.Invader),
                    Wire.ShipOf(OtherId, 101), Wire.Asteroid(RockId), Wire.Planet(4000), Wire.Garrison(4001),
                    Wire.Defense(EntityType.DEFENSE_PLATFORM, 4002), Wire.Defense(EntityType.INTRADICTOR, 4003));
                GameState s = host.State;
                var sys = host.Accounts.System;
                Ship me = s.MyShip;
                Func<int, Entity> get = id => s.Entities.Get<Entity>(id);
                var raider = get(NpcId);
                var rock = get(RockId);

                // Renders a sound as its type, followed by the rate to two decimals when the rate
                // isn't 1, or - for no sound. For example, boom_5 0.50 is boom_5 played at half
                // rate.
                Func<GameEventArgs, string> sound = e =>
                {
                    var fx = e.GetSound(sys, s.MySettings);
                    return fx == null ? "-" : fx.Type + (fx.Rate == 1 ? "" : " " + fx.Rate.ToString("0.00"));
                };
                Func<AttackEventType, string> attack = t => sound(new AttackEventArgs(s, me, raider, 5, t));
                Func<EntityExitType, Entity, string> exit = (t, e) => sound(new EntityExitEventArgs(s, e, t, Direction.N));
                Assert.StartsWith("weapon_machine_1 ", attack(AttackEventType.HIT));
                // GetSound with only the system settings. MISS and CRITICAL keep their sound but
                // change the rate, to about 1.19 to 1.28.
                Assert.InRange(new AttackEventArgs(s, me, raider, 5, AttackEventType.MISS).GetSound(sys).Rate, 1.19f, 1.27f);
                Assert.InRange(new AttackEventArgs(s, raider, me, 5, AttackEventType.CRITICAL).GetSound(sys).Rate, 1.2f, 1.28f);
                // Tokens come in call order, and the | strings are fixed separators. Splash and
                // ram are silent. A corp jump plays earth_jump. The raider moving plays
                // engine_pirate_3 but its logout nothing. The planet's destruction plays boom_5 at
                // 0.50. The asteroid's arrival and the disconnect are silent.
                Assert.Equal("- - stun grapple degrapple repair 1.21 | earth_jump engine_pirate_3 1.20 - boom_5 0.50 | " +
                    "engine_pirate_3 1.21 - harvest 1.21 ui_chat 0.92 -", string.Join(" ",
                    attack(AttackEventType.SPLASH), attack(AttackEventType.RAM), attack(AttackEventType.STUN), attack(AttackEventType.GRAPPLE),
                    attack(AttackEventType.DEGRAPPLE), attack(AttackEventType.REPAIR), "|", exit(EntityExitType.CORP_JUMP, me),
                    exit(EntityExitType.MOVED, raider), exit(EntityExitType.LOGOUT, raider), exit(EntityExitType.DESTROYED, get(4000)), "|",
                    sound(new EntityArriveEventArgs(s, me)), sound(new EntityArriveEventArgs(s, rock)), sound(new HarvestEventArgs(s, me, rock)),
                    sound(new ChatEventArgs(s, "x", "Pilot", "Ann", ChatType.PRIVATE)), sound(new DisconnectEventArgs(s, "x"))));

                // SoundHelper's choices by entity kind.
                Assert.Equal(new object[] { SoundEffectType.attack_planet, SoundEffectType.attack_garrison, SoundEffectType.attack_defense_platform,
                    SoundEffectType.attack_intradictor, null },
                    new[] { 4000, 4001, 4002, 4003, RockId }.Select(id => SoundHelper.GetAttackSound(get(id))).Select(e => e == null ? null : (object)e.Type).ToArray());
                // A Drone gets the heteroclite death sound, an Invader a wyrd one and the plain
                // raider a boom. Only the prefix of the last two is checked.
                Assert.Equal(SoundEffectType.death_heteroclite_1, SoundHelper.GetDeathSound(get(NpcId + 1)).Type);
                Assert.StartsWith("death_wyrd_", SoundHelper.GetDeathSound(get(NpcId + 2)).Type.ToString());
                Assert.StartsWith("boom_", SoundHelper.GetDeathSound(raider).Type.ToString());

                // Combat and UI volumes count separately; a SoundEventArgs keeps its sound.
                sys.CombatSound = 0;
                // With combat volume 0 the attack, the jump and the harvest fall silent, but the
                // arrival still plays, so arrival counts as UI sound.
                Assert.Equal("- - - engine_pirate_3 1.21", string.Join(" ", attack(AttackEventType.HIT), exit(EntityExitType.EARTH_JUMP, me),
                    sound(new HarvestEventArgs(s, me, rock)), sound(new EntityArriveEventArgs(s, me))));
                sys.CombatSound = 1;
                sys.UiSound = 0;
                // With UI volume 0 the arrival falls silent while stun, a combat sound, still
                // plays.
                Assert.Equal("- stun ui_on", string.Join(" ", sound(new EntityArriveEventArgs(s, me)), attack(AttackEventType.STUN),
                    sound(new SoundEventArgs(s, new EventSoundEffect(SoundEffectType.ui_on)))));
                // Without account settings a chat's visibility is not asked: an ignored sender still sounds.
                sys.UiSound = 1;
                s.MySettings.Social.AddIgnore("Ann");
                Assert.Equal(SoundEffectType.ui_chat, new ChatEventArgs(s, "x", "", "Ann", ChatType.SECTOR).GetSound(sys).Type);
            }
        }
    }
}
