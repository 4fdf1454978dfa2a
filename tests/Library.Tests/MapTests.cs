/*
 * Drives the client map and course through a TestHost: each test logs in, pushes server messages
 * built by the Wire helpers, then reads GameState back to check sector links, status music,
 * per-sector player lists and step-by-step course movement. Outgoing moves are read with
 * host.Server.Expect, and host.Last returns the latest event of a given argument type. Each check
 * therefore sees only the state left by the pushes before it.
 */
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using Xunit;

namespace Library.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Exit bit masks for Wire.Sector: each direction sets bit number (int)Direction, so East |
        /// West marks a sector with both horizontal exits.
        /// </summary>
        private const sbyte East = 1 << (int)Direction.E;
        /// <summary>
        /// unchecked lets the constant fold into sbyte even if the shifted bit passes
        /// sbyte.MaxValue, which a checked constant conversion would reject at compile time.
        /// </summary>
        private const sbyte West = unchecked((sbyte)(1 << (int)Direction.W));

        [Fact]
        public void SetSectorFillsTheSectorAndItsLinks()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Sector 10,20 gets the east and south exits, a star port and a count of 3. The
                // neighbours behind those exits are created by the links themselves.
                host.Push(24, b => Wire.Sector(b, 10, 20, East | (1 << (int)Direction.S), SectorStatus.ENGAGED, 3, starPort: true));

                Sector sector = host.State.Map.Get(10, 20, false);
                Assert.Equal(SectorStatus.ENGAGED, sector.Status);
                Assert.True(sector.StarPort);
                // The pushed sector becomes Explored, while a neighbour known only through a link
                // is Encountered, as checked below.
                Assert.Equal(SectorVisibility.Explored, sector.Visibility);
                // The class is derived from the status: ENGAGED gives CONTESTED.
                Assert.Equal(SectorClass.CONTESTED, sector.Class);
                Assert.Same(host.State.Map.Get(11, 20, false), sector.E);
                // Links are two-way: setting the east exit also points the neighbour's west link
                // back at the same instance.
                Assert.Same(sector, sector.E.W);
                Assert.Equal(SectorVisibility.Encountered, sector.S.Visibility);
                // No north bit was set, so no north neighbour is linked.
                Assert.Null(sector.N);

                // A later SetSector without the east bit drops that link on both sides.
                host.Push(24, b => Wire.Sector(b, 10, 20, 0, SectorStatus.ENGAGED, 1));
                Assert.Null(sector.E);
                Assert.Null(host.State.Map.Get(11, 20, false).W);

                // The status timer counts down once a second and stops at 0.
                host.Pump(() => sector.StatusTimeSeconds == 0);
                // One more tick at 0 must leave the count at 0, not below it.
                host.State.Map.OnSecond();
                Assert.Equal(0, sector.StatusTimeSeconds);
            }
        }

        [Fact]
        public void MusicFollowsTheSectorStatusAndClass()
        {
            using (var host = new TestHost())
            {
                // Before login the mood is Login.
                Assert.Equal(MusicMoodType.Login, host.State.Music);
                host.LogIn();
                // Sol is protected.
                Assert.Equal(MusicMoodType.Login, host.State.Music);

                // Sector 5,5 is pushed as PIRATE, and the location push then moves the player into
                // it, switching the mood to Invasion.
                host.Push(24, b => Wire.Sector(b, 5, 5, 0, SectorStatus.PIRATE));
                host.Push(6, b => Wire.Location(b, 5, 5));
                Assert.Equal(MusicMoodType.Invasion, host.State.Music);

                // Changing only the current sector's status, with no new location, re-evaluates
                // the mood: POST_ENGAGE gives Explore.
                host.Push(24, b => Wire.Sector(b, 5, 5, 0, SectorStatus.POST_ENGAGE));
                Assert.Equal(MusicMoodType.Explore, host.State.Music);
            }
        }

        [Fact]
        public void SetPlayerKeepsSectorPlayerListsInStep()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Player 7 has corporation short.MinValue, the value ModelRulesTests calls None,
                // and sits at 3,4, so that sector's Players list gains it.
                host.Push(21, b => Wire.Player(b, 7, "Other", short.MinValue, CorpRankType.Member, 3, 4));
                Sector first = host.State.Map.Get(3, 4, false);
                ClientPlayer other = host.State.Players.Get(7);
                Assert.Contains(other, first.Players);

                // Moving the player to 3,5 takes it out of the old sector's list as it joins the
                // new one, so it is not listed in both.
                host.Push(21, b => Wire.Player(b, 7, "Other", short.MinValue, CorpRankType.Member, 3, 5));
                Assert.DoesNotContain(other, first.Players);
                Assert.Contains(other, host.State.Map.Get(3, 5, false).Players);

                // Coordinates -1,-1 take the player out of 3,5 without placing it in another
                // checked sector.
                host.Push(21, b => Wire.Player(b, 7, "Other", short.MinValue, CorpRankType.Member, -1, -1));
                Assert.Equal(0, host.State.Map.Get(3, 5, false).PlayerCount);
            }
        }

        [Fact]
        public void CourseMovesSectorBySectorToItsDestination()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Three sectors from 39 to 41 on row 39 form an east-west corridor; the two jumps
                // counted below start from 39,39.
                host.Push(24, b => Wire.Sector(b, 39, 39, East));
                host.Push(24, b => Wire.Sector(b, 40, 39, East | West));
                host.Push(24, b => Wire.Sector(b, 41, 39, West));
                Sector destination = host.State.Map.Get(41, 39, false);

                host.State.Course.Set(destination);
                Assert.Equal(2, host.Last<CourseSetEventArgs>().Course.Count());
                // Display coordinates are one higher than map coordinates: map 41,39 reads as
                // Sector 42 / 40.
                Assert.Equal("2 Jumps to Sector 42 / 40", host.State.CourseStatus);
                Assert.Equal("| MOVING |", host.State.CourseStatusHeader);

                // Each pass plays one jump. OnUpdate sends the next direction, then the test
                // answers as the server would, with the new location and the cooldown push used in
                // the cooldown test (index 1, 0 ms), so the following OnUpdate may move again.
                for (sbyte x = 40; x <= 41; x++)
                {
                    host.State.OnUpdate();
                    Assert.Equal((sbyte)Direction.E, host.Server.Expect(-3).Get());
                    // Nothing more is sent while the move cooldown runs.
                    Assert.False(host.State.MoveCooldown.IsFinished);
                    // The lambda captures a copy made for this pass, not the shared for variable.
                    sbyte at = x;
                    host.Push(6, b => Wire.Location(b, at, 39));
                    host.Push(28, b =>
                    {
                        b.Write((sbyte)1);
                        b.Write(0);
                    });
                }
                // A final update after arrival finds the destination reached and clears the course
                // instead of sending another move.
                host.State.OnUpdate();

                Assert.Same(destination, host.State.MyLoc);
                Assert.Equal(0, host.State.Course.Count);
                Assert.Equal(string.Empty, host.State.CourseStatus);
                // Clearing raises CourseSetEventArgs again, this time with an empty course.
                Assert.Empty(host.Last<CourseSetEventArgs>().Course);
            }
        }

        [Fact]
        public void CoursePausesResumesAndRefusesUnreachableSectors()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                host.Push(24, b => Wire.Sector(b, 39, 39, East));
                host.Push(24, b => Wire.Sector(b, 40, 39, West));
                // 40,39 is reachable through the east/west pair, so this course has a single jump.
                host.State.Course.Set(host.State.Map.Get(40, 39, false));

                host.State.Course.Pause();
                Assert.False(host.Last<MovementStatusChangedEventArgs>().IsMoving);
                Assert.Equal("| PAUSED |", host.State.CourseStatusHeader);
                host.State.Course.Resume();
                Assert.True(host.Last<MovementStatusChangedEventArgs>().IsMoving);

                // No known link leads there: the course is cleared.
                host.State.Course.Set(host.State.Map.Get(60, 60, false));
                Assert.Equal(0, host.State.Course.Count);
                // ToString of the event for a cleared course reads Course Cleared.
                Assert.Equal("Course Cleared", host.Last<CourseSetEventArgs>().ToString());
            }
        }
    }
}
