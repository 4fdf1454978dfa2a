/*
 * Models one map sector: fixed coordinates and class, changeable ownership and status data, the
 * players present, and links to up to eight neighbours. The neighbour setters keep links two-way,
 * so setting one side also sets or clears the opposite side on the other sector. Every real change
 * calls OnChanged, which bumps LastChangeFlagID for readers watching for updates. F, G and Parent
 * are scratch values for pathfinding and are reset by ClearPathfinding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
    public abstract class Sector
    {
        private readonly SectorClass _class;
        private readonly int _x, _y;
        protected internal int F, G;
        protected internal Sector Parent;
        
        private AsteroidClass _asteroid = AsteroidClass.NULL;
        private ClientAlliance _alliance;
        private bool _capturePoint;
        private ClientAlliance _capturePointOwner;
        private ClientCorporation _corporation;
        private Sector _e;
        private int _lastChangeFlagId;
        private Sector _n;
        private Sector _ne;
        private Sector _nw;
        /// <summary>
        /// Add and Remove replace this list wholesale and never edit it in place, so a sequence
        /// already handed out through Players does not change under its reader.
        /// </summary>
        private List<ClientPlayer> _players = new List<ClientPlayer>();
        private Sector _s;
        private Sector _se;
        private bool _starPort;
        private SectorStatus _status = SectorStatus.NULL;
        private int _statusTimeSeconds;
        private Sector _sw;
        private Sector _w;

        public abstract bool Rift { get; }

        public int LastChangeFlagID
        {
            get { return _lastChangeFlagId; }
        }

        public bool IsSol
        {
            // Sol is the non-rift sector at zero-based (39, 39), which AppendName shows as "Sector
            // 40 / 40".
            get { return !Rift && _x == 39 && _y == 39; }
        }
        public int X
        {
            get { return _x; }
        }
        public int Y
        {
            get { return _y; }
        }
        public SectorClass Class
        {
            get { return _class; }
        }

        public int PlayerCount { get { return _players.Count; } }
        public IEnumerable<ClientPlayer> Players { get { return _players; } }
        public SectorVisibility Visibility
        {
            get
            {
                // Any known status makes the sector explored. Otherwise a single linked neighbour
                // is enough to make it encountered, and a sector with no status and no links is
                // unexplored.
                if (Status != SectorStatus.NULL)
                    return SectorVisibility.Explored;

                if (_nw != null) return SectorVisibility.Encountered;
                if (_n != null) return SectorVisibility.Encountered;
                if (_ne != null) return SectorVisibility.Encountered;
                if (_e != null) return SectorVisibility.Encountered;
                if (_se != null) return SectorVisibility.Encountered;
                if (_s != null) return SectorVisibility.Encountered;
                if (_sw != null) return SectorVisibility.Encountered;
                if (_w != null) return SectorVisibility.Encountered;

                return SectorVisibility.Unexplored;
            }
        }
        public SectorStatus Status
        {
            get { return _status; }
            set
            {
                // Skipping equal values keeps LastChangeFlagID from moving when nothing changed;
                // the following setters use the same guard.
                if (_status == value)
                    return;
                _status = value;
                OnChanged();
            }
        }
        public int StatusTimeSeconds
        {
            get { return _statusTimeSeconds; }
            set
            {
                if (_statusTimeSeconds == value)
                    return;
                _statusTimeSeconds = value;
                OnChanged();
            }
        }
        public AsteroidClass Asteroid
        {
            get { return _asteroid; }
            set
            {
                if (_asteroid == value)
                    return;

                _asteroid = value;
                OnChanged();
            }
        }
        public bool StarPort
        {
            get { return _starPort; }
            set
            {
                if (_starPort == value)
                    return;

                _starPort = value;
                OnChanged();
            }
        }
        public bool CapturePoint
        {
            get { return _capturePoint; }
            set
            {
                if (_capturePoint == value)
                    return;

                _capturePoint = value;
                OnChanged();
            }
        }
        public ClientAlliance CapturePointOwner
        {
            get { return _capturePointOwner; }
            set
            {
                if (_capturePointOwner == value)
                    return;

                _capturePointOwner = value;
                OnChanged();
            }
        }
        public ClientAlliance Alliance
        {
            // A sector without its own alliance falls back to its corporation's alliance, and
            // gives null only when both are missing.
            get { return _alliance ?? (_corporation != null ? _corporation.Alliance : null); }
            set
            {
                // Unlike the setters above, this one bumps the change counter even when the value
                // is unchanged; Corporation behaves the same way.
                _alliance = value;
                OnChanged();
            }
        }
        public ClientCorporation Corporation
        {
            get { return _corporation; }
            set
            {
                _corporation = value;
                OnChanged();
            }
        }

        public Sector NW
        {
            get { return _nw; }
            // Each direction setter stores the new neighbour first, then unlinks the old
            // neighbour's opposite side if it pointed back here, then links the new neighbour's
            // opposite side. The equality check at the top stops the two setters calling each
            // other forever: the reverse call finds its field already holding the value and
            // returns. Setting null only unlinks.
            set
            {
                if (_nw == value)
                    return;

                Sector old = _nw;
                _nw = value;

                if (old != null && old._se == this)
                    old.SE = null;

                if (_nw != null && _nw._se != this)
                    _nw.SE = this;

                OnChanged();
            }
        }
        public Sector N
        {
            get { return _n; }
            set
            {
                if (_n == value)
                    return;

                // Example: A.N = B calls B.S = A, and that reverse call adds no further link
                // because A._n already holds B. A later A.N = C first sets B.S to null, since B._s
                // still points at A, and then sets C.S to A.
                Sector old = _n;
                _n = value;

                if (old != null && old._s == this)
                    old.S = null;

                if (_n != null && _n._s != this)
                    _n.S = this;

                OnChanged();
            }
        }
        public Sector NE
        {
            get { return _ne; }
            set
            {
                if (_ne == value)
                    return;

                Sector old = _ne;
                _ne = value;

                if (old != null && old._sw == this)
                    old.SW = null;

                if (_ne != null && _ne._sw != this)
                    _ne.SW = this;

                OnChanged();
            }
        }
        public Sector E
        {
            get { return _e; }
            set
            {
                if (_e == value)
                    return;

                Sector old = _e;
                _e = value;

                if (old != null && old._w == this)
                    old.W = null;

                if (_e != null && _e._w != this)
                    _e.W = this;

                OnChanged();
            }
        }
        public Sector SE
        {
            get { return _se; }
            set
            {
                if (_se == value)
                    return;

                Sector old = _se;
                _se = value;

                if (old != null && old._nw == this)
                    old.NW = null;

                if (_se != null && _se._nw != this)
                    _se.NW = this;

                OnChanged();
            }
        }
        public Sector S
        {
            get { return _s; }
            set
            {
                if (_s == value)
                    return;

                Sector old = _s;
                _s = value;

                if (old != null && old._n == this)
                    old.N = null;

                if (_s != null && _s._n != this)
                    _s.N = this;

                OnChanged();
            }
        }
        public Sector SW
        {
            get { return _sw; }
            set
            {
                if (_sw == value)
                    return;

                Sector old = _sw;
                _sw = value;

                if (old != null && old._ne == this)
                    old.NE = null;

                if (_sw != null && _sw._ne != this)
                    _sw.NE = this;

                OnChanged();
            }
        }
        public Sector W
        {
            get { return _w; }
            set
            {
                if (_w == value)
                    return;

                Sector old = _w;
                _w = value;

                if (old != null && old._e == this)
                    old.E = null;

                if (_w != null && _w._e != this)
                    _w.E = this;

                OnChanged();
            }
        }

        protected Sector(int x, int y)
        {
            _x = x;
            _y = y;
            // The class depends only on Rift and the coordinates, so it is fixed once the sector
            // is constructed.
            _class = GetClass(Rift, x, y);
        }

        public Sector GetNeighbor(Direction dir)
        {
            switch (dir)
            {
                case Direction.NW: return _nw;
                case Direction.N: return _n;
                case Direction.NE: return _ne;
                case Direction.E: return _e;
                case Direction.SE: return _se;
                case Direction.S: return _s;
                case Direction.SW: return _sw;
                case Direction.W: return _w;
            }

            // Direction.None, or any value not listed, gives null.
            return null;
        }
        public bool Contains(ClientPlayer player)
        {
            return _players.Contains(player);
        }

        protected internal void Add(ClientPlayer player)
        {
            var list = new List<ClientPlayer>(_players);
            // Removing before adding means a player who is already present moves to the end
            // instead of appearing twice.
            list.Remove(player);
            list.Add(player);
            _players = list;
            OnChanged();
        }
        protected internal void Remove(ClientPlayer player)
        {
            var list = new List<ClientPlayer>(_players);
            // Removing a player who is not present still replaces the list and bumps the change
            // counter.
            list.Remove(player);
            _players = list;
            OnChanged();
        }

        protected internal void ClearPathfinding()
        {
            G = 0;
            F = 0;
            Parent = null;
        }

        public void AppendName(StringBuilder sb)
        {
            // Coordinates are stored zero-based and shown one-based, so x = 0, y = 5 prints
            // "Sector 1 / 6".
            sb.Append(Rift ? "Rift Sector " : "Sector ");
            sb.Append(_x + 1);
            sb.Append(" / ");
            sb.Append(_y + 1);
        }
        public bool IsConnected(Sector target)
        {
            // A null target is never connected, even though empty neighbour slots also hold null.
            if (target == null)
                return false;

            if (_nw == target) return true;
            if (_n == target) return true;
            if (_ne == target) return true;
            if (_e == target) return true;
            if (_se == target) return true;
            if (_s == target) return true;
            if (_sw == target) return true;
            if (_w == target) return true;

            return false;
        }
        public Direction GetDirection(Sector target)
        {
            if (target == null)
                return Direction.None;

            // Directions are checked in the fixed order NW, N, NE, E, SE, S, SW, W, so if one
            // sector is linked on two sides, the first match in that order wins.
            if (_nw == target) return Direction.NW;
            if (_n == target) return Direction.N;
            if (_ne == target) return Direction.NE;
            if (_e == target) return Direction.E;
            if (_se == target) return Direction.SE;
            if (_s == target) return Direction.S;
            if (_sw == target) return Direction.SW;
            if (_w == target) return Direction.W;

            return Direction.None;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(100);
            AppendName(sb);
            return sb.ToString();
        }
        protected internal void OnChanged()
        {
            _lastChangeFlagId++;
        }

        public static SectorClass GetClass(bool rift, int x, int y)
        {
            // The 3 by 3 block from 38 to 40 on both axes is protected on either map. This test
            // runs before the rift test, so rift sector (39, 39) is protected even though IsSol is
            // false for it.
            if ((x >= 38 && x <= 40) && (y >= 38 && y <= 40))
                return SectorClass.PROTECTED;

            if (rift)
                return SectorClass.CONTESTED;

            double dx = (39 - x);
            double dy = (39 - y);
            // Outside that block, non-rift sectors within Euclidean distance 10 of (39, 39) are
            // neutral. For example, (45, 47) gives dx = -6, dy = -8 and distance 10, so it is
            // neutral; (46, 47) gives about 10.63, so it is contested.
            double distance = Math.Sqrt(dx * dx + dy * dy);
            return distance <= 10 ? SectorClass.NEUTRAL : SectorClass.CONTESTED;
        }
    }
}
