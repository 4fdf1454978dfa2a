/*
 * Tests the corporation and alliance commands on GameState. Start logs in beside a garrison of
 * corporation 5, loads four corporations, two alliances, me and three players, sets my credits and
 * BlackDollars with message 25, then clears events, so each test sees only its own output. An
 * accepted command raises a question; once Confirm accepts it, the command goes out as a sector
 * chat line (-2) such as ":KICK Newbie", while ship colour and research use requests of their own.
 * A refused command shows a popup and sends nothing, which Refusals checks. The last test covers
 * invites arriving from the server.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace Library.Tests
{
    public class CorporationTests
    {
        /// <summary>
        /// Corporation and alliance ids are shorts as on the wire; player ids are ints.
        /// </summary>
        private const short MyCorp = 5, OtherCorp = 6, FreeCorp = 8, RivalCorp = 9, MyAlliance = 40, RivalAlliance = 41;
        private const int Mate = 201, Newbie = 202, Outsider = 203;

        /// <summary>
        /// Logs in beside our garrison, with four corporations, two alliances and three other players.
        /// </summary>
        private static TestHost Start(short myCorp, CorpRankType rank, int credits, int blackDollars)
        {
            var host = new TestHost();
            // The garrison beside me belongs to MyCorp; the research step later reads its
            // technology through Local.Garrison.
            host.LogIn(Wire.Garrison(60, MyCorp));
            Corporation(host, MyCorp, "Star Corp", MyAlliance);
            Corporation(host, OtherCorp, "Other Corp", MyAlliance);
            Corporation(host, FreeCorp, "Free Corp", short.MinValue);
            Corporation(host, RivalCorp, "Rival Corp", RivalAlliance);
            Alliance(host, MyAlliance, MyCorp, -1);
            Alliance(host, RivalAlliance, RivalCorp, -1);
            Me(host, myCorp, rank);
            host.Push(21, b => Wire.Player(b, Mate, "Mate", MyCorp, CorpRankType.Officer, -1, -1));
            host.Push(21, b => Wire.Player(b, Newbie, "Newbie", MyCorp, CorpRankType.Recruit, -1, -1));
            host.Push(21, b => Wire.Player(b, Outsider, "Outsider", OtherCorp, CorpRankType.Member, -1, -1));
            // Message 25 starts with my credits, then my BlackDollars.
            host.Push(25, b => { b.Write(credits); b.Write(blackDollars); b.Write(0); b.Write(0); b.Write((sbyte)0); });
            host.Events.Clear();
            return host;
        }

        private static void Me(TestHost host, short corp, CorpRankType rank)
        {
            host.Push(21, b => Wire.Player(b, TestHost.PlayerId, "Pilot", corp, rank, 39, 39));
        }

        /// <summary>
        /// Writes x twice as the garrison position; -1 leaves the garrison undeployed, and 10 is
        /// shown as Sector 11 / 11, one more than the stored value.
        /// </summary>
        private static void Corporation(TestHost host, short id, string name, short alliance, sbyte x = -1)
        {
            host.Push(22, b =>
            {
                b.Write(id); b.Write(name); b.Write(alliance);
                b.Write((sbyte)2); b.Write((sbyte)1); b.Write(x); b.Write(x);
            });
        }

        /// <summary>
        /// As for corporations, x is the planet position: -1 undeployed, 20 shown as Sector 21 /
        /// 21.
        /// </summary>
        private static void Alliance(TestHost host, short id, short leader, sbyte x)
        {
            host.Push(23, b =>
            {
                b.Write(id); b.Write("Alliance " + id); b.Write(leader);
                b.Write((sbyte)PlanetClass.COLONY); b.Write(x); b.Write(x);
            });
        }

        /// <summary>
        /// Accepts each job's question as the host does; returns the chat commands that reached the server.
        /// </summary>
        private static string[] Commands(TestHost host, params Action[] jobs)
        {
            return jobs.Select(job =>
            {
                ItemRequestTests.Confirm(host, job);
                // Each command arrives as request -2: the text, then the chat kind, which must be
                // SECTOR, then an empty string.
                var chat = host.Server.Expect(-2);
                string text = chat.GetString();
                Assert.Equal((sbyte)ChatType.SECTOR, chat.Get());
                Assert.Equal("", chat.GetString());
                return text;
            }).ToArray();
        }

        private static string Asked(TestHost host)
        {
            // Last gives the newest question, so after several jobs this is the last job's.
            return host.Last<AcceptDeclineWindowEventArgs>().Text;
        }

        /// <summary>
        /// Runs refused jobs; returns their popup texts and checks that nothing reached the server.
        /// </summary>
        private static string[] Refusals(TestHost host, params Action[] jobs)
        {
            // Clearing first keeps popups from earlier steps out of the result.
            host.Events.Clear();
            foreach (Action job in jobs)
                job();
            Assert.Empty(host.Events.OfType<AcceptDeclineWindowEventArgs>());
            Assert.Empty(host.Sent());
            return host.Events.OfType<PopupWindowEventArgs>().Select(e => e.ToString()).ToArray();
        }

        [Fact]
        public void CreateFiltersTheNameAndSendsTheChatCommand()
        {
            // Not in a corporation, holding 999,999 Credits: one short of the creation price.
            using (var host = Start(short.MinValue, CorpRankType.Recruit, 999999, 0))
            {
                var s = host.State;
                Assert.Equal(new[]
                {
                    "Corporations cost $1,000,000 Credits to create!", "You are not in a Corporation!",
                    "You are not in a Corporation!", "You are not the leader of a Corporation!",
                }, Refusals(host, () => s.DoCorpCreate("Nova"), () => s.DoCorpLeave(), () => s.DoCorpInvite("Newbie"),
                    () => s.DoCorpRename("Nova")));
                // The price refusal is also echoed as a chat line.
                Assert.Equal("[y][y]Corporations cost $1,000,000 Credits to create!", host.Events.OfType<ChatEventArgs>().First().ToString());

                host.Push(25, b => { b.Write(1000000); b.Write(0); b.Write(0); b.Write(0); b.Write((sbyte)0); });
                // Exactly 1,000,000 passes; the name is trimmed, its inner spaces collapsed and
                // the '!' dropped.
                Assert.Equal(new[] { ":CREATE Nova Prime" }, Commands(host, () => s.DoCorpCreate("  Nova   Prime!  ")));
                Assert.Equal("Create 'Nova Prime' for $1,000,000 Credits", Asked(host));
                // 'N-1' filters to 'N1', two letters; 'free corp' clashes with Free Corp despite
                // the different case.
                Assert.Equal(new[] { "'N1' is too short! (3 letters minimum)", "'free corp' is already taken!" },
                    Refusals(host, () => s.DoCorpCreate("N-1"), () => s.DoCorpCreate("free corp")));

                Me(host, MyCorp, CorpRankType.Recruit);
                Assert.Equal(new[] { "You are already in a Corporation!" }, Refusals(host, () => s.DoCorpCreate("Nova")));
            }
        }

        [Fact]
        public void LeaderCommandsReachTheServerAfterConfirmation()
        {
            using (var host = Start(MyCorp, CorpRankType.Leader, 100000, 5000))
            {
                var s = host.State;
                var mate = s.Players.Get(Mate);
                Assert.Equal(new[] { ":RENAME Nova", ":DEPOSITCREDIT 5000", ":DEPOSITBD 100", ":WITHDRAWCREDIT 900000",
                    ":INVITE Stranger", ":KICK Newbie", ":LEAVE CONFIRM" },
                    Commands(host, () => s.DoCorpRename("Nova"), () => s.DoCorpDeposit(CurrencyType.Credits, 5000),
                        () => s.DoCorpDeposit(CurrencyType.BlackDollars, 100), () => s.DoCorpWithdraw(CurrencyType.Credits, 900000),
                        () => s.DoCorpInvite(" Stranger "), () => s.DoCorpKick(s.Players.Get(Newbie)), () => s.DoCorpLeave()));
                // The question shown belongs to LEAVE, the last job.
                Assert.Equal("Abandon 'Star Corp' Corporation", Asked(host));
                Assert.Equal(new[] { ":DEMOTE Mate" }, Commands(host, () => s.DoCorpDemote(mate)));
                Assert.Equal("Demote Mate to Member", Asked(host));
                // Both the demote and the promote start from Mate's Officer rank: sending a
                // command changes no local rank until the server answers.
                Assert.Equal(new[] { ":PROMOTE Mate" }, Commands(host, () => s.DoCorpPromote(mate)));
                Assert.Equal("Promote Mate to Leader", Asked(host));
                Assert.Equal(new[] { ":DEPLOYGARRISON CONFIRM" }, Commands(host, () => s.DoCorpDeployGarrison()));
                // 100,000 Credits cover the $75,000 price; my sector 39 / 39 reads as 40 / 40.
                Assert.Equal("Deploy Garrison to Sector 40 / 40 for $75,000 Credits", Asked(host));
                // Placing the garrison at 10 marks it deployed, which recall requires.
                Corporation(host, MyCorp, "Star Corp", MyAlliance, 10);
                Assert.Equal(new[] { ":RECALLGARRISON CONFIRM" }, Commands(host, () => s.DoCorpRecallGarrison()));
                Assert.StartsWith("Recall Garrison from Sector 11 / 11\n", Asked(host));

                ItemRequestTests.Confirm(host, () => s.DoCorpSetShipColor(3));
                Assert.Equal("Set Ship Color (#3)\nCost: 1,000 BlackDollars", Asked(host));
                // The colour goes out as request -37 holding the colour number as a byte, not as
                // chat.
                Assert.Equal(3, host.Server.Expect(-37).Get());

                ItemRequestTests.Confirm(host, () => s.DoResearch(TechnologyType.Scanners));
                Assert.Equal("Research Technology: Scanners", Asked(host));
                // Request -36 decodes as a Technology with Scanners set and one point spent.
                var tech = new Technology(host.Server.Expect(-36));
                Assert.True(tech.Scanners);
                Assert.Equal(1, tech.PointsUsed);
                Assert.False(s.Local.Garrison.Tech.Scanners); // until the server says so
            }
        }

        [Fact]
        public void RankAndMembershipRefusals()
        {
            // A Member holding 1,000 Credits and 999 BlackDollars, each just under the deposit
            // asked of it below.
            using (var host = Start(MyCorp, CorpRankType.Member, 1000, 999))
            {
                var s = host.State;
                var mate = s.Players.Get(Mate);
                var newbie = s.Players.Get(Newbie);
                // Demoting Newbie, a Recruit, reports the rank floor rather than my rank; colour
                // and research are refused for not being the leader.
                Assert.Equal(new[]
                {
                    "You are not high enough rank to send invites!", "You are not high enough rank to kick Newbie!",
                    "You are not high enough rank to demote Mate!", "You are not high enough rank to promote Newbie!",
                    "Newbie cannot be demoted further!", "You are not in Outsider's Corporation!",
                    "Deposit Failed - You do not have $5,000 Credits!", "Deposit Failed - You do not have 1,000 BlackDollars!",
                    "You are not the leader of a Corporation!", "Only the corporate leader can research new technology!",
                }, Refusals(host, () => s.DoCorpInvite("Stranger"), () => s.DoCorpKick(newbie), () => s.DoCorpDemote(mate),
                    () => s.DoCorpPromote(newbie), () => s.DoCorpDemote(newbie), () => s.DoCorpKick(s.Players.Get(Outsider)),
                    () => s.DoCorpDeposit(CurrencyType.Credits, 5000), () => s.DoCorpDeposit(CurrencyType.BlackDollars, 1000),
                    () => s.DoCorpSetShipColor(3), () => s.DoResearch(TechnologyType.Scanners)));

                // An officer acts on lower ranks and on itself only.
                Me(host, MyCorp, CorpRankType.Officer);
                // Invites match names regardless of case: 'outsider' finds Outsider, who already
                // has a corporation.
                Assert.Equal(new[]
                {
                    "You are not high enough rank to kick Mate!", "You are not high enough rank to promote Mate!",
                    "Outsider is already in a Corporation!",
                }, Refusals(host, () => s.DoCorpKick(mate), () => s.DoCorpPromote(mate), () => s.DoCorpInvite("outsider")));
                // An officer may promote a Recruit, and kicking itself goes out under its own
                // name, Pilot.
                Assert.Equal(new[] { ":PROMOTE Newbie", ":KICK Pilot" },
                    Commands(host, () => s.DoCorpPromote(newbie), () => s.DoCorpKick(s.MyPlayer)));

                Me(host, MyCorp, CorpRankType.Leader);
                Assert.Equal(new[]
                {
                    "Pilot cannot be promoted further!", "Deploy Garrison requires $25,000 Credits per rank! ($75,000)",
                    "Garrison is not deployed!", "Ship color change requires 1,000 BlackDollars",
                }, Refusals(host, () => s.DoCorpPromote(s.MyPlayer), () => s.DoCorpDeployGarrison(),
                    () => s.DoCorpRecallGarrison(), () => s.DoCorpSetShipColor(3), () => s.DoCorpSetShipColor(1)));
                Corporation(host, MyCorp, "Star Corp", MyAlliance, 10);
                // With the garrison at 10, a second deploy is refused, naming the stored position
                // plus one.
                Assert.Equal(new[] { "Garrison already deployed in Sector 11 / 11!" }, Refusals(host, () => s.DoCorpDeployGarrison()));
            }
        }

        [Fact]
        public void AllianceLeaderCommandsReachTheServerAfterConfirmation()
        {
            // 150,000 Credits exactly meet the planet price.
            using (var host = Start(MyCorp, CorpRankType.Leader, 150000, 0))
            {
                var s = host.State;
                var other = s.Corporations.Get(OtherCorp);
                Assert.Equal(new[] { ":ALLIANCELEAVE CONFIRM", ":ALLIANCELEADER Other Corp", ":ALLIANCEINVITE Free Corp",
                    ":ALLIANCEKICK Other Corp", ":DEPLOYPLANET CONFIRM" },
                    Commands(host, () => s.DoAllianceLeave(), () => s.DoAllianceLeader(other),
                        () => s.DoAllianceInvite(s.Corporations.Get(FreeCorp)), () => s.DoAllianceKick(other),
                        () => s.DoAllianceDeployPlanet()));
                Assert.Equal("Deploy Planet to Sector 40 / 40 for $150,000 Credits", Asked(host));
                // Planet placed at 20: recall is allowed and shows Sector 21 / 21.
                Alliance(host, MyAlliance, MyCorp, 20);
                Assert.Equal(new[] { ":RECALLPLANET CONFIRM" }, Commands(host, () => s.DoAllianceRecallPlanet()));
                Assert.StartsWith("Recall Planet from Sector 21 / 21\n", Asked(host));

                // Out of any alliance and holding 10,000,000 Credits, the leader may create one.
                Corporation(host, MyCorp, "Star Corp", short.MinValue);
                host.Push(25, b => { b.Write(10000000); b.Write(0); b.Write(0); b.Write(0); b.Write((sbyte)0); });
                Assert.Equal(new[] { ":ALLIANCECREATE" }, Commands(host, () => s.DoAllianceCreate()));
            }
        }

        [Fact]
        public void AllianceRefusals()
        {
            // 100,000 Credits, below the 150,000 planet price.
            using (var host = Start(MyCorp, CorpRankType.Leader, 100000, 0))
            {
                var s = host.State;
                var rival = s.Corporations.Get(RivalCorp);
                var free = s.Corporations.Get(FreeCorp);
                Assert.Equal(new[]
                {
                    "Your Corporation is already in an Alliance!", "Rival Corp is already in another Alliance!",
                    "Rival Corp is not in your Alliance!", "Free Corp is not in your Alliance!", "Planet is not deployed!",
                    "Deploy Planet requires $50,000 Credits per class! ($150,000)",
                }, Refusals(host, () => s.DoAllianceCreate(), () => s.DoAllianceInvite(rival), () => s.DoAllianceKick(rival),
                    () => s.DoAllianceLeader(free), () => s.DoAllianceRecallPlanet(), () => s.DoAllianceDeployPlanet()));

                // Leading a member corporation is not leading the alliance.
                Alliance(host, MyAlliance, OtherCorp, 20);
                // Every command here is refused on leadership before any other rule.
                Assert.Equal(Enumerable.Repeat("You are not the leader of an Alliance!", 4), Refusals(host,
                    () => s.DoAllianceInvite(free), () => s.DoAllianceKick(s.Corporations.Get(OtherCorp)),
                    () => s.DoAllianceDeployPlanet(), () => s.DoAllianceRecallPlanet()));
                Alliance(host, MyAlliance, MyCorp, 20);
                // With the planet at 20, deploying fails on the position before the price is
                // checked.
                Assert.Equal(new[] { "Planet already deployed in Sector 21 / 21!" }, Refusals(host, () => s.DoAllianceDeployPlanet()));

                Corporation(host, MyCorp, "Star Corp", short.MinValue);
                Me(host, MyCorp, CorpRankType.Officer);
                // As an Officer, leadership is checked before both the creation price and alliance
                // membership.
                Assert.Equal(Enumerable.Repeat("You are not the leader of a Corporation!", 2),
                    Refusals(host, () => s.DoAllianceCreate(), () => s.DoAllianceLeave()));
                Me(host, MyCorp, CorpRankType.Leader);
                // As leader, the creation price and the missing alliance are reported instead.
                Assert.Equal(new[] { "Alliances cost $10,000,000 Credits to create!", "Your Corporation is not in an Alliance!" },
                    Refusals(host, () => s.DoAllianceCreate(), () => s.DoAllianceLeave()));
            }
        }

        [Fact]
        public void InvitesAskOrAreAutoRejected()
        {
            using (var host = Start(short.MinValue, CorpRankType.Recruit, 0, 0))
            {
                // Message 17 carries the inviting corporation's id; the question's Accept and
                // Decline are ready requests, -41 and -42.
                host.Push(17, b => b.Write(OtherCorp));
                var ask = host.Last<AcceptDeclineWindowEventArgs>();
                Assert.Equal("[y]Corporation - Invite[-]: Other Corp invites you to their Corporation!", ask.ToString());
                host.State.Net.Send(ask.Accept);
                host.State.Net.Send(ask.Decline);
                host.Server.Expect(-41);
                host.Server.Expect(-42);

                // Message 18 does the same for an alliance, with answers -43 and -44.
                host.Push(18, b => b.Write(MyAlliance));
                ask = host.Last<AcceptDeclineWindowEventArgs>();
                // Text is the question alone; ToString above adds the titled prefix.
                Assert.Equal("Alliance 40 invites your corporation to their Alliance!", ask.Text);
                host.State.Net.Send(ask.Accept);
                host.State.Net.Send(ask.Decline);
                host.Server.Expect(-43);
                host.Server.Expect(-44);

                // With RejectInvites on, each invite is declined at once: the decline request goes
                // out and the only events are the two notice lines, with no question.
                host.State.MySettings.Social.RejectInvites = true;
                host.Events.Clear();
                host.Push(17, b => b.Write(OtherCorp));
                host.Server.Expect(-42);
                host.Push(18, b => b.Write(MyAlliance));
                host.Server.Expect(-44);
                Assert.Equal(new[] { "[g][y]Corporation Invite Auto-Rejected", "[g][y]Alliance Invite Auto-Rejected" },
                    host.Events.Select(e => e.ToString()));
            }
        }
    }
}
