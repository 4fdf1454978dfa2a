/*
 * Checks game rules that sit outside the network session: research requests, the Technology flag
 * set and its wire form, client version strings, moderator names and the character filter. Only
 * the research test logs in through TestHost. It seeds a garrison that owns three flags and a
 * leader player, then reads the request the in-process server receives. The other tests call
 * Technology, GameSettings and Util directly. The Technology tests walk every TechnologyType so
 * that each flag is checked alone.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Every member of TechnologyType in declaration order. The assertions that compare flag
        /// lists filter this array, so an expected list must follow the same order.
        /// </summary>
        private static readonly TechnologyType[] AllTypes = (TechnologyType[])Enum.GetValues(typeof(TechnologyType));

        /// <summary>
        /// Reads the property named after the enum member by reflection, so the indexer can be
        /// checked against the real property. A member with no matching property makes GetProperty
        /// return null, and the call then throws.
        /// </summary>
        private static bool Property(Technology tech, TechnologyType type)
        {
            return (bool)typeof(Technology).GetProperty(type.ToString()).GetValue(tech);
        }

        [Fact]
        public void ResearchSendsTheGarrisonTechnologyPlusTheNewOne()
        {
            using (var host = new TestHost())
            {
                var owned = new Technology { AdvancedDefense = true, Splash = true, AdvancedDrones = true };
                // The login places a garrison record in the starting location. Its owned
                // technology is written in Technology's own encoding between the header fields and
                // the level.
                host.LogIn(b =>
                {
                    Wire.Header(b, EntityType.GARRISON, 5001);
                    b.Write((short)5000);
                    b.Write(int.MinValue);
                    b.Write((short)5);
                    b.Write(short.MinValue);
                    b.Write(true);
                    owned.Write(b);
                    b.Write((sbyte)10); // level
                    b.Write((sbyte)0); // items
                });
                // Message 21 rewrites the local player as a corporation Leader at 39,39 before
                // research is asked for.
                host.Push(21, b => Wire.Player(b, TestHost.PlayerId, "Pilot", 5, CorpRankType.Leader, 39, 39));

                host.State.DoResearch(TechnologyType.Nanorobotics);
                var ask = host.Last<AcceptDeclineWindowEventArgs>();
                Assert.Equal("Research Technology: Nanorobotics", ask.Text);
                // Sends the confirmation's Accept request straight through the client network, the
                // same request the popup would send.
                host.State.Net.Send(ask.Accept);

                // The -36 request carries the whole flag set: the three owned flags plus
                // Nanorobotics, not only the new one.
                var sent = new Technology(host.Server.Expect(-36));
                Assert.Equal(new[] { TechnologyType.AdvancedDefense, TechnologyType.Splash, TechnologyType.AdvancedDrones, TechnologyType.Nanorobotics },
                    AllTypes.Where(t => sent[t]).ToArray());
                Assert.False(host.State.Local.Garrison.Tech.Nanorobotics); // unchanged until the server says so
            }
        }

        [Fact]
        public void TechnologyIndexerAndPointsMatchEachFlag()
        {
            foreach (TechnologyType type in AllTypes)
            {
                var tech = new Technology();
                tech[type] = true;
                Assert.True(Property(tech, type), type + " set");
                // PointsUsed counts one point per set flag, so setting one flag gives 1 and
                // clearing it again gives 0.
                Assert.Equal(1, tech.PointsUsed);
                Assert.True(tech[type], type + " get");
                tech[type] = false;
                Assert.Equal(0, tech.PointsUsed);
            }
            var all = new Technology();
            foreach (TechnologyType type in AllTypes)
                all[type] = true;
            // All seventeen TechnologyType members set give 17 points. The frame-length check in
            // the next test relies on the same count.
            Assert.Equal(17, all.PointsUsed);
            // An index outside the enum reads as false instead of throwing.
            Assert.False(all[(TechnologyType)99]);
        }

        [Fact]
        public void TechnologyRoundTripsThroughTheWireAndClearAndSetCopy()
        {
            // One flag at a time, so a flag written, read, copied or cleared out of place shows.
            foreach (TechnologyType type in AllTypes)
            {
                var tech = new Technology();
                tech[type] = true;
                var request = new RequestBuffer(-36, 18);
                tech.Write(request);
                byte[] frame = TestServer.Frame(request);
                // Two framing bytes, the one-byte id and one byte per flag: 2 + 1 + 17 = 20 bytes.
                Assert.Equal(2 + 1 + 17, frame.Length);
                // The two framing bytes are dropped, and the rest is re-read as signed bytes, the
                // form ResponseBuffer takes.
                var input = new ResponseBuffer(frame.Skip(2).Select(x => (sbyte)x).ToArray());
                Assert.Equal(-36, input.Get());
                var read = new Technology(input);
                Assert.Equal(new[] { type }, AllTypes.Where(t => read[t]).ToArray());

                var copy = new Technology();
                // Set copies the flags, so clearing the source afterwards must still leave the
                // copy holding its single flag.
                copy.Set(read);
                read.Clear();
                Assert.Equal(0, read.PointsUsed);
                Assert.Equal(new[] { type }, AllTypes.Where(t => copy[t]).ToArray());
            }
        }

        [Fact]
        public void ClientVersionCarriesThePlatformTagAndCompliantVersion()
        {
            // The version passed in is kept as given. The tag after the dash depends on the
            // platform, and the number in parentheses is the same for each platform.
            Assert.Equal("1.2-AGP(86)", GameSettings.GetClientVersion(DistributionType.Android_GooglePlay, "1.2"));
            Assert.Equal("1.2-L(86)", GameSettings.GetClientVersion(DistributionType.Linux, "1.2"));
            Assert.Equal("1.2-SL(86)", GameSettings.GetClientVersion(DistributionType.Steam_Linux, "1.2"));
            // An unknown platform value gets ? as its tag.
            Assert.Equal("1.2-?(86)", GameSettings.GetClientVersion((DistributionType)99, "1.2"));
            // Every platform has a tag of its own.
            var tags = Enum.GetValues(typeof(DistributionType)).Cast<DistributionType>().Select(t => GameSettings.GetClientVersion(t, "")).ToList();
            // With an empty version the strings differ only by tag. An equal distinct count
            // therefore means no two platforms share a tag, and the next line checks that no real
            // platform falls back to ?.
            Assert.Equal(tags.Count, tags.Distinct().Count());
            Assert.DoesNotContain("-?(86)", tags);
        }

        [Fact]
        public void ModeratorsMatchTrimmedAndInAnyCase()
        {
            // Surrounding spaces are trimmed and case is ignored. A longer name that starts with a
            // moderator's name does not match, and the empty string matches no one.
            Assert.True(GameSettings.IsModerator(" ModAlpha "));
            Assert.True(GameSettings.IsModerator("modepsilon"));
            Assert.False(GameSettings.IsModerator("modalphax"));
            Assert.False(GameSettings.IsModerator(""));
        }

        [Fact]
        public void RegexKeepsOnlyTheChosenCharacterClasses()
        {
            // The input mixes letters, digits, a space, punctuation and a non-ASCII letter. The
            // three flags keep digits, letters (Ä included) and spaces respectively, and the dash
            // and ! are dropped in every case.
            const string s = "a1 b2-Ä!";
            Assert.Equal("a1b2Ä", Util.Regex(s, true, true, false));
            Assert.Equal("a1 b2Ä", Util.Regex(s, true, true, true));
            Assert.Equal("12", Util.Regex(s, true, false, false));
            Assert.Equal("1 2", Util.Regex(s, true, false, true));
            Assert.Equal("abÄ", Util.Regex(s, false, true, false));
            Assert.Equal("a bÄ", Util.Regex(s, false, true, true));
            Assert.Equal("", Util.Regex(s, false, false, true));
        }
    }
}
