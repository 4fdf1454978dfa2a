/*
 * Checks the item requests the client state sends, and the questions or alerts it raises before
 * sending. Start logs in, then pushes the own ship again with one armor slot and a given inventory
 * and clears the events, so each test begins from a known hold. Buyables pushes the bank and
 * inventory caps, and Bank pushes the banked items. Jobs that need confirming run through Confirm,
 * which sends the question's Accept request itself. host.Server.Expect then reads the request by
 * its code, and EquipmentItem.Execute and the Get calls read its fields in order. A refused job
 * leaves the events and the outbox empty, or adds a single alert.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network.Requests;
using Xunit;

namespace Library.Tests
{
    public class ItemRequestTests
    {
        /// <summary>
        /// The own ship's corporation; the garrison built with it is friendly, while the one pushed
        /// with 8 is not.
        /// </summary>
        private const short Corp = 7;
        private const int StarPortId = 50, GarrisonId = 60, OtherShipId = 70;
        /// <summary>
        /// Four armors, one per case: common and free, rare, uncommon and bound, and rare no-drop.
        /// </summary>
        private static readonly EquipmentItem Plain = ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.COMMON, 100, false, false);
        private static readonly EquipmentItem Rare = ArmorCache.Get(ArmorClass.COMPOSITE_HULL, 5, ItemRarity.RARE, 80, false, false);
        private static readonly EquipmentItem Bound = ArmorCache.Get(ArmorClass.CARBIDE_HULL, 4, ItemRarity.UNCOMMON, 90, false, true);
        private static readonly EquipmentItem NoDrop = ArmorCache.Get(ArmorClass.DIAMOND_ARMOR, 2, ItemRarity.RARE, 70, true, false);

        /// <summary>
        /// Logs in, then sends the own ship again in the corporation, with an armor equipped and the inventory.
        /// </summary>
        private static TestHost Start(EquipmentItem armor, EquipmentItem[] inventory, params Action<IByteBuffer>[] entities)
        {
            var host = new TestHost();
            // The entities arrive with the log-in; the own ship is then replaced by the message 7
            // below.
            host.LogIn(entities);
            host.Push(7, b =>
            {
                Wire.Header(b, EntityType.SHIP, TestHost.ShipId);
                Wire.PlayerFields(b, 100, TestHost.PlayerId, Corp);
                b.Write((sbyte)ShipClass.Corvette);
                b.Write(new byte[] { 3, 3, 3, 3, 3, 0, 0, 0, 0, 0, (byte)ItemType.NULL }); // resources, no PvP, 0 XP, no weapon
                // A null armor writes an empty slot.
                if (armor == null) b.Write((sbyte)ItemType.NULL); else armor.Write(b);
                b.Write(new byte[5]); // the other five slots empty
                b.Write((sbyte)inventory.Length);
                foreach (EquipmentItem item in inventory)
                    item.Write(b);
            });
            // Drops the log-in events so tests see only what their own jobs raise.
            host.Events.Clear();
            return host;
        }

        private static void Buyables(TestHost host, short bankCap, short inventoryCap)
        {
            host.Push(26, b =>
            {
                // Bank cap, then inventory cap, followed by three int and bool pairs left at zero
                // and false.
                b.Write(bankCap); b.Write(inventoryCap);
                for (int i = 0; i < 3; i++) { b.Write(0); b.Write(false); }
            });
        }

        private static void Bank(TestHost host, params EquipmentItem[] items)
        {
            host.Push(25, b =>
            {
                // Four fixed leading values, then the signed count and the banked items.
                b.Write(1000000); b.Write(5000); b.Write(0); b.Write(0);
                b.Write((sbyte)items.Length);
                foreach (EquipmentItem item in items)
                    item.Write(b);
            });
        }

        /// <summary>
        /// Runs a job that must ask first; sends its Accept as the host does and returns the question.
        /// </summary>
        internal static AcceptDeclineWindowEventArgs Confirm(TestHost host, Action job)
        {
            host.Events.Clear();
            job();
            // Exactly one question must have been raised; its Accept is a ready request that
            // Net.Send puts on the wire for Server.Expect to read.
            var ask = Assert.Single(host.Events.OfType<AcceptDeclineWindowEventArgs>());
            host.State.Net.Send(ask.Accept);
            return ask;
        }

        [Fact]
        public void EquipUnequipsTheSlotFirstAndAsksBeforeBinding()
        {
            using (var host = Start(Plain, new[] { Bound }))
            {
                // The bound item triggers the bind warning, and accepting it sends both requests.
                var ask = Confirm(host, () => host.State.DoItemEquip(Bound));

                // The unequip request carries the armor already worn, followed by the equip
                // request carrying the bound one.
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-27)));
                Assert.Same(Bound, EquipmentItem.Execute(host.Server.Expect(-26)));
                Assert.Equal("WARNING - Bind On Equip", ask.Title);
                Assert.StartsWith("[Carbide Hull IV] will Bind-On-Equip", ask.Text);
                // Only the un-equip alert is raised here.
                Assert.Equal(new[] { "[g]Un-Equipping [w][Titanium Hull III][-] 100%..." }, host.Alerts());
            }
        }

        [Fact]
        public void EquipRulesSendAtOnceOrNothing()
        {
            using (var host = Start(null, new[] { Plain }))
            {
                // With an empty slot and an unbound common item, the equip goes out at once with
                // no unequip and no question.
                host.State.DoItemEquip(Plain);
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-26)));
                Assert.Equal(new[] { "[g]Equipping [w][Titanium Hull III][-] 100%..." }, host.Alerts());
                Assert.Empty(host.Events.OfType<AcceptDeclineWindowEventArgs>());

                host.Events.Clear();
                host.State.DoItemEquip(Rare);    // not in the inventory
                host.State.DoItemUnequip(Plain); // not equipped
                host.State.DoItemEquip(null);
                // All three are dropped silently, with no alert and no request.
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void JettisonSellAndBuyReachTheServer()
        {
            using (var host = Start(null, new[] { Plain, Rare }, Wire.StarPort(StarPortId, Bound)))
            {
                StarPort port = host.State.Local.StarPort;

                // The common item is jettisoned without a question; the rare one below asks first.
                host.State.DoItemJettison(Plain);
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-18)));

                var ask = Confirm(host, () => host.State.DoItemJettison(Rare));
                Assert.Equal("Jettison Rare [Composite Hull V] 80%", ask.Text);
                Assert.Same(Rare, EquipmentItem.Execute(host.Server.Expect(-18)));

                ask = Confirm(host, () => host.State.DoItemSell(port, Rare));
                // The sell text shows the star port value with thousands separators; the request
                // carries the item and then the port id.
                Assert.Equal("Rare [Composite Hull V] 80%\nScrap for $" + Rare.StarPortSellValue.ToString("#,0") + " Credits", ask.Text);
                var sell = host.Server.Expect(-19);
                Assert.Same(Rare, EquipmentItem.Execute(sell));
                Assert.Equal(StarPortId, sell.GetInt());

                host.State.DoItemSell(port, Plain); // ordinary items are scrapped without asking
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-19)));

                foreach (var currency in new[] { CurrencyType.Credits, CurrencyType.BlackDollars })
                {
                    ask = Confirm(host, () => host.State.DoItemBuy(port, Bound, currency));
                    Assert.Equal("Item - StarPort - Buy", ask.Title);
                    var buy = host.Server.Expect(-20);
                    Assert.Same(Bound, EquipmentItem.Execute(buy));
                    Assert.Equal(StarPortId, buy.GetInt());
                    // The bool after the port id is true only for BlackDollars.
                    Assert.Equal(currency == CurrencyType.BlackDollars, buy.GetBool());
                }
                // After the loop the last question is the BlackDollars one, which prices the item
                // by its BlackDollar value.
                Assert.EndsWith("\nBuy for " + Bound.ActualBlackDollarValue + " BlackDollars", ask.Text);
            }
        }

        [Fact]
        public void JettisonSellAndBuyRefusals()
        {
            using (var host = Start(null, new[] { NoDrop }, Wire.StarPort(StarPortId, Bound)))
            {
                StarPort port = host.State.Local.StarPort;
                host.State.DoItemJettison(NoDrop);
                // No-drop refuses jettison with an alert and sends nothing.
                Assert.Equal(new[] { "Request Failed - Item is NO DROP" }, host.Alerts());

                host.Events.Clear();
                host.State.DoItemJettison(Plain);                            // not carried
                host.State.DoItemSell(port, Plain);                          // neither carried nor banked
                host.State.DoItemBuy(port, Rare, CurrencyType.Credits);      // not on sale there
                host.State.DoItemBuy(port, Bound, CurrencyType.RewardPoints); // no such price
                host.State.DoItemBuy(null, Bound, CurrencyType.Credits);
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());

                Bank(host, Rare); // a banked item sells too
                Confirm(host, () => host.State.DoItemSell(port, Rare));
                Assert.Same(Rare, EquipmentItem.Execute(host.Server.Expect(-19)));
            }
        }

        [Fact]
        public void BankAndGarrisonMovesFollowTheCapsAndTheFriendlyGarrison()
        {
            using (var host = Start(null, new[] { Plain, NoDrop }, Wire.Garrison(GarrisonId, Corp, Bound)))
            {
                // Before SetBuyables both caps are 0.
                host.State.DoItemToBank(Plain);
                host.State.DoItemFromGarrison(Bound);
                // Each refusal adds one yellow alert; the garrison move is refused because of the
                // inventory cap.
                Assert.Equal(new[] { "[y]Request Failed - Bank is full!", "[y]Request Failed - Inventory is full!" }, host.Alerts());

                // Bank cap 1 and inventory cap 3: the ship holds two items, so taking one more
                // from the garrison fits.
                Buyables(host, 1, 3);
                host.State.DoItemToBank(Plain);
                // Sending a move does not change the local hold, so Plain and NoDrop still count
                // as carried in the checks below.
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-21)));
                host.State.DoItemToGarrison(Plain);
                Assert.Same(Plain, EquipmentItem.Execute(host.Server.Expect(-23)));
                host.State.DoItemFromGarrison(Bound);
                Assert.Same(Bound, EquipmentItem.Execute(host.Server.Expect(-24)));

                // The bank now holds Rare, which both the withdrawal and the full-bank check below
                // rely on.
                Bank(host, Rare);
                host.State.DoItemFromBank(Rare);
                Assert.Same(Rare, EquipmentItem.Execute(host.Server.Expect(-22)));

                host.Events.Clear();
                host.State.DoItemToBank(Plain); // the bank now holds its 1
                host.State.DoItemToGarrison(NoDrop);
                // NoDrop refuses the garrison with the untagged alert, not the yellow one.
                Assert.Equal(new[] { "[y]Request Failed - Bank is full!", "Request Failed - Item is NO DROP" }, host.Alerts());
                Buyables(host, 1, 2);
                host.State.DoItemFromBank(Rare); // the ship carries its 2
                Assert.EndsWith("Inventory is full!", host.Alerts().Last());

                // Another corporation's garrison: nothing moves, silently.
                host.Push(7, Wire.Garrison(GarrisonId, 8, Bound));
                Buyables(host, 5, 5);
                host.Events.Clear();
                host.State.DoItemToGarrison(Plain);
                host.State.DoItemFromGarrison(Bound);
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void EngineeringAsksWithTheCostOrTheReward()
        {
            using (var host = Start(null, new[] { Rare, Plain }))
            {
                // A rarity step on the rare armor asks with its BlackDollar cost; the request
                // carries the item and then the step as a byte.
                var ask = Confirm(host, () => host.State.DoItemEngineer(EngineeringType.RARITY, Rare));
                Assert.Equal("Item - Engineering - Rarity Upgrade", ask.Title);
                Assert.Equal("Rare [Composite Hull V] 80%\nRarity Upgrade for 202 BlackDollars", ask.Text);
                var request = host.Server.Expect(-25);
                Assert.Same(Rare, EquipmentItem.Execute(request));
                Assert.Equal((sbyte)EngineeringType.RARITY, request.Get());

                ask = Confirm(host, () => host.State.DoItemEngineer(EngineeringType.DECONSTRUCT, Rare));
                // Deconstruct asks with a reward instead of a cost.
                Assert.EndsWith("2652 :REWARD points", ask.Text);
                request = host.Server.Expect(-25);
                Assert.Same(Rare, EquipmentItem.Execute(request));
                Assert.Equal((sbyte)EngineeringType.DECONSTRUCT, request.Get());

                host.Events.Clear();
                host.State.DoItemEngineer(EngineeringType.RARITY, Plain);     // common: no engineering
                host.State.DoItemEngineer(EngineeringType.CLASS_UP, Rare);    // armor keeps its class
                host.State.DoItemEngineer(EngineeringType.RARITY, Bound);     // neither carried nor banked
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void InventoryAndStatsRequestsCarryTheIdAndSetEntityAnswers()
        {
            using (var host = Start(null, new EquipmentItem[0], Wire.StarPort(StarPortId), Wire.Garrison(GarrisonId, Corp),
                Wire.ShipOf(OtherShipId, 200)))
            {
                var other = (Ship)host.State.Entities.Get<Entity>(OtherShipId);
                // The inventory request -39 carries only the entity id, whether for a ship, the
                // star port or the garrison; the stats request -40 carries the player id.
                host.State.DoRequestInventory(other);
                Assert.Equal(OtherShipId, host.Server.Expect(-39).GetInt());
                host.State.DoRequestInventory(host.State.Local.StarPort);
                Assert.Equal(StarPortId, host.Server.Expect(-39).GetInt());
                host.State.DoRequestInventory(host.State.Local.Garrison);
                Assert.Equal(GarrisonId, host.Server.Expect(-39).GetInt());
                host.State.DoRequestStats(host.State.MyPlayer);
                Assert.Equal(TestHost.PlayerId, host.Server.Expect(-40).GetInt());

                // A null ship or player sends nothing.
                host.State.DoRequestInventory((Ship)null);
                host.State.DoRequestStats(null);
                Assert.Empty(host.Sent());

                // A new message 7 for ship 70 fills its inventory in place, and the lookup still
                // returns the same instance.
                host.Push(7, b => Wire.Ship(b, OtherShipId, 200, inventory: new[] { Rare, Plain }));
                Assert.Equal(new[] { Rare, Plain }, other.Inventory);
                Assert.Same(other, host.State.Entities.Get<Entity>(OtherShipId));
            }
        }
    }
}
