namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -42: rejects a corporation invite.</summary>
	public static class RequestCorpRejectInvite {
		public static INetworkData Create() {
			return new RequestBuffer(-42, 1);
		}
	}
}
