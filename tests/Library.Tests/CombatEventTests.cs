/*
 * Drives a logged-in TestHost with server attack messages (id 11: source int, target int, damage
 * short, kind sbyte) and checks what the client makes of them: hull changes on my ship, the NPC
 * and other ships, grapple and stun flags, the event line text, combat flashes, damage sounds and
 * boost suffixes. LoggedIn builds the shared scene of a Raider NPC, Bob's ship and an asteroid.
 * Shown pushes one attack and returns the text of the newest AttackEventArgs, so each assertion
 * reads the line that attack produced. The fighter case follows one entity through arrival (id 7),
 * attack, targeting and destruction (id 8).
 */
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace Library.Tests
{
    public class CombatEventTests
    {
        /// <summary>
        /// Ids of the scene's NPC, Bob's ship, the asteroid and the fighter; my own ship uses
        /// TestHost.ShipId.
        /// </summary>
        private const int NpcId = 2000, OtherId = 1001, RockId = 3000, FighterId = 4000;

        /// <summary>
        /// Writes one attack body in wire order; the damage is narrowed to a short and the kind to
        /// a signed byte, so callers keep amounts within a short's range.
        /// </summary>
        private static void Attack(IByteBuffer b, int source, int target, int damage, AttackEventType type)
        {
            b.Write(source);
            b.Write(target);
            b.Write((short)damage);
            b.Write((sbyte)type);
        }

        /// <summary>
        /// Relies on Last returning the newest event of its type, so the returned text belongs to
        /// this attack and not to an earlier one.
        /// </summary>
        private static string Shown(TestHost host, int source, int target, int damage, AttackEventType type)
        {
            host.Push(11, b => Attack(b, source, target, damage, type));
            return host.Last<AttackEventArgs>().ToString();
        }

        private static TestHost LoggedIn(NpcClass npc = NpcClass.Raider)
        {
            var host = new TestHost();
            host.LogIn(Wire.Npc(NpcId, npc), Wire.ShipOf(OtherId, 101), Wire.Asteroid(RockId));
            // Player 101 owns ship OtherId; this record names it Bob, so that ship reads as Bob's
            // Corvette in the lines below.
            host.Push(21, b => Wire.Player(b, 101, "Bob", short.MinValue, CorpRankType.Recruit, 39, 39));
            return host;
        }

        [Fact]
        public void AnAttackOnMyShipChangesHullAndIsShownWithAFlash()
        {
            using (var host = LoggedIn())
            {
                // Only events raised after this index belong to the attack; sound events are
                // dropped because they are random and may or may not appear.
                int from = host.Events.Count;
                host.Push(11, b => Attack(b, NpcId, TestHost.ShipId, 30, AttackEventType.HIT));

                // My ship starts at 100 hull: 100 - 30 = 70.
                Assert.Equal(70, host.State.MyShip.Hull);
                var shown = host.Events.Skip(from).Where(e => !(e is SoundEventArgs)).ToList();
                // Order is fixed: the hull change comes first, then the text line, then the flash.
                Assert.Equal(3, shown.Count);
                var hull = Assert.IsType<EntityHullChangedEventArgs>(shown[0]);
                Assert.Same(host.State.MyShip, hull.Source);
                Assert.Equal(-30, hull.Delta);
                Assert.Equal("[r]Raider[-] attacks [g]Pilot's Corvette[-] for 30 damage!", shown[1].ToString());
                Assert.Equal(AttackEventType.HIT, Assert.IsType<CombatFlashEventArgs>(shown[2]).Type);
            }
        }

        [Fact]
        public void EachAttackKindChangesStateAndReadsItsOwnWay()
        {
            using (var host = LoggedIn())
            {
                var ship = host.State.MyShip;
                var npc = host.State.Entities.Get<Npc>(NpcId);
                var other = host.State.Entities.Get<Ship>(OtherId);

                // A MISS leaves the NPC at its starting hull of 500.
                Assert.Equal("[g]Pilot's Corvette[-] MISSES [r]Raider[-]!", Shown(host, TestHost.ShipId, NpcId, 0, AttackEventType.MISS));
                Assert.Equal(500, npc.Hull);
                Assert.Equal("[g]Pilot's Corvette[-] GRAZES [r]Raider[-] for 1,234 damage!", Shown(host, TestHost.ShipId, NpcId, 1234, AttackEventType.GRAZE));
                // 500 - 1234 = -734: the hull is not held at zero, and the amount prints with a
                // thousands separator.
                Assert.Equal(500 - 1234, npc.Hull);
                Assert.Equal("[r]Raider[-] SPLASHES [w]Bob's Corvette[-] for 10 damage!", Shown(host, NpcId, OtherId, 10, AttackEventType.SPLASH));
                // SPLASH damages Bob's ship: 100 - 10 = 90.
                Assert.Equal(90, other.Hull);
                Assert.Equal("[w]Bob's Corvette[-] REPAIRS [g]Pilot's Corvette[-] for 5!", Shown(host, OtherId, TestHost.ShipId, 5, AttackEventType.REPAIR));
                // REPAIR adds to the target: 100 + 5 = 105.
                Assert.Equal(105, ship.Hull);
                Assert.Equal("[r]Raider[-] and [g]Pilot's Corvette[-] COLLIDE for 7 damage!", Shown(host, NpcId, TestHost.ShipId, 7, AttackEventType.COLLIDE));
                // COLLIDE damages both sides by the same amount: my ship 105 - 7 = 98, and the NPC
                // loses 7 too, checked next.
                Assert.Equal(98, ship.Hull);
                Assert.Equal(500 - 1234 - 7, npc.Hull);
                Assert.Equal("[r]Raider[-] DEFLECTS 8 damage to [g]Pilot's Corvette[-]!", Shown(host, NpcId, TestHost.ShipId, 8, AttackEventType.DEFLECT));
                Assert.Equal("[r]Raider[-] RAMS [g]Pilot's Corvette[-] for 9 damage!", Shown(host, NpcId, TestHost.ShipId, 9, AttackEventType.RAM));
                // DEFLECT and RAM both come off my hull: 98 - 8 - 9 = 81.
                Assert.Equal(81, ship.Hull);
                // A 0-damage graze prints nothing for the amount, as the text rule says.
                Assert.Equal("[r]Raider[-] GRAZES [g]Pilot's Corvette[-] for  damage!", Shown(host, NpcId, TestHost.ShipId, 0, AttackEventType.GRAZE));

                Assert.Equal("[r]Raider[-] GRAPPLES [g]Pilot's Corvette[-]!", Shown(host, NpcId, TestHost.ShipId, 0, AttackEventType.GRAPPLE));
                // GRAPPLE sets the target's flag and DEGRAPPLE clears it.
                Assert.True(ship.Grappled);
                Assert.Equal("[r]Raider[-] DE-GRAPPLES [g]Pilot's Corvette[-]!", Shown(host, NpcId, TestHost.ShipId, 0, AttackEventType.DEGRAPPLE));
                Assert.False(ship.Grappled);
                // For STUN the damage field is the length in seconds, and only the target is
                // stunned.
                Assert.Equal("[g]Pilot's Corvette[-] was STUNNED by [r]Raider[-] for 5 seconds!", Shown(host, NpcId, TestHost.ShipId, 5, AttackEventType.STUN));
                Assert.True(ship.Stunned);
                Assert.False(npc.Stunned);

                // A target without a hull (an asteroid) changes nothing and raises no hull event.
                int hullEvents = host.Events.OfType<EntityHullChangedEventArgs>().Count();
                Assert.Equal("[g]Pilot's Corvette[-] attacks [w]Metal Asteroid[-] for 50 damage!", Shown(host, TestHost.ShipId, RockId, 50, AttackEventType.HIT));
                Assert.Equal(hullEvents, host.Events.OfType<EntityHullChangedEventArgs>().Count());
            }
        }

        [Fact]
        public void BoostCountsAndCombatFlashFollowTheirRules()
        {
            using (var host = LoggedIn())
            {
                // Message 26 carries two shorts, then a count and a flag each for tactics, super
                // charge and mind surge; with the flags false the counts are appended to matching
                // lines.
                host.Push(26, b =>
                {
                    b.Write((short)10); b.Write((short)10);
                    b.Write(1500); b.Write(false); // tactics
                    b.Write(20); b.Write(false);   // super charge
                    b.Write(30); b.Write(false);   // mind surge
                });
                // Tactics shows when my ship is missed; my own miss shows nothing.
                Assert.Equal("[r]Raider[-] MISSES [g]Pilot's Corvette[-]! (1,500 Tactics remaining)", Shown(host, NpcId, TestHost.ShipId, 0, AttackEventType.MISS));
                Assert.Equal("[g]Pilot's Corvette[-] MISSES [r]Raider[-]!", Shown(host, TestHost.ShipId, NpcId, 0, AttackEventType.MISS));
                // Super Charge shows on my own critical, not on one against me.
                Assert.Equal("[g]Pilot's Corvette[-] CRITICALS [r]Raider[-] for 40 damage! (20 Super Charge remaining)", Shown(host, TestHost.ShipId, NpcId, 40, AttackEventType.CRITICAL));
                Assert.Equal("[r]Raider[-] CRITICALS [g]Pilot's Corvette[-] for 40 damage!", Shown(host, NpcId, TestHost.ShipId, 40, AttackEventType.CRITICAL));
                // The same counts with the first two flags true: both suffixes disappear.
                host.Push(26, b =>
                {
                    b.Write((short)10); b.Write((short)10);
                    b.Write(1500); b.Write(true);
                    b.Write(20); b.Write(true);
                    b.Write(30); b.Write(false);
                });
                Assert.Equal("[r]Raider[-] MISSES [g]Pilot's Corvette[-]!", Shown(host, NpcId, TestHost.ShipId, 0, AttackEventType.MISS));
                Assert.Equal("[g]Pilot's Corvette[-] CRITICALS [r]Raider[-] for 40 damage!", Shown(host, TestHost.ShipId, NpcId, 40, AttackEventType.CRITICAL));

                // Flashes: one per exchange aimed at my ship (a miss too), none otherwise or when off.
                Assert.Equal(new[] { AttackEventType.MISS, AttackEventType.CRITICAL, AttackEventType.MISS },
                    host.Events.OfType<CombatFlashEventArgs>().Select(e => e.Type).ToArray());
                // With the setting off, a further hit on my ship adds no flash.
                host.Accounts.System.CombatFlash = false;
                Shown(host, NpcId, TestHost.ShipId, 1, AttackEventType.HIT);
                Assert.Equal(3, host.Events.OfType<CombatFlashEventArgs>().Count());
            }
        }

        [Fact]
        public void DamageSoundsComeFromHitsOnlyAndFollowTheCombatVolume()
        {
            // With a Drone as the NPC, the damaged sounds expected are the two heteroclite ones.
            using (var host = LoggedIn(NpcClass.Drone))
            {
                // One hit in five sounds; a hundred hits make missing every sound practically impossible.
                for (int i = 0; i < 100; i++)
                    host.Server.Send(11, b => Attack(b, TestHost.ShipId, NpcId, 1, AttackEventType.HIT));
                // These hundred hits land on my ship instead; at one in five, missing every sound
                // has odds of 0.8^100, about 2 in ten billion.
                for (int i = 0; i < 100; i++)
                    host.Server.Send(11, b => Attack(b, NpcId, TestHost.ShipId, 1, AttackEventType.HIT));
                // Pushing one more message lets the host handle the queued sends before the events
                // are read.
                host.Push(11, b => Attack(b, NpcId, TestHost.ShipId, 1, AttackEventType.MISS));
                var sounds = host.Events.OfType<SoundEventArgs>().Select(e => e.Sound).ToList();
                Assert.Contains(sounds, s => s.Type == SoundEffectType.damaged_heteroclite_1 || s.Type == SoundEffectType.damaged_heteroclite_2);
                Assert.Contains(sounds, s => s.Type.ToString().StartsWith("boom_"));
                // Every sound carries a delay between 0.3 and 0.8, and damaged sounds a rate
                // between 1.35 and 1.43.
                Assert.All(sounds, s => Assert.InRange(s.Delay, 0.3f, 0.8f));
                Assert.All(sounds.Where(s => s.Type.ToString().StartsWith("damaged")), s => Assert.InRange(s.Rate, 1.35f, 1.43f));

                // SPLASH, MISS and REPAIR never play it, and nothing does with the combat volume off.
                host.Events.Clear();
                // 150 attacks of the three kinds that never sound.
                foreach (var type in new[] { AttackEventType.SPLASH, AttackEventType.MISS, AttackEventType.REPAIR })
                    for (int i = 0; i < 50; i++)
                        host.Server.Send(11, b => Attack(b, TestHost.ShipId, NpcId, 1, type));
                host.Push(2);
                // Combat volume 0 silences even the 100 hits that follow.
                host.Accounts.System.CombatSound = 0;
                for (int i = 0; i < 100; i++)
                    host.Server.Send(11, b => Attack(b, TestHost.ShipId, NpcId, 1, AttackEventType.HIT));
                host.Push(2);
                Assert.Empty(host.Events.OfType<SoundEventArgs>());
                // 150 + 100 = 250 attack lines still appear: sound rules never hide the text.
                Assert.Equal(250, host.Events.OfType<AttackEventArgs>().Count());
            }
        }

        [Fact]
        public void AFighterArrivesUnderDebugAttacksMyShipAndDiesWithASmallBoom()
        {
            using (var host = LoggedIn())
            {
                // Message 7 announces an entity: a header with the FIGHTER kind and its id, then
                // the fields Wire.PlayerFields writes.
                host.Push(7, b =>
                {
                    Wire.Header(b, EntityType.FIGHTER, FighterId);
                    Wire.PlayerFields(b, 1000, 101);
                });
                var fighter = host.State.Entities.Get<Fighter>(FighterId);
                Assert.True(host.State.Local.Contains(fighter));
                var arrival = host.Last<EntityArriveEventArgs>();
                Assert.Equal("[r]Fighter[-] arrived!", arrival.ToString());
                var filter = new GameEventsFilter();
                // The arrival line is hidden under a default filter and shown only once Debug is
                // on.
                Assert.False(arrival.IsVisible(filter));
                filter.Misc.Debug = true;
                Assert.True(arrival.IsVisible(filter));

                Assert.Equal("[r]Fighter[-] attacks [g]Pilot's Corvette[-] for 30 damage!", Shown(host, FighterId, TestHost.ShipId, 30, AttackEventType.HIT));
                Assert.Equal(70, host.State.MyShip.Hull);
                Assert.Same(host.State.MyShip, host.Last<EntityHullChangedEventArgs>().Source);
                // GetSound reads both system and player settings; a fighter's hit maps to
                // weapon_laser_5 at a rate between 1.2 and 1.3.
                var laser = host.Last<AttackEventArgs>().GetSound(host.Accounts.System, host.State.MySettings);
                Assert.Equal(SoundEffectType.weapon_laser_5, laser.Type);
                Assert.InRange(laser.Rate, 1.2f, 1.3f);

                fighter.OnClick(); // a tap attacks it, until it is destroyed
                Assert.Same(fighter, host.State.MyAttackTarget);
                // Message 8 is an exit: the id and an exit kind. DESTROYED clears my attack target
                // and drops the fighter from the local list.
                host.Push(8, b => { b.Write(FighterId); b.Write((sbyte)EntityExitType.DESTROYED); });
                Assert.Null(host.State.MyAttackTarget);
                var exit = host.Last<EntityExitEventArgs>();
                Assert.Equal("[r]Fighter[-] was destroyed!", exit.ToString());
                Assert.False(host.State.Local.Contains(fighter));
                var boom = exit.GetSound(host.Accounts.System, host.State.MySettings);
                // The destruction sound is one of four boom variants.
                Assert.Contains(boom.Type, new[] { SoundEffectType.boom_0, SoundEffectType.boom_1, SoundEffectType.boom_2, SoundEffectType.boom_7 });
            }
        }
    }
}
