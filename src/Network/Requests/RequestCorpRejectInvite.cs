namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -42: Rejects a corporation invite.</summary>
	public static class RequestCorpRejectInvite {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-42, 0);
			return buffer;
		}
	}
}
