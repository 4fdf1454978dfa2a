namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -1: Keep-alive request.</summary>
	public static class RequestAlive {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-1, 0);
			return buffer;
		}
	}
}
