using System.Collections.Generic;
using System.Linq;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Every sector the client has heard of, normal and rift, each created on first use so that a
    /// coordinate always maps to one shared instance.
    /// </summary>
    public class ClientMap
    {
        private readonly Dictionary<int, Sector> _sectors = new Dictionary<int, Sector>();
        private readonly Dictionary<int, Sector> _riftSectors = new Dictionary<int, Sector>();

        public Sector Get(int x, int y, bool rift)
        {
            Dictionary<int, Sector> sectors = rift ? _riftSectors : _sectors;
            int key = (x << 16) | (y & 0xFFFF);
            Sector value;
            if (sectors.TryGetValue(key, out value))
                return value;

            value = rift ? (Sector)new RiftSector(x, y) : new NormalSector(x, y);
            sectors[key] = value;
            return value;
        }

        /// <summary>
        /// Counts every sector's status timer down by one second, stopping at 0.
        /// </summary>
        public void OnSecond()
        {
            foreach (Sector sector in _sectors.Values.Concat(_riftSectors.Values))
            {
                if (sector.StatusTimeSeconds > 0)
                    sector.StatusTimeSeconds--;
            }
        }
    }
}
