/*
 * Builds the buyout request: id -30, then the auction's int ID and a bool that picks black dollars
 * over credits.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -30: buys an auction out.</summary>
	public static class RequestAuctionBuyout {
		public static INetworkData Create(ClientAuction auction, bool blackDollars) {
			var buffer = new RequestBuffer(-30, 6);
			buffer.Write(auction.ID);
			buffer.Write(blackDollars);
			return buffer;
		}
	}
}
