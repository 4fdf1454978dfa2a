namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -10: Repairs for black dollars.</summary>
	public static class RequestRepairBlackDollar {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-10, 0);
			return buffer;
		}
	}
}
