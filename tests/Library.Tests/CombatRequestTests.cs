/*
 * Checks what GameState.DoAttack and DoFollow send and show. An accepted action writes one request
 * (-4 for attack, -5 for follow) holding the target id, or int.MinValue when the current target is
 * picked again and the action toggles off. A refused attack raises an alert and sends nothing.
 * Server messages then drive the status lines: 28 carries an attack cooldown, and 9 sets or clears
 * the follow target.
 */
using System.Linq;
using System.Text;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace Library.Tests
{
    public class CombatRequestTests
    {
        private const int NpcId = 2000, PlanetId = 2100, GarrisonId = 2200, PlatformId = 2300, IntradictorId = 2400;
        private const int PvpId = 3000, NeutralId = 3100;

        /// <summary>
        /// A combat entity of a kind that cannot be attacked; no wire kind gives one.
        /// </summary>
        private sealed class Beacon : CombatEntity
        {
            public Beacon(IGameState state) : base(state, 77) { }
            public override EntityType Type => EntityType.CAPTURE_POINT;
            public override int MaxHull => 1;
            public override string Title => "Beacon";
            public override string SubTitle => "";
            public override void OnClick() { }
            public override void OnLongPress() { }
            protected internal override void Set(IByteBuffer input) { }
            public override void AppendName(StringBuilder sb, bool markup) { sb.Append("Beacon"); }
        }

        private static void ExpectNext(TestHost host, sbyte id, int target)
        {
            // Takes the next request of the given id and checks that its first int is the target.
            Assert.Equal(target, host.Next(id).GetInt());
        }

        [Fact]
        public void AttackSendsTheTargetShowsStatusWithCooldownAndTogglesOff()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Npc(NpcId));
                var npc = host.State.Entities.Get<Npc>(NpcId);

                // The first attack on the NPC sends its id and makes it the current target.
                host.State.DoAttack(npc);
                ExpectNext(host, -4, NpcId);
                Assert.Same(npc, host.State.MyAttackTarget);
                Assert.Equal("Attacking [r]Raider[-]!", host.Last<AttackTargetChangedEventArgs>().ToString());

                // Message 28: a signed byte, then 9400, which the status shows as 9 beside the
                // target name.
                host.Push(28, b => { b.Write((sbyte)0); b.Write(9400); });
                Assert.Equal("| ATTACK |", host.State.AttackStatusHeader);
                Assert.Equal("Raider (9)", host.State.AttackStatus);

                // Attacking the current target again toggles off: int.MinValue is sent and the
                // target cleared, while the cooldown stays in the status.
                host.State.DoAttack(npc);
                ExpectNext(host, -4, int.MinValue);
                Assert.Null(host.State.MyAttackTarget);
                Assert.Equal("Stopped attacking.", host.Last<AttackTargetChangedEventArgs>().ToString());
                Assert.Equal("", host.State.AttackStatusHeader);
                Assert.Equal("No Target (9)", host.State.AttackStatus);
            }
        }

        [Fact]
        public void AttackRefusalsAlertAndSendNothing()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Planet(0), Wire.ShipOf(NeutralId, 301), Wire.ShipOf(PvpId, 300, pvp: true), Wire.Npc(NpcId),
                    Wire.Planet(PlanetId), Wire.Defense(EntityType.INTRADICTOR, IntradictorId));
                GameState s = host.State;
                CombatEntity Get(int id) => s.Entities.Get<CombatEntity>(id);

                // Each call below is refused with its own alert, in call order; the scene changes
                // between calls decide which rule fires.
                s.DoAttack(Get(0));
                s.DoAttack(new Beacon(s));
                s.DoAttack(Get(NeutralId));
                // A sector in PRE_ENGAGE refuses even the hostile NPC; the next sector message
                // drops that state so the planet checks are reached.
                host.Push(24, b => Wire.Sector(b, 39, 39, 0, SectorStatus.PRE_ENGAGE, 30));
                s.DoAttack(Get(NpcId));
                host.Push(24, b => Wire.Sector(b, 39, 39, 0));
                s.DoAttack(Get(PlanetId));
                host.Push(7, Wire.Garrison(GarrisonId));
                // With both a Garrison and an Intradictor present, the planet names the Garrison.
                s.DoAttack(Get(PlanetId));
                s.DoAttack(Get(GarrisonId));
                host.Push(7, Wire.Defense(EntityType.DEFENSE_PLATFORM, PlatformId));
                // For the Garrison, the new Defense Platform is named over the Intradictor.
                s.DoAttack(Get(GarrisonId));
                s.DoAttack(Get(IntradictorId));
                // Once the Garrison leaves silently, the Defense Platform is named as the planet's
                // protector.
                host.Push(8, b => { b.Write(GarrisonId); b.Write((sbyte)EntityExitType.SILENT); });
                s.DoAttack(Get(PlanetId));

                Assert.Equal(new[]
                {
                    "[y]Why would you want to destroy Earth?! You monster!",
                    "[y]You can't attack that!",
                    "[y]You can only attack hostile targets!",
                    "[y]Sector Enagement will begin soon!",
                    "[y]Planet is protected by an Intradictor!",
                    "[y]Planet is protected by a Garrison!",
                    "[y]Garrison is protected by an Intradictor!",
                    "[y]Garrison is protected by a Defense Platform!",
                    "[y]Intradictor is protected by a Defense Platform!",
                    "[y]Planet is protected by a Defense Platform!",
                }, host.Alerts());
                // No refusal changed or announced a target.
                Assert.Null(host.Last<AttackTargetChangedEventArgs>());
                Assert.Null(s.MyAttackTarget);

                // A player ship with its PvP flag up is hostile: the first request sent is its attack.
                s.DoAttack(Get(PvpId));
                ExpectNext(host, -4, PvpId);
            }
        }

        [Fact]
        public void FollowSendsTheTargetPausesTheCourseAndSetFollowReplacesIt()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Npc(NpcId), Wire.Planet(PlanetId));
                GameState s = host.State;
                var npc = s.Entities.Get<Npc>(NpcId);
                // Sector 39 / 39 is pushed with the Direction.E bit set before a one-step course
                // east to 40 / 39 is set.
                host.Push(24, b => Wire.Sector(b, 39, 39, 1 << (int)Direction.E));
                s.Course.Set(s.Map.Get(40, 39, false));
                Assert.Equal(1, s.Course.Count);

                // A planet cannot be followed: ignored without a request or a pause.
                s.DoFollow(s.Entities.Get<Planet>(PlanetId));
                Assert.False(s.Course.Paused);
                // Following pauses the course without clearing it and raises a movement status
                // event.
                s.DoFollow(npc);
                ExpectNext(host, -5, NpcId);
                Assert.True(s.Course.Paused);
                Assert.NotNull(host.Last<MovementStatusChangedEventArgs>());
                Assert.Equal("Following [r]Raider[-].", host.Last<FollowTargetChangedEventArgs>().ToString());
                Assert.Equal("| FOLLOW |", s.FollowStatusHeader);
                Assert.Equal("Raider", s.FollowStatus);

                // Message 9 carries the follow target; int.MinValue clears it and empties both
                // status lines.
                host.Push(9, b => b.Write(int.MinValue));
                Assert.Null(s.MyFollowTarget);
                Assert.Equal("Stopped following.", host.Last<FollowTargetChangedEventArgs>().ToString());
                Assert.Equal("", s.FollowStatusHeader);
                Assert.Equal("", s.FollowStatus);

                host.Push(9, b => b.Write(NpcId));
                Assert.Same(npc, s.MyFollowTarget);
                // Following the current target again toggles off with int.MinValue.
                s.DoFollow(npc);
                ExpectNext(host, -5, int.MinValue);
                Assert.Null(s.MyFollowTarget);
            }
        }
    }
}
