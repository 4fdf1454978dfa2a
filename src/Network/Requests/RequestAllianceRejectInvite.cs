namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -44: rejects an alliance invite.</summary>
	public static class RequestAllianceRejectInvite {
		public static INetworkData Create() {
			return new RequestBuffer(-44, 1);
		}
	}
}
