namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -44: Rejects an alliance invite.</summary>
	public static class RequestAllianceRejectInvite {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-44, 0);
			return buffer;
		}
	}
}
