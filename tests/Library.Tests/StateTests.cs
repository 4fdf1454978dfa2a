/*
 * Drives the client state through TestHost. Each test pushes server frames by command number,
 * built with Wire and the helpers below, then checks three things: the state, the display text of
 * the events raised, and the requests the client sent back with negative command numbers. Bob's
 * and the NPC's ids are shared across tests so that frames and assertions agree on who is who.
 */
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace Library.Tests
{
    public class StateTests
    {
        /// <summary>
        /// Ids for the second player Bob, his ship and the NPC. The tests look entities up by
        /// these, so each must stay distinct from the other ids written into the frames.
        /// </summary>
        private const int BobId = 200, BobShip = 2000, NpcId = 2500;

        /// <summary>
        /// A rare AGONY weapon shared by the gain, bank and trade tests. Every expected string that
        /// shows "[b][Agony III][-]" depends on it.
        /// </summary>
        private static readonly WeaponItem Gun = WeaponCache.Get(WeaponClass.AGONY, 3, ItemRarity.RARE, 90, false, false);

        /// <summary>
        /// Renders the newest recorded event of type T, so assertions compare the exact display
        /// text, colour tags included.
        /// </summary>
        private static string Text<T>(TestHost host) where T : GameEventArgs
        {
            return host.Last<T>().ToString();
        }

        private static int[] Ids(System.Collections.Generic.IEnumerable<Entity> entities)
        {
            return entities.Select(e => e.ID).ToArray();
        }

        /// <summary>
        /// Pushes command 25: credits, black dollars, two more ints, then an item count and the
        /// items. The assertions read the third int back divided by 100, so 1250 becomes 12.5
        /// reward points, and the fourth unchanged. The count includes the leading empty entry, so
        /// one item gives a count of 2.
        /// </summary>
        private static void Bank(TestHost host, int credits, int blackDollars, params EquipmentItem[] items)
        {
            host.Push(25, b =>
            {
                b.Write(credits); b.Write(blackDollars); b.Write(1250); b.Write(7);
                b.Write((sbyte)(items.Length + 1));
                b.Write((sbyte)ItemType.NULL); // an empty entry, dropped
                foreach (var item in items)
                    item.Write(b);
            });
        }

        /// <summary>
        /// Announces Bob with command 21: short.MinValue as corp, Recruit rank, position 39,39.
        /// Later ship and trade frames naming BobId then show "Bob".
        /// </summary>
        private static void Bob(TestHost host)
        {
            host.Push(21, b => Wire.Player(b, BobId, "Bob", short.MinValue, CorpRankType.Recruit, 39, 39));
        }

        /// <summary>
        /// Pushes command 8: id, exit type and, only when dir is given, a direction byte. The
        /// exit-kind test shows which types are written with a direction.
        /// </summary>
        private static void Remove(TestHost host, int id, EntityExitType type, Direction? dir = null)
        {
            host.Push(8, b =>
            {
                b.Write(id); b.Write((sbyte)type);
                if (dir.HasValue)
                    b.Write((sbyte)dir.Value);
            });
        }

        [Fact]
        public void ArrivingInASectorFillsTheLocalListAndItsColumns()
        {
            using var host = new TestHost();
            host.LogIn();
            // A location at x 40, y 39 carrying eight entities, one of each kind the columns sort.
            host.Push(6, b => Wire.Location(b, 40, 39, Wire.ShipOf(BobShip, BobId), Wire.Planet(2100), Wire.Garrison(2200),
                Wire.StarPort(2300), Wire.Defense(EntityType.INTRADICTOR, 2400), Wire.Npc(NpcId), Wire.Asteroid(2600),
                Wire.Cargo(2700, ResourceType.METAL, 3)));

            var local = host.State.Local;
            // Display is one-based, so x 40, y 39 reads Sector 41 / 40, and the count covers all
            // eight entities.
            Assert.StartsWith("Entered Sector 41 / 40 (8 Entities): ", Text<LocationChangedEventArgs>(host));
            // MyLoc is the same map sector object stored at the raw coordinates.
            Assert.Same(host.State.Map.Get(40, 39, false), host.State.MyLoc);
            // Each single-slot property picks one entity of its kind. The intradictor fills
            // Intradictor even though it is written with the defense layout.
            Assert.Equal(new[] { 2100, 2200, 2300, 2400 }, Ids(new Entity[] { local.Planet, local.Garrison, local.StarPort, local.Intradictor }));
            Assert.True(local.Contains(EntityType.NPC) && !local.Contains(EntityType.DEFENSE_PLATFORM));
            // Player ships go to A, NPCs to B, the fixed structures to C, and the asteroid and
            // cargo to D.
            Assert.Equal(new[] { BobShip }, Ids(local.ColumnA));
            Assert.Equal(new[] { NpcId }, Ids(local.ColumnB));
            Assert.Equal(new[] { 2100, 2200, 2300, 2400 }, Ids(local.ColumnC));
            Assert.Equal(new[] { 2600, 2700 }, Ids(local.ColumnD));

            // A carrier arriving later goes ahead of everything but earlier carriers.
            host.Push(7, b => Wire.Ship(b, 2001, 201, shipClass: ShipClass.Carrier));
            host.Push(7, b => Wire.Ship(b, 2002, 202, shipClass: ShipClass.Carrier));
            // 2001 arrived before 2002, so it stays first, and both sit ahead of the corvette that
            // was already there.
            Assert.Equal(new[] { 2001, 2002, BobShip }, Ids(local.Values.Take(3)));

            // A new location replaces the local list rather than adding to it, so the planet is
            // gone and only the asteroid remains.
            host.Push(6, b => Wire.Location(b, 39, 39, Wire.Asteroid(2600)));
            // With one entity the count reads "1 Entity", singular, and each entity's text follows
            // the colon.
            Assert.Equal("Entered Sector 40 / 40 (1 Entity): [w]Metal Asteroid[-]", Text<LocationChangedEventArgs>(host));
            Assert.True(local.Planet == null && local.Count == 1);
        }

        [Fact]
        public void EntitiesArriveOnceAndLeavingClearsTheTargetsOnlyWhenGone()
        {
            using var host = new TestHost();
            // The NPC arrives with the login location, so it is local before any arrive frame.
            host.LogIn(Wire.Npc(NpcId));
            var state = host.State;
            Bob(host);
            host.Push(7, Wire.ShipOf(BobShip, BobId));
            // The same ship arriving twice raises only one arrive event.
            host.Push(7, Wire.ShipOf(BobShip, BobId));
            Assert.Equal("[w]Bob's Corvette[-] arrived!", host.Events.OfType<EntityArriveEventArgs>().Single().ToString());
            Assert.True(state.Local.Contains(state.Entities.Get<Ship>(BobShip)));

            var npc = state.Entities.Get<Npc>(NpcId);
            // After DoAttack and frame 9 naming the NPC, it is both attack and follow target, as
            // the checks below show.
            state.DoAttack(npc);
            host.Push(9, b => b.Write(NpcId));
            // Jumping north takes the NPC off the local list, but both targets still point at it.
            Remove(host, NpcId, EntityExitType.MOVED, Direction.N);
            Assert.Equal("[r]Raider[-] jumped North.", Text<EntityExitEventArgs>(host));
            Assert.False(state.Local.Contains(npc));
            Assert.Same(npc, state.MyAttackTarget);
            Assert.Same(npc, state.MyFollowTarget);

            // The NPC is re-added so it can leave again. Destruction, unlike moving, clears both
            // targets and raises "Stopped attacking."
            host.Push(7, Wire.Npc(NpcId));
            Remove(host, NpcId, EntityExitType.DESTROYED);
            Assert.Equal("[r]Raider[-] was destroyed!", Text<EntityExitEventArgs>(host));
            Assert.True(state.MyAttackTarget == null && state.MyFollowTarget == null);
            Assert.Equal("Stopped attacking.", Text<AttackTargetChangedEventArgs>(host));
        }

        [Fact]
        public void EachExitKindReadsItsFieldsAndHasItsText()
        {
            using var host = new TestHost();
            host.LogIn();
            // Each row pairs an exit type with the direction to write (null for none) and the text
            // after the NPC's name. Direction.None makes DRAGGED and MOVED speak of the void
            // instead of a compass point.
            var kinds = new (EntityExitType, Direction?, string)[]
            {
                (EntityExitType.SILENT, null, " exits (Silent)."),
                (EntityExitType.DRAGGED, Direction.SW, " was dragged Southwest!"),
                (EntityExitType.DRAGGED, Direction.None, " was dragged into the void!"),
                (EntityExitType.MOVED, Direction.None, " slips away into the void!"),
                (EntityExitType.EARTH_JUMP, null, " escapes through a wormhole!"),
                (EntityExitType.RIFT_JUMP, null, " escapes through a wormhole!"),
                (EntityExitType.LOGOUT, null, " logged out."),
            };
            foreach (var (type, dir, text) in kinds)
            {
                // Re-added before every removal, because each exit takes the NPC off the local
                // list.
                host.Push(7, Wire.Npc(NpcId));
                Remove(host, NpcId, type, dir);
                Assert.Equal("[r]Raider[-]" + text, Text<EntityExitEventArgs>(host));
            }
            // An unknown entity leaves no trace.
            int count = host.Events.Count;
            Remove(host, 4242, EntityExitType.DESTROYED);
            Assert.Equal(count, host.Events.Count);
        }

        [Fact]
        public void GainsAreShownAndTheBankIsReplaced()
        {
            using var host = new TestHost();
            host.LogIn();
            // Command 13 is a ship id then the item. "Pilot's Corvette" is the logged-in player's
            // ship, TestHost.ShipId.
            host.Push(13, b => { b.Write(TestHost.ShipId); Gun.Write(b); });
            Assert.Equal("[g]Pilot's Corvette[-] +[b][Agony III][-]", Text<GainItemEventArgs>(host));

            // XP frames accumulate, so 2500 then 500 makes 3000, while the event shows only the
            // last gain.
            host.Push(14, b => { b.Write(TestHost.ShipId); b.Write(2500); });
            host.Push(14, b => { b.Write(TestHost.ShipId); b.Write(500); });
            Assert.Equal(3000, host.State.MyShip.XP);
            Assert.Equal("[g]Pilot's Corvette[-] +500 XP", Text<GainXpEventArgs>(host));

            // Command 15 is a ship id, credits, black dollars. Gains show green with a plus and
            // losses red with a minus, and credits get thousands separators, so 1500 becomes
            // $1,500.
            host.Push(15, b => { b.Write(TestHost.ShipId); b.Write(1500); b.Write(-2); });
            Assert.Equal("[g]Pilot's Corvette[-] [g]+$1,500 Credits[-], [r]-2 BlackDollars[-]", Text<MoneyChangeEventArgs>(host));
            // For unknown ship 4242 the ship name is dropped, zero credits still shows, and zero
            // black dollars is left out.
            host.Push(15, b => { b.Write(4242); b.Write(0); b.Write(0); });
            Assert.Equal("[g]+$0 Credits[-]", Text<MoneyChangeEventArgs>(host));

            Bank(host, 12345, 40, Gun);
            var bank = host.State.Bank;
            Assert.Equal(new float[] { 12345, 40, 12.5f, 7 }, new[] { bank[CurrencyType.Credits], bank[CurrencyType.BlackDollars],
                bank[CurrencyType.RewardPoints], bank[CurrencyType.CombatPoints] });
            Assert.Equal(new EquipmentItem[] { Gun }, bank.Items);
            // The count covers only real items, since the empty entry was dropped.
            Assert.Equal("Bank Changed (1 Items)", Text<BankChangedEventArgs>(host));
        }

        [Fact]
        public void BlackDollarPurchasesSendTheirRequestsOrSayWhyNot()
        {
            using var host = new TestHost();
            host.LogIn();
            var state = host.State;
            // Before any bank frame, Corp Jump fails for want of 25 BlackDollars and sends
            // nothing.
            state.DoPurchase(PurchaseItem.CorpJump);
            Bank(host, 0, 30000);
            // Even with 30000 black dollars, Earth Jump fails at login because the pilot is at
            // Earth. Corp Jump sends -11 with true.
            state.DoPurchase(PurchaseItem.EarthJump);
            state.DoPurchase(PurchaseItem.CorpJump);
            Assert.True(host.Next(-11).GetBool());

            host.Push(6, b => Wire.Location(b, 40, 39));
            // Away from Earth, Earth Jump sends the same -11 with false, so that flag tells the
            // two jumps apart.
            state.DoPurchase(PurchaseItem.EarthJump);
            Assert.False(host.Next(-11).GetBool());
            // The second repair falls inside the 3-second wait, so only one -10 request is read.
            state.DoPurchase(PurchaseItem.FullRepair);
            state.DoPurchase(PurchaseItem.FullRepair);
            host.Next(-10);
            // Alerts appear in the order the purchases were attempted.
            Assert.Equal(new[]
            {
                "[y]Corp Jump Failed - Requires 25 BlackDollars!",
                "[y]Earth Jump Failed - You're already at Earth!",
                "[g]Requesting Corp Jump...",
                "[g]Requesting Earth Jump...",
                "[g]Requesting Full Repair...",
                "[y]Repair Failed - Wait 3 seconds!",
            }, host.Alerts());

            // DoPurchase opens an accept/decline window with the price, and nothing is sent until
            // Accept is.
            state.DoPurchase(PurchaseItem.WyrdReaper);
            var confirm = host.Last<AcceptDeclineWindowEventArgs>();
            Assert.Equal("[y]Purchase - Wyrd Reaper[-]: Purchase 'Wyrd Reaper' for 25,000 BlackDollars", confirm.ToString());
            // Accept is a ready-made request, so sending it twice delivers two -38 frames, both
            // carrying 5.
            state.Net.Send(confirm.Accept);
            state.Net.Send(confirm.Accept);
            Assert.Equal(5, host.Next(-38).Get());
            Assert.Equal(5, host.Next(-38).Get());
        }

        [Fact]
        public void TradesAreShownOrAutoRejectedAndFailuresReported()
        {
            using var host = new TestHost();
            host.LogIn();
            Bob(host);
            // Offer layout: both player ids, then for each side credits, black dollars and an item
            // (NULL for none), then the final flag. The first side is the logged-in Pilot.
            System.Action<IByteBuffer> offer = b =>
            {
                b.Write(TestHost.PlayerId); b.Write(BobId);
                b.Write(500); b.Write(0); b.Write((sbyte)ItemType.NULL);
                b.Write(0); b.Write(3); Gun.Write(b);
                b.Write(true);
            };
            host.Push(16, offer);
            var trade = host.Last<TradeEventArgs>();
            Assert.Equal("Trade: [g]Pilot[-] offers $500 - [w]Bob[-] offers 3 BlackDollars, [b][Agony III][-] (Final)", trade.ToString());
            // Cancelling the shown trade sends -45.
            trade.Cancel();
            host.Next(-45);

            host.Push(3, b => b.Write((sbyte)NoticeType.TradeFailCancel));
            Assert.Equal("[y]Trade Failed or Cancelled![-]", Text<TradeFailedEventArgs>(host));

            // With RejectTrades on, the same offer is answered with -45 automatically. It raises
            // no trade event, only a chat line.
            host.State.MySettings.Social.RejectTrades = true;
            host.Push(16, offer);
            host.Next(-45);
            Assert.Single(host.Events.OfType<TradeEventArgs>());
            Assert.Equal("[y]Trade Request Auto-Rejected", host.Events.OfType<ChatEventArgs>().Last().Text);
        }

        [Fact]
        public void NoticesShowTheirDescriptionOrTheExploreBonus()
        {
            using var host = new TestHost();
            host.LogIn();
            // A notice without a known description falls back to generic text, shown both as a
            // popup and as an alert.
            host.Push(3, b => b.Write((sbyte)9));
            Assert.Equal("Notice 9 received from the server.", Text<PopupWindowEventArgs>(host));
            Assert.Equal(new[] { "[y]Notice 9 received from the server." }, host.Alerts());

            int from = host.Events.Count;
            // Sent directly and pumped until any event arrives, so Events[from] is the first event
            // the explore bonus raised: a chat line of type EVENT.
            host.Server.Send(3, b => b.Write((sbyte)NoticeType.ExploreBonus));
            host.Pump(() => host.Events.Count > from);
            var e = Assert.IsType<ChatEventArgs>(host.Events[from]);
            Assert.Equal(ChatType.EVENT + " New Sector Explored!", e.Type + " " + e.Text);
        }
    }
}
