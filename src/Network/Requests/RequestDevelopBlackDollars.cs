namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -13: develops a target with black dollars.</summary>
	public static class RequestDevelopBlackDollars {
		public static INetworkData Create(int targetId, int blackDollars) {
			var buffer = new RequestBuffer(-13, 9);
			buffer.Write(targetId);
			buffer.Write(blackDollars);
			return buffer;
		}
	}
}
