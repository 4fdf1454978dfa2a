/*
 * Checks rules the client model derives: relation and leadership from corporation and alliance
 * membership, auction permissions from the bank balance and the bidder, and cooldown timers from
 * their server messages. Small helpers wrap the pushes for players, corporations and auctions, so
 * each test sets up its scene in a few lines. A repeat push for an existing id updates the object
 * already held, as the later asserts on earlier references show.
 */
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using Xunit;

namespace Library.Tests
{
    public class ModelRulesTests
    {
        /// <summary>
        /// Sentinel id meaning no corporation or alliance, as the corporation that leaves its
        /// alliance shows.
        /// </summary>
        private const short None = short.MinValue;
        /// <summary>
        /// Ids of other players; they also appear as auction owners and bidders.
        /// </summary>
        private const int Bob = 200, Ann = 201;

        private static void Player(TestHost host, int id, string name, short corp, CorpRankType rank)
        {
            // Every player made by this helper sits at 39,39.
            host.Push(21, b => Wire.Player(b, id, name, corp, rank, 39, 39));
        }

        /// <summary>
        /// Defaults of x -1 and y 0 give a corporation no location: corporation 6 keeps them and
        /// its Location is null.
        /// </summary>
        private static void Corp(TestHost host, short id, short alliance, sbyte color = 0, sbyte x = -1, sbyte y = 0)
        {
            host.Push(22, b =>
            {
                b.Write(id);
                b.Write("Corp" + id);
                b.Write(alliance);
                b.Write((sbyte)2);
                b.Write(color);
                b.Write(x);
                b.Write(y);
            });
        }

        /// <summary>
        /// With int.MinValue as bidder the next bid equals the listed bid, as auction 1 shows; with
        /// a bidder it rises above it.
        /// </summary>
        private static void Auction(TestHost host, int id, int owner, int bid, int buyout, short minutes, int bidder)
        {
            host.Push(19, b =>
            {
                b.Write(id);
                // Every auction carries the same weapon item; only the ids, the money fields and
                // the time vary.
                WeaponCache.Get(WeaponClass.AGONY, 3, ItemRarity.RARE, 90, false, false).Write(b);
                b.Write(owner);
                b.Write(bid);
                b.Write(buyout);
                b.Write(minutes);
                b.Write(bidder);
            });
        }

        [Fact]
        public void LeadershipAndRelationFollowCorporationAndAlliance()
        {
            using var host = new TestHost();
            // Before login no own player exists, so every relation is NULL.
            Assert.Equal(RelationType.NULL, host.State.Players.Get(Bob).Relation);
            host.LogIn();
            var state = host.State;
            // Alliance 9, Axis, is led by corporation 5, has a COLONY planet and has the
            // no-location pair -1, 0.
            host.Push(23, b =>
            {
                b.Write((short)9);
                b.Write("Axis");
                b.Write((short)5);
                b.Write((sbyte)PlanetClass.COLONY);
                b.Write((sbyte)-1);
                b.Write((sbyte)0);
            });
            // The colour byte 200 goes out through an unchecked cast, and ShipColor reads it back
            // as 200, so the byte is taken as unsigned.
            Corp(host, 5, 9, color: unchecked((sbyte)200), x: 10, y: 12);
            Corp(host, 6, 9);
            Corp(host, 7, None);
            Player(host, TestHost.PlayerId, "Pilot", 5, CorpRankType.Leader);
            Player(host, Bob, "Bob", 6, CorpRankType.Leader);
            Player(host, Ann, "Ann", 7, CorpRankType.Officer);
            Player(host, 202, "Cid", None, CorpRankType.Leader);
            Player(host, 203, "Dee", 5, CorpRankType.Recruit);
            ClientPlayer me = state.MyPlayer, bob = state.Players.Get(Bob), ann = state.Players.Get(Ann),
                cid = state.Players.Get(202), dee = state.Players.Get(203);
            var axis = state.Alliances.Get(9);
            var corp5 = state.Corporations.Get(5);

            Assert.Equal(RelationType.SELF, me.Relation);
            // Leading corporation 5, which leads alliance 9, also makes the own player alliance
            // leader.
            Assert.True(me.IsCorpLeader && me.IsAllianceLeader);
            Assert.Same(axis, me.MyAlliance);
            Assert.True(bob.IsCorpLeader);
            // Bob leads corporation 6, but the alliance's leader is corporation 5, so he is not
            // alliance leader.
            Assert.False(bob.IsAllianceLeader);
            // Bob's corporation 6 shares alliance 9 with ours, so he is FRIEND. Ann's corporation
            // 7 has no alliance, so she is NEUTRAL.
            Assert.Equal(RelationType.FRIEND, bob.Relation);
            Assert.False(ann.IsCorpLeader);
            Assert.Null(ann.MyAlliance);
            Assert.Equal(RelationType.NEUTRAL, ann.Relation);
            // Leader rank without a corporation does not make Cid a corporation leader.
            Assert.False(cid.IsCorpLeader);
            Assert.Equal(RelationType.NEUTRAL, cid.Relation);
            Assert.False(dee.IsCorpLeader);
            // Dee shares our corporation 5, so she is FRIEND despite Recruit rank.
            Assert.Equal(RelationType.FRIEND, dee.Relation);

            Assert.Same(corp5, axis.Leader);
            Assert.Equal(PlanetClass.COLONY, axis.Planet);
            Assert.Null(axis.Location);
            Assert.Equal(200, corp5.ShipColor);
            // Corporation 5's location 10,12 resolves to the map's own sector object.
            Assert.Same(state.Map.Get(10, 12, false), corp5.Location);
            Assert.Null(state.Corporations.Get(6).Location);

            // The corporation leaves the alliance: leadership and friendship through it end.
            Corp(host, 5, None);
            Assert.False(me.IsAllianceLeader);
            Assert.Null(me.MyAlliance);
            Assert.Equal(RelationType.NEUTRAL, bob.Relation);
            // Friendship within one corporation does not depend on the alliance.
            Assert.Equal(RelationType.FRIEND, dee.Relation);
        }

        [Fact]
        public void AuctionBidsCancelsAndBuyoutsFollowTheBankAndTheBidder()
        {
            using var host = new TestHost();
            host.LogIn();
            var me = TestHost.PlayerId;
            // Bank of 1050 Credits and 3 BlackDollars, with the remaining fields zero.
            host.Push(25, b =>
            {
                b.Write(1050);
                b.Write(3);
                b.Write(0);
                b.Write(0);
                b.Write((sbyte)0);
            });
            Auction(host, 1, Bob, 1000, 2000, 5, int.MinValue);
            Auction(host, 2, Bob, 1000, 1050, 5, Ann);
            Auction(host, 3, Bob, 1001, 0, 5, Ann);
            Auction(host, 4, me, 1000, 2000, 5, int.MinValue);
            Auction(host, 5, Bob, 10, 2000, 5, me);
            // Zero minutes left makes auction 6 closed.
            Auction(host, 6, Bob, 10, 20, 0, int.MinValue);
            var a = host.State.Auctions;

            // With a bidder the next bid rises by more than one: 1000 becomes 1050 and 10 becomes
            // 11, and the comment below gives 1051 for 1001.
            Assert.Equal(1000, a.Get(1).NextBid);
            Assert.Equal(1050, a.Get(2).NextBid);
            Assert.Equal(11, a.Get(5).NextBid);
            Assert.True(a.Get(1).CanBid);
            Assert.True(a.Get(2).CanBid);
            Assert.False(a.Get(3).CanBid);   // 1051 > 1050 Credits
            Assert.False(a.Get(4).CanBid);   // own auction
            Assert.False(a.Get(5).CanBid);   // already leading
            Assert.False(a.Get(6).CanBid);   // closed

            // Only the owner may cancel, and only while nobody has bid. The re-push with Bob as
            // bidder updates auction 4 in place and removes that right.
            Assert.True(a.Get(4).CanCancel);
            Assert.False(a.Get(1).CanCancel);
            Auction(host, 4, me, 1000, 2000, 5, Bob);
            Assert.False(a.Get(4).CanCancel);

            Assert.False(a.Get(1).CanBuyout(CurrencyType.Credits));   // 2000 > 1050
            // The same 2000 buyout passes with the 3 BlackDollars held, so a BlackDollar buyout is
            // not measured against the 2000 credit price.
            Assert.True(a.Get(1).CanBuyout(CurrencyType.BlackDollars));  // 3 BlackDollars
            Assert.True(a.Get(2).CanBuyout(CurrencyType.Credits));
            Assert.False(a.Get(2).CanBuyout(CurrencyType.RewardPoints));
            Assert.False(a.Get(3).CanBuyout(CurrencyType.BlackDollars));  // no buyout
            Assert.False(a.Get(4).CanBuyout(CurrencyType.Credits));       // own
            Assert.False(a.Get(6).CanBuyout(CurrencyType.BlackDollars));  // closed
        }

        [Fact]
        public void SetCooldownStartsTheNamedCountdown()
        {
            using var host = new TestHost();
            host.LogIn();
            var s = host.State;
            // Indices 0 to 4 get (w+1)*10000 ms. Index 2, for example, gets 30000, which reads as
            // about 30 seconds, and 30 / 10 rounds to 3.
            for (sbyte which = 0; which < 5; which++)
            {
                sbyte w = which;
                host.Push(28, b => { b.Write(w); b.Write((w + 1) * 10000); });
            }
            // Index 5 with 90000 must not disturb the five timers read below: EarthJumpTime still
            // reads 5, which comes from index 4.
            host.Push(28, b => { b.Write((sbyte)5); b.Write(90000); });
            // Tens of seconds, so a slow frame does not change the reading.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { s.AttackCooldown, s.MoveCooldown, s.RepairCooldown,
                s.HarvestCooldown, s.EarthJumpTime }.Select(t => (int)System.Math.Round(t.RemainingSeconds / 10)));

            // A value of 0 finishes the timer at once, and it reports exactly 0 seconds.
            host.Push(28, b => { b.Write((sbyte)1); b.Write(0); });
            Assert.True(s.MoveCooldown.IsFinished);
            Assert.Equal(0f, s.MoveCooldown.RemainingSeconds);
        }
    }
}
