namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -11: jumps to Earth or to the corporation's garrison.</summary>
	public static class RequestEarthJump {
		public static INetworkData Create(bool corpJump) {
			var buffer = new RequestBuffer(-11, 2);
			buffer.Write(corpJump);
			return buffer;
		}
	}
}
