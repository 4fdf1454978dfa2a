namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -41: Accepts a corporation invite.</summary>
	public static class RequestCorpAcceptInvite {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-41, 0);
			return buffer;
		}
	}
}
