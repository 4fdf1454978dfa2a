using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The auctions the client has heard of, by id. Get creates an auction on first use, Remove
    /// forgets it once it has closed.
    /// </summary>
    public class AuctionCollection
    {
        private readonly IGameState _state;
        private readonly Dictionary<int, ClientAuction> _values = new Dictionary<int, ClientAuction>();

        public AuctionCollection(IGameState state)
        {
            _state = state;
        }

        public ClientAuction Get(int id)
        {
            // int.MinValue stands for "no auction" and returns null without creating an entry.
            if (id == int.MinValue)
                return null;

            ClientAuction value;
            if (_values.TryGetValue(id, out value))
                return value;

            value = new ClientAuction(_state, id);
            _values[id] = value;
            return value;
        }

        /// <summary>
        /// Returns the auction that was removed, or null when the id was not known.
        /// </summary>
        public ClientAuction Remove(int id)
        {
            ClientAuction value;
            if (!_values.TryGetValue(id, out value))
                return null;

            _values.Remove(id);
            return value;
        }
    }
}
