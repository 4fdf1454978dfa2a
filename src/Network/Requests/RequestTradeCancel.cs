namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -45: Cancels a trade.</summary>
	public static class RequestTradeCancel {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-45, 0);
			return buffer;
		}
	}
}
