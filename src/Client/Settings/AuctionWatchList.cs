using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// The auctions the player sells or has bid on, by auction id and the id of the server they
    /// run on.
    /// </summary>
    public class AuctionWatchList
    {
        private readonly Dictionary<sbyte, HashSet<int>> _auctions = new Dictionary<sbyte, HashSet<int>>();

        /// <summary>
        /// Watches the auction on the server its state is logged in to.
        /// </summary>
        public void Add(ClientAuction auction)
        {
            sbyte serverId = auction.State.Login.ServerID;
            HashSet<int> ids;
            if (!_auctions.TryGetValue(serverId, out ids))
            {
                ids = new HashSet<int>();
                _auctions[serverId] = ids;
            }
            ids.Add(auction.ID);
        }

        /// <summary>
        /// Does nothing when the auction is not watched.
        /// </summary>
        public void Remove(int auctionId, sbyte serverId)
        {
            HashSet<int> ids;
            if (_auctions.TryGetValue(serverId, out ids))
                ids.Remove(auctionId);
        }
    }
}
