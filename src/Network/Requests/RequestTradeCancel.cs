/*
 * Builds the trade-cancel request, id -45, which has no fields at all.
 */
namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -45: cancels a trade.</summary>
	public static class RequestTradeCancel {
		public static INetworkData Create() {
			return new RequestBuffer(-45, 1);
		}
	}
}
