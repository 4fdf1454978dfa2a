namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -43: Accepts an alliance invite.</summary>
	public static class RequestAllianceAcceptInvite {
		public static INetworkData Create() {
			var buffer = new RequestBuffer(-43, 0);
			return buffer;
		}
	}
}
