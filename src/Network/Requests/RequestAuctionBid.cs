using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -29: bids the next bid on an auction.</summary>
	public static class RequestAuctionBid {
		public static INetworkData Create(ClientAuction auction) {
			var buffer = new RequestBuffer(-29, 9);
			buffer.Write(auction.ID);
			buffer.Write(auction.NextBid);
			return buffer;
		}
	}
}
