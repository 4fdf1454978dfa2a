namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -40: asks for a player's stats.</summary>
	public static class RequestPlayerStats {
		public static INetworkData Create(int playerId) {
			var buffer = new RequestBuffer(-40, 5);
			buffer.Write(playerId);
			return buffer;
		}
	}
}
