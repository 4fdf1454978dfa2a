using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The plotted course: the sectors still to cross, next first, destination last. OnUpdate
    /// sends one Move at a time as the move cooldown allows.
    /// </summary>
    public class CourseController
    {
        private readonly IGameState _state;
        private List<Sector> _course = new List<Sector>();
        private bool _paused;

        public int Count
        {
            get { return _course.Count; }
        }

        public bool Paused
        {
            get { return _paused; }
        }

        public Sector Destination
        {
            get { return _course.Count > 0 ? _course[_course.Count - 1] : null; }
        }

        public CourseController(IGameState state)
        {
            _state = state;
        }

        /// <summary>
        /// Plots the shortest path over known links from the current sector. A destination that
        /// is null, the current sector or unreachable clears the course.
        /// </summary>
        public void Set(Sector destination)
        {
            List<Sector> course = FindPath(_state.MyLoc, destination);
            _paused = false;
            SetCourse(course);
        }

        private void Clear()
        {
            SetCourse(new List<Sector>());
        }

        public void Pause()
        {
            if (_paused)
                return;
            _paused = true;
            _state.UI.Show(new MovementStatusChangedEventArgs(_state, false));
        }

        public void Resume()
        {
            if (!_paused)
                return;
            _paused = false;
            _state.UI.Show(new MovementStatusChangedEventArgs(_state, true));
        }

        /// <summary>
        /// Drops the sectors already reached, then moves toward the next one once the move cooldown
        /// is done and the ship is free to move. A next sector that is not a neighbour ends the
        /// course.
        /// </summary>
        public void OnUpdate()
        {
            Sector loc = _state.MyLoc;
            Ship ship = _state.MyShip;
            if (_course.Count == 0 || loc == null || ship == null)
                return;

            int reached = _course.IndexOf(loc);
            if (reached >= 0)
            {
                _course.RemoveRange(0, reached + 1);
                if (_course.Count == 0)
                {
                    Clear();
                    return;
                }
            }
            if (_paused || !_state.MoveCooldown.IsFinished || ship.Stunned || ship.Grappled)
                return;

            Direction dir = loc.GetDirection(_course[0]);
            if (dir == Direction.None)
            {
                Clear();
                return;
            }
            _state.Net.Send(RequestMove.Create(dir));
            _state.MoveCooldown.Set(ship.MoveSpeedMS);
        }

        private void SetCourse(List<Sector> course)
        {
            _course = course;
            _state.UI.Show(new CourseSetEventArgs(_state, new List<Sector>(course)));
        }

        /// <summary>
        /// A* over the links, with G the jumps so far and F the estimate to the goal: the larger
        /// of the x and y distances, since diagonal links exist.
        /// </summary>
        private static List<Sector> FindPath(Sector start, Sector goal)
        {
            List<Sector> path = new List<Sector>();
            if (start == null || goal == null || start == goal || start.Rift != goal.Rift)
                return path;

            List<Sector> touched = new List<Sector>();
            List<Sector> open = new List<Sector>();
            HashSet<Sector> closed = new HashSet<Sector>();
            start.ClearPathfinding();
            start.F = Estimate(start, goal);
            open.Add(start);
            touched.Add(start);
            while (open.Count > 0)
            {
                Sector current = open[0];
                foreach (Sector s in open)
                {
                    if (s.F < current.F)
                        current = s;
                }
                if (current == goal)
                {
                    for (Sector s = goal; s != start; s = s.Parent)
                        path.Insert(0, s);
                    break;
                }
                open.Remove(current);
                closed.Add(current);
                for (int d = 0; d < 8; d++)
                {
                    Sector next = current.GetNeighbor((Direction)d);
                    if (next == null || closed.Contains(next))
                        continue;
                    int g = current.G + 1;
                    if (!open.Contains(next))
                    {
                        next.ClearPathfinding();
                        touched.Add(next);
                        open.Add(next);
                    }
                    else if (g >= next.G)
                    {
                        continue;
                    }
                    next.G = g;
                    next.F = g + Estimate(next, goal);
                    next.Parent = current;
                }
            }
            foreach (Sector s in touched)
                s.ClearPathfinding();
            return path;
        }

        private static int Estimate(Sector a, Sector b)
        {
            return Math.Max(Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }
    }
}
