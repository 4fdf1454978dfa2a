namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -41: accepts a corporation invite.</summary>
	public static class RequestCorpAcceptInvite {
		public static INetworkData Create() {
			return new RequestBuffer(-41, 1);
		}
	}
}
