namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -34: sets the account variables (ship skin and seven values).</summary>
	public static class RequestSetAccountVariables {
		public static INetworkData Create(sbyte shipSkin, int a, int b, int c, int d, int e, int f, int g) {
			var buffer = new RequestBuffer(-34, 30);
			buffer.Write(shipSkin);
			buffer.Write(a);
			buffer.Write(b);
			buffer.Write(c);
			buffer.Write(d);
			buffer.Write(e);
			buffer.Write(f);
			buffer.Write(g);
			return buffer;
		}
	}
}
