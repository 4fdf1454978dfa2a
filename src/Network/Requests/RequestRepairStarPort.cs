namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -9: Repairs at the star port.</summary>
	public static class RequestRepairStarPort {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-9, 0);
			return buffer;
		}
	}
}
