/*
 * Checks how entities loaded at log-in relate to the own ship, and what a tap or a long press on
 * each kind sends or raises. Each test builds a host through LogIn, which puts the own ship first
 * in the location with a corporation, adds the given wire entities, and empties the outbox so
 * later Sent() calls see only the test's own requests. Server messages are fed in with Push, and
 * outgoing requests are read back as strings such as "-4:3001". Raised events and alerts are read
 * from the host's lists. Settings on MySettings.EntityList change what the gestures do, so they
 * are set before the taps that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Corporation id shared by the own ship, ship 2004 and garrison 5001, which is why those
        /// count as FRIEND; garrison 5002 uses 6 and so counts as another corporation's structure.
        /// </summary>
        private const short Corp = 5;

        /// <summary>
        /// Looks up an entity by id in the host's state, typed as T; the tests only ask for ids
        /// they placed at log-in.
        /// </summary>
        private static T Get<T>(TestHost host, int id) where T : Entity
        {
            return host.State.Entities.Get<T>(id);
        }

        private static TestHost LogIn(params Action<IByteBuffer>[] entities)
        {
            var host = new TestHost();
            // The own ship comes again in the location, now in a corporation.
            host.LogIn(new[] { Wire.ShipOf(TestHost.ShipId, TestHost.PlayerId, Corp) }.Concat(entities).ToArray());
            // Sent() returns the outbox and clears it, as the empty result after a second tap
            // shows, so this call discards whatever log-in sent.
            host.Sent();
            return host;
        }

        [Fact]
        public void SetPvPFlagOnTheOwnShipRaisesTheEventAndTurnsNeutralShipsHostile()
        {
            using (var host = LogIn(Wire.ShipOf(2001, 200)))
            {
                // Ship 2001 belongs to player 200, is outside the corporation and has no PvP flag,
                // so it starts NEUTRAL.
                Ship other = Get<Ship>(host, 2001);
                Assert.Equal(RelationType.NEUTRAL, other.Relation);

                // Message 10 carries a ship id and the new flag value; here it names the own ship.
                host.Push(10, b => { b.Write(TestHost.ShipId); b.Write(true); });
                Assert.Equal("[r]PvP Flag Enabled![-]", host.Last<PvPFlagChangeEventArgs>().ToString());
                Assert.True(host.State.MyShip.PvPFlag);
                // The same Ship instance read earlier now reports ENEMY, so the relation follows
                // the own flag without the other ship being sent again.
                Assert.Equal(RelationType.ENEMY, other.Relation);

                // The same flag again, or another ship's flag, raises nothing.
                host.Push(10, b => { b.Write(TestHost.ShipId); b.Write(true); });
                host.Push(10, b => { b.Write(2001); b.Write(false); });
                // Only the first push raised the event: repeating the current value and naming
                // ship 2001 both leave the count at one.
                Assert.Single(host.Events.OfType<PvPFlagChangeEventArgs>());

                host.Push(10, b => { b.Write(TestHost.ShipId); b.Write(false); });
                Assert.Equal("[g]PvP Flag Disabled.[-]", host.Last<PvPFlagChangeEventArgs>().ToString());
                Assert.Equal(RelationType.NEUTRAL, other.Relation);
            }
        }

        [Fact]
        public void RelationsFollowTheRulesInOrder()
        {
            using (var host = LogIn(
                Wire.ShipOf(2001, 200), Wire.ShipOf(2002, 201, pvp: true), Wire.ShipOf(2003, TestHost.PlayerId),
                Wire.ShipOf(2004, 202, Corp), Wire.Npc(3001), Wire.Npc(3002, NpcClass.Drone),
                Wire.Planet(0), Wire.Planet(4001, 9), Wire.Planet(4002, 9), Wire.Garrison(5001, Corp),
                Wire.Garrison(5002, 6), Wire.Asteroid(6001), Wire.StarPort(6002), Wire.Cargo(6003, ResourceType.GAS, 3)))
            {
                Ship me = host.State.MyShip;
                // Relation is read from each entity as seen by the own ship; the GetRelation calls
                // below check pairs directly, including that GetRelation(me, x) agrees for Earth
                // and the NPC.
                Func<int, RelationType> rel = id => Get<Entity>(host, id).Relation;

                Assert.Equal(RelationType.SELF, me.Relation);
                Assert.Equal(RelationType.SELF, rel(2003)); // another entity of the same player
                Assert.Equal(RelationType.NEUTRAL, rel(2001)); // ships without the PvP flag
                Assert.Equal(RelationType.ENEMY, rel(2002));
                Assert.Equal(RelationType.FRIEND, rel(2004)); // same corporation
                Assert.Equal(RelationType.FRIEND, rel(5001));
                Assert.Equal(RelationType.ENEMY, rel(5002)); // a structure of another corporation
                Assert.Equal(RelationType.ENEMY, rel(4001));
                Assert.Equal(RelationType.FRIEND, rel(0)); // Earth
                Assert.Equal(RelationType.FRIEND, Entity.GetRelation(me, Get<Entity>(host, 0)));
                Assert.Equal(RelationType.ENEMY, rel(3001));
                Assert.Equal(RelationType.ENEMY, Entity.GetRelation(me, Get<Entity>(host, 3001)));
                // Two NPCs of different classes are FRIEND to each other.
                Assert.Equal(RelationType.FRIEND, Entity.GetRelation(Get<Entity>(host, 3001), Get<Entity>(host, 3002)));
                Assert.Equal(RelationType.FRIEND, Entity.GetRelation(Get<Entity>(host, 4001), Get<Entity>(host, 4002))); // same alliance
                foreach (int id in new[] { 6001, 6002, 6003 })
                    Assert.Equal(RelationType.NEUTRAL, rel(id));
                // An asteroid stays NEUTRAL toward an NPC as well, not only toward the own ship.
                Assert.Equal(RelationType.NEUTRAL, Entity.GetRelation(Get<Entity>(host, 6001), Get<Entity>(host, 3001)));
                // A null first entity gives NULL instead of throwing.
                Assert.Equal(RelationType.NULL, Entity.GetRelation(null, me));
            }
        }

        [Fact]
        public void TappingAnEnemyAttacksThenShowsDetails()
        {
            using (var host = LogIn(Wire.Npc(3001)))
            {
                var npc = Get<Npc>(host, 3001);
                // With the default settings, a tap on an enemy that is not the attack target sends
                // the attack request -4 with its id and makes it the target.
                npc.OnClick();
                Assert.Equal(new[] { "-4:3001" }, host.Sent());
                Assert.Equal("Attacking [r]Raider[-]!", host.Last<AttackTargetChangedEventArgs>().ToString());
                Assert.Same(npc, host.State.MyAttackTarget);

                // A second tap on the current target sends nothing and asks the view to show its
                // details.
                npc.OnClick();
                Assert.Empty(host.Sent());
                Assert.Same(npc, host.Last<ShowEntityDetailEventArgs>().Entity);
            }
        }

        [Fact]
        public void EnemyTapsFollowTheSettingsAndLongPressAlsoFollows()
        {
            using (var host = LogIn(Wire.ShipOf(2002, 201, pvp: true), Wire.Npc(3001), Wire.Planet(4001, 9), Wire.ShipOf(2004, 202, Corp)))
            {
                // With TapToAttack off, the loop runs the same three steps on an enemy ship, an
                // NPC and an enemy planet.
                host.State.MySettings.EntityList.TapToAttack = false;
                foreach (int id in new[] { 2002, 3001, 4001 })
                {
                    var target = Get<CombatEntity>(host, id);
                    // Counted before the tap because the event list is not cleared between rounds.
                    int details = host.Events.OfType<ShowEntityDetailEventArgs>().Count();
                    target.OnClick(); // not the target: details only
                    Assert.Empty(host.Sent());
                    Assert.Equal(details + 1, host.Events.OfType<ShowEntityDetailEventArgs>().Count());

                    target.OnLongPress(); // attacks, and follows what can be followed
                    // The planet is attacked but not followed, which matches CanBeFollowed: only
                    // ships and NPCs pass it.
                    bool follows = id != 4001;
                    Assert.Equal(follows ? new[] { "-4:" + id, "-5:" + id } : new[] { "-4:" + id }, host.Sent());

                    target.OnClick(); // the current target: stops attacking, and following
                    // Stopping sends int.MinValue in place of a target id, for attack and for
                    // follow alike, and the follow target is cleared before the next round.
                    Assert.Equal(follows ? new[] { "-4:" + int.MinValue, "-5:" + int.MinValue } : new[] { "-4:" + int.MinValue }, host.Sent());
                    Assert.Equal("Stopped attacking.", host.Last<AttackTargetChangedEventArgs>().ToString());
                    Assert.Null(host.State.MyFollowTarget);
                }

                // A follow on a friend is kept by a long press on an enemy.
                host.State.DoFollow(Get<Ship>(host, 2004));
                host.Sent();
                // The long press on the enemy sends only the attack request; no follow request -5
                // goes out, and the friend stays the follow target.
                Get<Npc>(host, 3001).OnLongPress();
                Assert.Equal(new[] { "-4:3001" }, host.Sent());
                Assert.Same(Get<Ship>(host, 2004), host.State.MyFollowTarget);
            }
        }

        [Fact]
        public void NonEnemyTapsRepairOrShowDetailsByTapToRepair()
        {
            using (var host = LogIn(Wire.ShipOf(2001, 200), Wire.Planet(0), Wire.Garrison(5001, Corp)))
            {
                foreach (int id in new[] { 2001, 0, 5001 })
                {
                    var target = Get<PlayerCombatEntity>(host, id);
                    // TapToRepair decides which gesture repairs. When it is on, a tap sends the
                    // repair request -8 and a long press shows details; when it is off, the two
                    // swap.
                    host.State.MySettings.EntityList.TapToRepair = true;
                    target.OnClick();
                    Assert.Equal(new[] { "-8:" + id }, host.Sent());
                    target.OnLongPress();
                    Assert.Empty(host.Sent());
                    Assert.Same(target, host.Last<ShowEntityDetailEventArgs>().Entity);

                    host.State.MySettings.EntityList.TapToRepair = false;
                    // Cleared so that Last finds the detail event of this tap, not the one from
                    // the long press above.
                    host.Events.Clear();
                    target.OnClick();
                    Assert.Empty(host.Sent());
                    Assert.Same(target, host.Last<ShowEntityDetailEventArgs>().Entity);
                    target.OnLongPress();
                    Assert.Equal(new[] { "-8:" + id }, host.Sent());
                }
            }
        }

        [Fact]
        public void StructuresAndNonCombatTapsDoTheirOneThing()
        {
            using (var host = LogIn(Wire.Defense(EntityType.DEFENSE_PLATFORM, 7001), Wire.Defense(EntityType.INTRADICTOR, 7002),
                Wire.Asteroid(6001), Wire.StarPort(6002), Wire.Cargo(6003, ResourceType.GAS, 3)))
            {
                // Each gesture sends one request: an attack on the platform, -7 for the asteroid
                // and -6 for the cargo, checked together and in order below.
                Get<Entity>(host, 7001).OnClick();
                Get<Entity>(host, 6001).OnClick();
                Get<Entity>(host, 6003).OnLongPress();
                Assert.Equal(new[] { "-4:7001", "-7:6001", "-6:6003" }, host.Sent());

                // The intradictor's tap reaches DoAttack, which the platform here refuses.
                Get<Entity>(host, 7002).OnLongPress();
                Assert.Empty(host.Sent());
                Assert.Contains("[y]Intradictor is protected by a Defense Platform!", host.Alerts());

                var port = Get<StarPort>(host, 6002);
                port.OnClick();
                Assert.Same(port, host.Last<ShowEntityDetailEventArgs>().Entity);
                port.OnLongPress(); // no credits yet
                Assert.Contains("[y]Repair Failed - Requires at least $1 Credit!", host.Alerts());
                // Message 25 whose first value is 10 gives the player credits, after which the
                // same long press sends -9 with no id.
                host.Push(25, b => { b.Write(10); b.Write(0); b.Write(0); b.Write(0); b.Write((sbyte)0); });
                port.OnLongPress();
                Assert.Equal(new[] { "-9" }, host.Sent());
            }
        }

        [Fact]
        public void CreateMakesEachKindAndTheCanBeRulesMatchTheClasses()
        {
            using (var host = new TestHost())
            {
                // Runs over every declared EntityType value, so a value that Create does not
                // handle makes this test fail.
                foreach (EntityType type in Enum.GetValues(typeof(EntityType)))
                {
                    Entity e = type.Create(host.State, 1);
                    Assert.Equal(type, e.Type);
                    Assert.Equal(e is CombatEntity, type.CanBeAttacked());
                    Assert.Equal(e is Ship || e is Planet || e is DefenseEntity, type.CanBeRepaired());
                    Assert.Equal(e is DefenseEntity || e is Planet, type.CanBeDeveloped());
                    Assert.Equal(e is Ship || e is Npc, type.CanBeFollowed());
                }
                // A value outside the enum is refused with ArgumentException instead of producing
                // a default entity.
                Assert.Throws<ArgumentException>(() => ((EntityType)99).Create(host.State, 1));
            }
        }
    }
}
