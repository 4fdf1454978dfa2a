/*
 * Drives the client's auction handling through a TestHost. Pushed server messages create, update
 * and remove one auction. Each DoAuction call must either send its request after a confirmation or
 * do nothing at all. The watch list must follow whether the player sells the auction or has bid on
 * it. Start sets the money and introduces the two other players, then clears the events, so each
 * assertion sees only what its own test caused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace Library.Tests
{
    public class AuctionTests
    {
        /// <summary>
        /// Seller and Rival are player IDs that Start announces with message 21, so auction texts
        /// can show their names. AuctionId is the one auction every test works on.
        /// </summary>
        private const int Seller = 200, Rival = 300, AuctionId = 900;
        /// <summary>
        /// The tests expect ArmorCache to hand back this very instance for these arguments: the
        /// auction's item and the item read back from a request are compared with Assert.Same.
        /// </summary>
        private static readonly EquipmentItem Rare = ArmorCache.Get(ArmorClass.COMPOSITE_HULL, 5, ItemRarity.RARE, 80, false, false);

        /// <summary>
        /// Logs in and pushes the ship with its inventory (message 7). Then it pushes the money
        /// (message 25: credits, then black dollars, the rest zero) and both other players (message
        /// 21). Events are cleared last so setup messages never reach an assertion.
        /// </summary>
        private static TestHost Start(int credits, int blackDollars, params EquipmentItem[] inventory)
        {
            var host = new TestHost();
            host.LogIn();
            host.Push(7, b => Wire.Ship(b, TestHost.ShipId, TestHost.PlayerId, inventory: inventory));
            host.Push(25, b =>
            {
                b.Write(credits); b.Write(blackDollars); b.Write(0); b.Write(0); b.Write((sbyte)0);
            });
            host.Push(21, b => Wire.Player(b, Seller, "Seller", short.MinValue, CorpRankType.Recruit, -1, -1));
            host.Push(21, b => Wire.Player(b, Rival, "Rival", short.MinValue, CorpRankType.Recruit, -1, -1));
            host.Events.Clear();
            return host;
        }

        /// <summary>
        /// Pushes message 19, which creates AuctionId or updates the ClientAuction already held for
        /// it. The fields are the item, owner, current bid, buyout, a short 5 and the bidder;
        /// int.MinValue as the bidder means nobody has bid yet.
        /// </summary>
        private static void CreateAuction(TestHost host, int owner, int bid, int buyout, int bidder = int.MinValue)
        {
            host.Push(19, b =>
            {
                b.Write(AuctionId);
                Rare.Write(b);
                b.Write(owner); b.Write(bid); b.Write(buyout); b.Write((short)5); b.Write(bidder);
            });
        }

        // The library only writes the watch list, it never reads it, so its set is read here.
        internal static bool Watched(TestHost host, int auctionId)
        {
            var field = typeof(AuctionWatchList).GetField("_auctions", BindingFlags.NonPublic | BindingFlags.Instance);
            var auctions = (Dictionary<sbyte, HashSet<int>>)field.GetValue(host.State.MySettings.AuctionWatch);
            HashSet<int> ids;
            // An ID counts as watched only if it is in the set kept for the server the host is
            // logged into; a missing server entry means not watched.
            return auctions.TryGetValue(host.State.Login.ServerID, out ids) && ids.Contains(auctionId);
        }

        [Fact]
        public void EachPageIsRequestedOnce()
        {
            using (var host = Start(0, 0))
            {
                host.State.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.RARE);
                host.State.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.RARE);
                // A NULL type or a NULL rarity sends nothing, and the repeated WEAPON/RARE call
                // above is dropped because that page was already asked for.
                host.State.DoAuctionRequestPage(ItemType.NULL, ItemRarity.RARE);
                host.State.DoAuctionRequestPage(ItemType.WEAPON, ItemRarity.NULL);
                host.State.DoAuctionRequestPage(ItemType.SPECIAL, ItemRarity.ULTIMATE);

                var page = host.Server.Expect(-28);
                Assert.Equal(new sbyte[] { (sbyte)ItemType.WEAPON, (sbyte)ItemRarity.RARE }, new[] { page.Get(), page.Get() });
                page = host.Server.Expect(-28);
                Assert.Equal(new sbyte[] { (sbyte)ItemType.SPECIAL, (sbyte)ItemRarity.ULTIMATE }, new[] { page.Get(), page.Get() });
                // Only the two distinct, fully set pages were sent; the repeat and the NULL
                // filters produced no request.
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void BidAndBuyOutAnotherPlayersAuction()
        {
            using (var host = Start(100000, 60))
            {
                CreateAuction(host, Seller, 1000, 50000);
                Assert.Equal("Auction Updated! [b][Composite Hull V][-] 80% - Seller: Seller - Bid: $1,000 - Buyout: $50,000",
                    host.Last<AuctionUpdatedEventArgs>().ToString());
                ClientAuction auction = host.State.Auctions.Get(AuctionId);
                Assert.Same(Rare, auction.Item);
                // Neither selling nor bidding yet, so the auction is not on the watch list.
                Assert.False(Watched(host, AuctionId));

                // ask holds the confirmation prompt's Title and Text. With nobody bidding yet, the
                // bid offered is the minimum bid itself, 1000, and it reaches the wire after
                // confirmation.
                var ask = ItemRequestTests.Confirm(host, () => host.State.DoAuctionBid(auction));
                Assert.Equal("Rare [Composite Hull V] 80%\nBid $1,000 Credits", ask.Text);
                var bid = host.Server.Expect(-29);
                Assert.Equal(new[] { AuctionId, 1000 }, new[] { bid.GetInt(), bid.GetInt() });
                // The server names me the bidder: from then on the auction is watched.
                CreateAuction(host, Seller, 1000, 50000, TestHost.PlayerId);
                Assert.EndsWith(" - Bid: $1,000 by Pilot - Buyout: $50,000", host.Last<AuctionUpdatedEventArgs>().ToString());
                Assert.True(Watched(host, AuctionId));

                // Once someone has bid, the next bid is 5% higher.
                CreateAuction(host, Seller, 2000, 50000, Rival);
                // The update from message 19 changed the existing ClientAuction in place, so the
                // auction variable still holds the current bid.
                Assert.Same(auction, host.State.Auctions.Get(AuctionId));
                ItemRequestTests.Confirm(host, () => host.State.DoAuctionBid(auction));
                bid = host.Server.Expect(-29);
                // Worked number: Rival's 2000 plus 5% gives 2000 * 1.05 = 2100.
                Assert.Equal(new[] { AuctionId, 2100 }, new[] { bid.GetInt(), bid.GetInt() });

                // Each currency asks again and sends -30 with the auction ID, and a bool that is
                // true only for black dollars. ask keeps the last prompt, the black-dollar one,
                // which is checked after the loop.
                foreach (var currency in new[] { CurrencyType.Credits, CurrencyType.BlackDollars })
                {
                    ask = ItemRequestTests.Confirm(host, () => host.State.DoAuctionBuyout(auction, currency));
                    var buyout = host.Server.Expect(-30);
                    Assert.Equal(AuctionId, buyout.GetInt());
                    Assert.Equal(currency == CurrencyType.BlackDollars, buyout.GetBool());
                }
                // The $50,000 buyout is offered as 51 black dollars; the next test holds 50 and is
                // refused.
                Assert.EndsWith("\nBuyout for 51 BlackDollars", ask.Text);
            }
        }

        [Fact]
        public void BidAndBuyoutNeedTheMoneyAndSomeoneElsesAuction()
        {
            // 40,000 credits and 50 black dollars are each just short of what this auction asks
            // for.
            using (var host = Start(40000, 50))
            {
                CreateAuction(host, Seller, 45000, 50000);
                ClientAuction auction = host.State.Auctions.Get(AuctionId);
                // These events are cleared again before the checks, so for this first group only
                // host.Sent() shows that none of the calls sent a request.
                host.Events.Clear();
                host.State.DoAuctionBid(auction);                                   // 45,000 > 40,000 Credits
                host.State.DoAuctionBuyout(auction, CurrencyType.Credits);
                host.State.DoAuctionBuyout(auction, CurrencyType.BlackDollars);      // 51 > 50
                host.State.DoAuctionBuyout(auction, CurrencyType.RewardPoints);
                host.State.DoAuctionCancel(auction);                                 // not the seller

                // The same auction is now owned by the player. Bidding on or buying out an own
                // auction is refused without any event or request.
                CreateAuction(host, TestHost.PlayerId, 100, 500);
                host.Events.Clear();
                host.State.DoAuctionBid(auction);
                host.State.DoAuctionBuyout(auction, CurrencyType.Credits);
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());
            }
        }

        [Fact]
        public void OwnAuctionIsWatchedCancelledAndRemoved()
        {
            using (var host = Start(0, 0))
            {
                // An own auction is watched as soon as it arrives. A buyout of 0 means none, which
                // is why the closed text below shows no buyout.
                CreateAuction(host, TestHost.PlayerId, 1000, 0);
                Assert.True(Watched(host, AuctionId));
                ClientAuction auction = host.State.Auctions.Get(AuctionId);

                var ask = ItemRequestTests.Confirm(host, () => host.State.DoAuctionCancel(auction));
                Assert.Equal("Item - Auction - Cancel", ask.Title);
                Assert.Equal(AuctionId, host.Server.Expect(-31).GetInt());

                // Cancelling is over once someone has bid.
                CreateAuction(host, TestHost.PlayerId, 1000, 0, Rival);
                host.Events.Clear();
                host.State.DoAuctionCancel(auction);
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());

                // Message 20 removes the auction. It raises AuctionRemovedEventArgs with the last
                // known state, and takes the auction off the watch list and out of
                // host.State.Auctions, as the null from Remove shows.
                host.Push(20, b => b.Write(AuctionId));
                Assert.Equal("Auction Closed! [b][Composite Hull V][-] 80% - Seller: Pilot - Bid: $1,000",
                    host.Last<AuctionRemovedEventArgs>().ToString());
                Assert.False(Watched(host, AuctionId));
                Assert.Null(host.State.Auctions.Remove(AuctionId));

                host.Events.Clear();
                // Removing an ID that is no longer held is ignored and raises no event.
                host.Push(20, b => b.Write(AuctionId));
                Assert.Empty(host.Events);
            }
        }

        [Fact]
        public void PostAsksWithBidAndBuyout()
        {
            // 1591 credits is exactly the posting fee for this item, the smallest amount that lets
            // the post go through.
            using (var host = Start(1591, 0, Rare))
            {
                var ask = ItemRequestTests.Confirm(host, () => host.State.DoAuctionPost(Rare, 1000, 5000));
                Assert.Equal("Item - Auction - Sell", ask.Title);
                Assert.Equal("Rare [Composite Hull V] 80%\nBid: $1,000 - Buyout: $5,000", ask.Text);
                // The -32 payload reads back as the item first, then the bid and the buyout in
                // that order.
                var post = host.Server.Expect(-32);
                Assert.Same(Rare, EquipmentItem.Execute(post));
                Assert.Equal(new[] { 1000, 5000 }, new[] { post.GetInt(), post.GetInt() });

                // A buyout of 0 is shown in the prompt as NONE.
                ask = ItemRequestTests.Confirm(host, () => host.State.DoAuctionPost(Rare, 9000, 0));
                Assert.EndsWith("Bid: $9,000 - Buyout: NONE", ask.Text);
            }
        }

        [Fact]
        public void PostRefusals()
        {
            // noDrop differs from Rare only by its first bool flag being true; common is a
            // COMMON-rarity hull.
            var noDrop = ArmorCache.Get(ArmorClass.DIAMOND_ARMOR, 2, ItemRarity.RARE, 70, true, false);
            var common = ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.COMMON, 100, false, false);
            using (var host = Start(1590, 0, Rare, noDrop, common))
            {
                host.State.DoAuctionPost(Rare, 1000, 5000);  // the fee is $1,591
                // Raising credits to 5000 gets the next post past the fee. Only its bid above the
                // buyout (6000 > 5000) is refused.
                host.Push(25, b => { b.Write(5000); b.Write(0); b.Write(0); b.Write(0); b.Write((sbyte)0); });
                host.State.DoAuctionPost(Rare, 6000, 5000);
                // These two refusals show up as chat alerts, one per call and in call order, with
                // the fixed texts below.
                var alerts = host.Events.OfType<ChatEventArgs>().Select(e => e.ToString());
                Assert.Equal(new[]
                {
                    "[y][y]Request Failed - Auction posting fee is $1,591 Credits!",
                    "[y][y]Request Failed - Minimum bid may not be higher than the buyout!",
                }, alerts);

                host.Events.Clear();
                host.State.DoAuctionPost(noDrop, 100, 0);  // no-drop items can not be auctioned
                // A COMMON item is refused silently. So is a RARE hull that is not in the
                // inventory given to Start. None of these three calls raises an event or sends
                // anything.
                host.State.DoAuctionPost(common, 100, 0);
                host.State.DoAuctionPost(ArmorCache.Get(ArmorClass.TITANIUM_HULL, 3, ItemRarity.RARE, 100, false, false), 100, 0);
                Assert.Empty(host.Events);
                Assert.Empty(host.Sent());
            }
        }
    }
}
