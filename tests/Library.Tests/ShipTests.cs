/*
 * Tests buying and swapping ships, and the stats a ship derives from its class, technology, XP and
 * fitted items. LogIn starts each session at a friendly planet and pushes the currency balances
 * and the owned ship classes. It then drains the sent requests and clears the events, so each test
 * sees only its own traffic. Buy goes through the confirmation popup and reports its title and
 * text together with the requests sent after accepting. MoveTo replaces the location's entities,
 * which is how tests leave the friendly planet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    public class ShipTests
    {
        private static readonly Action<IByteBuffer> Earth = Wire.Planet(0); // friendly by its id; a COLONY
        /// <summary>
        /// Planet 4001, where purchases and swaps are refused as not at a friendly planet.
        /// </summary>
        private static readonly Action<IByteBuffer> EnemyPlanet = Wire.Planet(4001, 9);

        private static TestHost LogIn(int credits, int blackDollars, int rewardHundredths, int combatPoints, params ShipClass[] owned)
        {
            var host = new TestHost();
            host.LogIn(Earth);
            // Message 25 carries the balances in this order: credits, BlackDollars, reward points
            // in hundredths, combat points. For example, 1250 hundredths later shows as 12.5
            // reward points.
            host.Push(25, b =>
            {
                b.Write(credits);
                b.Write(blackDollars);
                b.Write(rewardHundredths);
                b.Write(combatPoints);
                b.Write((sbyte)0);
            });
            // Message 27 lists the owned ship classes as a count followed by one byte per class.
            host.Push(27, b =>
            {
                b.Write((sbyte)owned.Length);
                foreach (ShipClass ship in owned)
                    b.Write((sbyte)ship);
            });
            // Reading Sent() drains the requests the login produced, so later Sent() calls show
            // only what the test caused.
            host.Sent();
            host.Events.Clear();
            return host;
        }

        private static void MoveTo(TestHost host, params Action<IByteBuffer>[] entities)
        {
            host.Push(6, b => Wire.Location(b, 39, 39, entities));
        }

        // Buys, checks that nothing goes out before the player accepts, then accepts; returns
        // the confirmation and what reached the server.
        private static string Buy(TestHost host, ShipClass ship, CurrencyType currency)
        {
            host.Events.Clear();
            host.State.DoBuyShip(ship, currency);
            var ask = host.Last<AcceptDeclineWindowEventArgs>();
            Assert.Empty(host.Sent());
            host.State.Net.Send(ask.Accept);
            return ask.Title + ": " + ask.Text + " => " + string.Join(",", host.Sent());
        }

        [Fact]
        public void BuyingABattleshipForCreditsAtAFriendlyPlanetSendsBuyShip()
        {
            using (var host = LogIn(600000, 0, 0, 0))
                Assert.Equal("Ship - Unlock - Battleship: Unlock the Battleship for $500,000 Credits => -35:Battleship:False",
                    Buy(host, ShipClass.Battleship, CurrencyType.Credits));
        }

        [Fact]
        public void EachCurrencySendsItsOwnRequest()
        {
            using (var host = LogIn(0, 30000, 50000, 20000))
            {
                // The Destroyer in BlackDollars uses the same -35 request with True, while the
                // Wyrd Reaper goes out as -38 with a number.
                Assert.EndsWith("Unlock the Destroyer for 600 BlackDollars => -35:Destroyer:True", Buy(host, ShipClass.Destroyer, CurrencyType.BlackDollars));
                Assert.EndsWith("Unlock the Wyrd Reaper for 25,000 BlackDollars => -38:5", Buy(host, ShipClass.WyrdReaper, CurrencyType.BlackDollars));
                // 50000 hundredths is 500.0 reward points, exactly the Flayer's price. Reward and
                // combat points are spent by a -2 request carrying an :UNLOCK command with the
                // pilot and the ship, on SECTOR.
                Assert.EndsWith("Unlock the Flayer for 500.0 :REWARD Points => -2::UNLOCK Pilot Flayer:SECTOR:", Buy(host, ShipClass.Flayer, CurrencyType.RewardPoints));
                Assert.EndsWith("Unlock the Wyrd Terminus for 20,000 :COMBAT Points => -2::UNLOCK Pilot WyrdTerminus:SECTOR:", Buy(host, ShipClass.WyrdTerminus, CurrencyType.CombatPoints));
            }
        }

        [Fact]
        public void RefusalsShowTheirMessageAndSendNothing()
        {
            using (var host = LogIn(1000, 0, 1250, 100, ShipClass.Frigate))
            {
                Action<ShipClass, CurrencyType> buy = (s, c) => host.State.DoBuyShip(s, c);
                buy(ShipClass.Corvette, CurrencyType.Credits); // the current ship: nothing
                buy(ShipClass.Frigate, CurrencyType.Credits); // owned: nothing
                // The Flayer can't be bought with credits, the Titan needs a more advanced planet,
                // and the Cruiser costs more than the 1,000 credits held.
                foreach (var ship in new[] { ShipClass.Flayer, ShipClass.Titan, ShipClass.Cruiser })
                    buy(ship, CurrencyType.Credits);
                buy(ShipClass.Shuttle, CurrencyType.RewardPoints);
                buy(ShipClass.Shuttle, CurrencyType.CombatPoints);
                buy(ShipClass.Cruiser, CurrencyType.BlackDollars);
                buy(ShipClass.Devastator, CurrencyType.RewardPoints);
                buy(ShipClass.Annihilator, CurrencyType.CombatPoints);
                MoveTo(host, EnemyPlanet);
                buy(ShipClass.Battleship, CurrencyType.Credits);
                buy(ShipClass.Despoiler, CurrencyType.CombatPoints);

                // Popups appear in call order. The current and the owned ship raise none, which is
                // why twelve calls give ten messages.
                Assert.Equal(new[]
                {
                    "The Flayer can not be purchased with Credits!",
                    "This planet is not advanced enough to build that!",
                    "The Cruiser costs $250,000 Credits!\nYou only have $1,000...",
                    "The Shuttle can not be purchased with Reward Points!\nType :REWARD in chat for details!",
                    "The Shuttle can not be purchased with Combat Points!\nType :COMBAT in chat for details!",
                    "The Cruiser costs 1,250 BlackDollars!\nYou don't have any!\nYou may buy more with the BlackDollar button!",
                    "The Devastator costs 1,000 Reward Points!\nYou only have 12.5...\nType :REWARD in chat for details!",
                    "The Annihilator costs 10,000 Combat Points!\nYou only have 100...\nType :COMBAT in chat for details!",
                    "You may only do that at a friendly planet!",
                    "You may only do that at a friendly planet!",
                }, host.Events.OfType<PopupWindowEventArgs>().Select(e => e.Text));
                Assert.Empty(host.Events.OfType<AcceptDeclineWindowEventArgs>());
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void CanBuyShipAgreesWithDoBuyShipEverywhere()
        {
            using (var host = LogIn(1000000, 15000, 75000, 5000, ShipClass.Frigate))
            {
                int yes = 0;
                // Three places: the friendly planet, the other planet, and a location with no
                // entities at all.
                foreach (var place in new[] { new[] { Earth }, new[] { EnemyPlanet }, new Action<IByteBuffer>[0] })
                {
                    MoveTo(host, place);
                    foreach (ShipClass ship in Enum.GetValues(typeof(ShipClass)))
                        foreach (CurrencyType currency in Enum.GetValues(typeof(CurrencyType)))
                        {
                            host.Events.Clear();
                            bool can = host.State.CanBuyShip(ship, currency);
                            host.State.DoBuyShip(ship, currency);
                            bool asked = host.Events.OfType<AcceptDeclineWindowEventArgs>().Any();
                            // CanBuyShip must predict exactly when DoBuyShip asks for
                            // confirmation, for every ship, currency and place.
                            Assert.True(can == asked, ship + " for " + currency + ": CanBuyShip " + can);
                            if (can)
                                yes++;
                        }
                }
                Assert.Equal(14 + 9 + 9, yes); // credits 5, BlackDollars 6, reward 2, combat 1 at Earth; 3, 4, 2, 0 elsewhere
            }
        }

        [Fact]
        public void SwapShipsNeedsAnOwnedShipAtAFriendlyPlanetAndTheSkinIsSentWhenItChanges()
        {
            using (var host = LogIn(0, 0, 0, 0, ShipClass.Frigate))
            {
                // Swapping to an owned ship at a friendly planet sends -33 with the class and
                // announces the change in chat.
                host.State.DoSwapShips(ShipClass.Frigate, 0);
                Assert.Equal("[g]Changing to the Frigate...", host.Events.OfType<ChatEventArgs>().Last().Text);
                Assert.Equal(new[] { "-33:Frigate" }, host.Sent());

                host.State.DoSwapShips(ShipClass.Cruiser, 3); // not owned: only the skin
                // The skin goes out as -34 with the skin number followed by seven zeros, and it is
                // stored on the player at once.
                Assert.Equal(new[] { "-34:3:0:0:0:0:0:0:0" }, host.Sent());
                Assert.Equal(3, host.State.MyPlayer.ShipSkin);

                host.State.DoSwapShips(ShipClass.Corvette, 3); // the current ship, the same skin
                MoveTo(host, EnemyPlanet);
                host.State.DoSwapShips(ShipClass.Frigate, 3);
                // The same ship with the same skin sends nothing, and so does an owned ship away
                // from a friendly planet.
                Assert.Empty(host.Sent());
            }
        }

        // A ship with technology, XP and the seven slots (null for empty).
        private static void Fitted(IByteBuffer b, int id, ShipClass shipClass, int xp, Technology tech, params EquipmentItem[] slots)
        {
            Wire.Header(b, EntityType.SHIP, id);
            b.Write((short)100);
            b.Write(TestHost.PlayerId + id);
            b.Write(short.MinValue);
            b.Write(short.MinValue);
            // A bool says whether a technology block follows, so a ship with no technology writes
            // only false.
            b.Write(tech != null);
            if (tech != null)
                tech.Write(b);
            b.Write((sbyte)shipClass);
            for (int i = 0; i < 5; i++)
                b.Write((sbyte)1);
            b.Write(false);
            b.Write(xp);
            // Always seven slots. Missing or null slots are written as ItemType.NULL so that the
            // fields after them stay aligned.
            for (int i = 0; i < 7; i++)
            {
                if (i < slots.Length && slots[i] != null)
                    slots[i].Write(b);
                else
                    b.Write((sbyte)ItemType.NULL);
            }
            b.Write((sbyte)0);
        }

        [Fact]
        public void DerivedStatsComeFromClassTechnologyXpAndItems()
        {
            using (var host = LogIn(0, 0, 0, 0))
            {
                var tech = new Technology { AdvancedHulls = true, AdvancedStorage = true, AdvancedEngines = true, Evasion = true };
                var storage = StorageCache.Get(StorageClass.CARGO_BAY, 10, ItemRarity.COMMON, 100, false, false);
                var engine = EngineCache.Get(EngineClass.STEALTH, ItemRarity.RARE, 100, false, false);
                // Ship 2001 is a Corvette with 8100 XP, the storage in the third slot and the
                // engine in the fifth. Ship 2002 is a Wyrd Assassin with no technology, XP or
                // items.
                host.Push(7, b => Fitted(b, 2001, ShipClass.Corvette, 8100, tech, null, null, storage, null, engine));
                host.Push(7, b => Fitted(b, 2002, ShipClass.WyrdAssassin, 0, null));

                var a = host.State.Entities.Get<Ship>(2001);
                Assert.Equal(3.7f, a.Level, 3); // sqrt(12.25 + 8 + 8100 / 5) = 40.5
                Assert.Equal(1400 + 11 + 310, a.MaxHull);
                Assert.Equal(10 + 10 + 30, a.ResourceCapacity);
                // The expected values are sums of parts, here 8000 + 150 - 1000 = 7150 ms.
                Assert.Equal(8000 + 150 - 1000, a.MoveSpeedMS);
                // 0.37 + 5 + 5 + 3 = 13.37, compared to three decimal places.
                Assert.Equal(0.37f + 5 + 5 + 3, a.EvasionChance, 3);
                Assert.Equal(13, a.MaxEP);
                // Ten less than MaxEP of 13.
                Assert.Equal(3, a.AvailableEP);
                Assert.Equal(3, a.StealthPower);

                var b2 = host.State.Entities.Get<Ship>(2002);
                Assert.Equal(1400, b2.MaxHull);
                Assert.Equal(8300, b2.MoveSpeedMS);
                Assert.Equal(36, b2.MaxEP);
                Assert.Equal(4, b2.StealthPower);
                Assert.Equal(90000, b2.HarvestSpeedMS);
            }
        }
    }
}
