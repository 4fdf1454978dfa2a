namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -43: accepts an alliance invite.</summary>
	public static class RequestAllianceAcceptInvite {
		public static INetworkData Create() {
			return new RequestBuffer(-43, 1);
		}
	}
}
