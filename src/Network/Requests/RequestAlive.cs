/*
 * Builds the keep-alive request, id -1, which carries no fields.
 */
namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -1: keep-alive.</summary>
	public static class RequestAlive {
		public static INetworkData Create() {
			return new RequestBuffer(-1, 1);
		}
	}
}
