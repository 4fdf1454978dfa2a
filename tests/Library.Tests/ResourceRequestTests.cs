/*
 * Exercises the GameState request methods for harvest, loot, resource trade, repair and
 * development. Each test logs in with extra entities written into the login and calls a method. It
 * then reads the outgoing request with host.Next by its code, or reads the refusal texts from
 * host.Alerts when the client rejects the call locally. Amounts are clamped to the holdings in the
 * class summary, the capacity of 10 and the bank before they are written.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// Own ship holds 5 organics, 4 gas, 5 metals, 2 radioactives, 1 dark matter; capacity 10.
    /// </summary>
    public class ResourceRequestTests
    {
        /// <summary>
        /// Ids for entities added at login; each test uses only the ones it creates.
        /// </summary>
        private const int AsteroidId = 2500, CargoId = 2600, StarPortId = 2700, PlanetId = 2100, GarrisonId = 2200;
        private const int OtherId = 3000, FullId = 3100;

        /// <summary>
        /// Reads count signed bytes in order, one per resource type.
        /// </summary>
        private static sbyte[] Bytes(IByteBuffer input, int count)
        {
            return Enumerable.Range(0, count).Select(i => input.Get()).ToArray();
        }

        private static void SetBank(TestHost host, int credits, int blackDollars)
        {
            // Bank fields in order: credits, BlackDollars, then two ints and a byte left at 0.
            host.Push(25, b => { b.Write(credits); b.Write(blackDollars); b.Write(0); b.Write(0); b.Write((sbyte)0); });
        }

        private static void SetMyMetals(TestHost host, sbyte metals)
        {
            // Re-sends the own ship with a new metals count and leaves the other fields at the
            // Wire.Ship defaults.
            host.Push(7, b => Wire.Ship(b, TestHost.ShipId, TestHost.PlayerId, metals: metals));
        }

        [Fact]
        public void HarvestSendsTheAsteroidAndShowHarvestRaisesTheEvent()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Asteroid(AsteroidId));
                host.State.DoHarvest(host.State.Entities.Get<Asteroid>(AsteroidId));
                // The harvest request carries only the asteroid id.
                Assert.Equal(AsteroidId, host.Next(-7).GetInt());

                // The server notice, own ship id then asteroid id, raises HarvestEventArgs with
                // colour-tagged names. HarvestStatus stays null because no cooldown runs.
                host.Push(12, b => { b.Write(TestHost.ShipId); b.Write(AsteroidId); });
                Assert.Equal("[g]Pilot's Corvette[-] harvests [w]Metal Asteroid[-]!", host.Last<HarvestEventArgs>().ToString());
                Assert.Null(host.State.HarvestStatus);
            }
        }

        [Fact]
        public void HarvestIsRefusedWhileTheCooldownRuns()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Asteroid(AsteroidId));
                var asteroid = host.State.Entities.Get<Asteroid>(AsteroidId);
                // A harvest cooldown (index 3) of 9400 ms shows as 9s.
                host.Push(28, b => { b.Write((sbyte)3); b.Write(9400); });
                Assert.Equal("Next Harvest in 9s", host.State.HarvestStatus);
                // While the cooldown runs, DoHarvest gives an alert with the remaining seconds.
                host.State.DoHarvest(asteroid);
                Assert.Equal(new[] { "[y]Harvest Failed - Wait 9 seconds!" }, host.Alerts());

                // Resetting the cooldown to 0 lets the same call send the asteroid id.
                host.Push(28, b => { b.Write((sbyte)3); b.Write(0); });
                host.State.DoHarvest(asteroid);
                Assert.Equal(AsteroidId, host.Next(-7).GetInt());
            }
        }

        [Fact]
        public void LootSendsTheCargo()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Cargo(CargoId, ResourceType.METAL, 3));
                host.State.DoLoot(host.State.Entities.Get<CargoEntity>(CargoId));
                Assert.Equal(CargoId, host.Next(-6).GetInt());
            }
        }

        [Fact]
        public void LootOfWhatCannotBeLootedSaysStorageIsFull()
        {
            using (var host = new TestHost())
            {
                // Four cargoes: 3 metal, 0 gas, a money cargo with both fields 0, and 2 gas.
                host.LogIn(Wire.Cargo(CargoId, ResourceType.METAL, 3), Wire.Cargo(CargoId + 1, ResourceType.GAS, 0),
                    b => { Wire.Header(b, EntityType.CARGO_MONEY, CargoId + 2); b.Write(0); b.Write(0); },
                    Wire.Cargo(CargoId + 3, ResourceType.GAS, 2));
                // Metals at 10 reach the capacity, so more metal cannot be looted, while gas at 4
                // still has room for 2.
                SetMyMetals(host, 10);
                Func<int, CargoEntity> get = id => host.State.Entities.Get<CargoEntity>(id);
                host.State.DoLoot(get(CargoId));
                host.State.DoLoot(get(CargoId + 1));
                host.State.DoLoot(get(CargoId + 2));
                // Null, the empty gas cargo and the empty money cargo all get the same
                // storage-full text as the full metal hold.
                host.State.DoLoot(null);
                Assert.Equal(Enumerable.Repeat("[y]Loot Failed - Storage is full!", 4), host.Alerts());

                host.State.DoLoot(get(CargoId + 3));
                Assert.Equal(CargoId + 3, host.Next(-6).GetInt());
            }
        }

        [Fact]
        public void JettisonAndTransferClampAmountsToHoldings()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.ShipOf(OtherId, 300));
                GameState s = host.State;
                s.DoResourcesJettison(0, -1, 0, 0, 0);
                // Amounts clamp to holdings: 100 organics become the 5 held, -3 gas becomes 0, and
                // 9 radioactives become the 2 held.
                s.DoResourcesJettison(100, -3, 2, 9, 1);
                Assert.Equal(new sbyte[] { 5, 0, 2, 2, 1 }, Bytes(host.Next(-14), 5));

                s.DoResourcesTransfer(null, 1, 1, 1, 1, 1);
                // The same clamping happens here: 100 gas becomes the 4 held, -2 becomes 0 and 5
                // dark matter becomes the 1 held.
                s.DoResourcesTransfer(s.Entities.Get<Ship>(OtherId), 1, 100, 0, -2, 5);
                var input = host.Next(-15);
                Assert.Equal(new sbyte[] { 1, 4, 0, 0, 1 }, Bytes(input, 5));
                // The target ship id follows the five amounts.
                Assert.Equal(OtherId, input.GetInt());
            }
        }

        [Fact]
        public void SellAllButMetalsAndBuyUpToCapacityAtAStarPort()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.StarPort(StarPortId));
                // Each request as "ResourceType:amount".
                Func<sbyte, int, string> read = (id, n) => string.Join(" ",
                    Enumerable.Range(0, n).Select(i => { var input = host.Next(id); return input.Get() + ":" + input.Get(); }));
                // Sell-all sends one request for each held resource, types 1 to 5, each with the
                // whole amount.
                host.State.DoResourcesSellAll();
                Assert.Equal("1:5 2:4 3:5 4:2 5:1", read(-16, 5));
                // Type 3 (metals) is left out.
                host.State.DoResourcesSellAllExceptMetals();
                Assert.Equal("1:5 2:4 4:2 5:1", read(-16, 4));
                // Buy (100, 3, 0, 8, -1) becomes 1:5 2:3 4:8. 100 organics are cut to the 5 that
                // fit beside the 5 held, 3 gas fit beside 4, 8 radioactives fit beside 2, and the
                // zero and negative amounts send nothing.
                host.State.DoResourcesBuy(100, 3, 0, 8, -1);
                Assert.Equal("1:5 2:3 4:8", read(-17, 3));
            }
        }

        [Fact]
        public void NoResourceTradeWithoutAStarPort()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Sell and buy need a star port, but jettison does not, and its request carries
                // the 1 organic.
                host.State.DoResourcesSellAll();
                host.State.DoResourcesSell(1, 1, 1, 1, 1);
                host.State.DoResourcesBuy(1, 1, 1, 1, 1);
                host.State.DoResourcesJettison(1, 0, 0, 0, 0);
                Assert.Equal(new sbyte[] { 1, 0, 0, 0, 0 }, Bytes(host.Next(-14), 5));
            }
        }

        [Fact]
        public void RepairSendsTheDamagedTarget()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.ShipOf(OtherId, 300));
                host.State.DoRepair(host.State.Entities.Get<Ship>(OtherId));
                Assert.Equal(OtherId, host.Next(-8).GetInt());
            }
        }

        [Fact]
        public void RepairRefusalsAndTheGrappledTargetThatSkipsThem()
        {
            using (var host = new TestHost())
            {
                // Ship 3100 at hull 1400 is what the refusal below treats as fully repaired.
                host.LogIn(Wire.ShipOf(OtherId, 300), b => Wire.Ship(b, FullId, 301, hull: 1400));
                GameState s = host.State;
                // The three refusals come in order: null target, full hull, then no metal after
                // metals drop to 0.
                s.DoRepair(null);
                s.DoRepair(s.Entities.Get<Ship>(FullId));
                SetMyMetals(host, 0);
                s.DoRepair(s.Entities.Get<Ship>(OtherId));
                Assert.Equal(new[]
                {
                    "[y]Repair Failed - Invalid target!",
                    "[y]Repair Failed - Already fully repaired!",
                    "[y]Repair Failed - Requires at least 1 Metal!",
                }, host.Alerts());

                // An attack notice of type GRAPPLE from the own ship on the full ship lets the
                // repair go out despite the full hull.
                host.Push(11, b => { b.Write(TestHost.ShipId); b.Write(FullId); b.Write((short)0); b.Write((sbyte)AttackEventType.GRAPPLE); });
                s.DoRepair(s.Entities.Get<Ship>(FullId));
                Assert.Equal(FullId, host.Next(-8).GetInt());
            }
        }

        [Fact]
        public void RepairAtTheStarPortNeedsOneAndCredits()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.StarPort(StarPortId));
                // A null star port and then zero credits are refused in that order; after SetBank
                // gives 1 credit, the request goes out.
                host.State.DoRepairWith(null);
                host.State.DoRepairWith(host.State.Local.StarPort);
                Assert.Equal(new[]
                {
                    "[y]Repair Failed - There is no starport nearby!",
                    "[y]Repair Failed - Requires at least $1 Credit!",
                }, host.Alerts());

                SetBank(host, 1, 0);
                host.State.DoRepairWith(host.State.Local.StarPort);
                host.Next(-9);
            }
        }

        [Fact]
        public void DevelopWithAResourceSendsItAndClearsTheHolding()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Planet(PlanetId));
                var planet = host.State.Entities.Get<Planet>(PlanetId);
                // Developing the own ship is refused, so the first request read names the planet.
                host.State.DoDevelopment(host.State.MyShip, ResourceType.GAS);
                host.State.DoDevelopment(planet, ResourceType.METAL);
                var input = host.Next(-12);
                Assert.Equal(PlanetId, input.GetInt());
                Assert.Equal((sbyte)ResourceType.METAL, input.Get());
                // Sending metals for development zeroes the held metals at once, before any server
                // reply.
                Assert.Equal(0, host.State.MyShip.Metals);

                // With metals now 0 this METAL call is refused, so the GAS call is the one read.
                host.State.DoDevelopment(planet, ResourceType.METAL);
                host.State.DoDevelopment(planet, ResourceType.GAS);
                input = host.Next(-12);
                Assert.Equal(PlanetId, input.GetInt());
                Assert.Equal((sbyte)ResourceType.GAS, input.Get());
            }
        }

        [Fact]
        public void DevelopWithBlackDollarsStaysWithinTheBalance()
        {
            using (var host = new TestHost())
            {
                host.LogIn(Wire.Garrison(GarrisonId));
                var garrison = host.State.Entities.Get<Garrison>(GarrisonId);
                // With a balance of 1000 BlackDollars, 0 and 1001 are refused and the own ship is
                // no valid target, so only the exact 1000 is sent.
                SetBank(host, 0, 1000);
                host.State.DoDevelopment(garrison, 0);
                host.State.DoDevelopment(garrison, 1001);
                host.State.DoDevelopment(host.State.MyShip, 10);
                host.State.DoDevelopment(garrison, 1000);
                var input = host.Next(-13);
                Assert.Equal(GarrisonId, input.GetInt());
                Assert.Equal(1000, input.GetInt());
            }
        }
    }
}
