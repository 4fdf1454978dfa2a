/*
 * Builds request -31, which carries only the int ID of the auction to cancel.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -31: cancels an own auction.</summary>
	public static class RequestAuctionCancel {
		public static INetworkData Create(ClientAuction auction) {
			var buffer = new RequestBuffer(-31, 5);
			buffer.Write(auction.ID);
			return buffer;
		}
	}
}
