using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -30: Buys an auction out.</summary>
	public static class RequestAuctionBuyout {
		public static INetworkData Create(ClientAuction auction, bool blackDollars) {
			var buffer = new RequestBuffer(-30, 5);
			buffer.Write(auction.ID);
			buffer.Write(blackDollars);
			return buffer;
		}
	}
}
