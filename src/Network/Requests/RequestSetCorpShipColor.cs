namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -37: sets the corporation's ship color.</summary>
	public static class RequestSetCorpShipColor {
		public static INetworkData Create(sbyte color) {
			var buffer = new RequestBuffer(-37, 2);
			buffer.Write(color);
			return buffer;
		}
	}
}
