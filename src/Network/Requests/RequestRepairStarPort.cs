namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -9: repairs at the star port.</summary>
	public static class RequestRepairStarPort {
		public static INetworkData Create() {
			return new RequestBuffer(-9, 1);
		}
	}
}
