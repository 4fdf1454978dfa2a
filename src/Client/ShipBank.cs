using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The ship classes the account owns. Set swaps in a new set, it never changes one in place.
    /// </summary>
    public class ShipBank
    {
        private HashSet<ShipClass> _ships = new HashSet<ShipClass>();

        /// <summary>
        /// True when the account owns a ship of that class.
        /// </summary>
        public bool this[ShipClass ship]
        {
            get { return _ships.Contains(ship); }
        }

        protected internal void Set(IEnumerable<ShipClass> ships)
        {
            _ships = new HashSet<ShipClass>(ships);
        }
    }
}
