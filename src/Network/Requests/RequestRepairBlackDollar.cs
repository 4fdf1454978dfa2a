namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -10: repairs for black dollars.</summary>
	public static class RequestRepairBlackDollar {
		public static INetworkData Create() {
			return new RequestBuffer(-10, 1);
		}
	}
}
