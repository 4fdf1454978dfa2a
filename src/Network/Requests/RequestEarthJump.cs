namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -11: Jumps to Earth or to the corporation's garrison.</summary>
	public static class RequestEarthJump {
		public static INetworkData Create(bool corpJump) {
			var buffer = new RequestBuffer(-11, 1);
			buffer.Write(corpJump);
			return buffer;
		}
	}
}
