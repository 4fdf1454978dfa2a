namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -38: purchases a store item by its number.</summary>
	public static class RequestPurchase {
		public static INetworkData Create(sbyte number) {
			var buffer = new RequestBuffer(-38, 2);
			buffer.Write(number);
			return buffer;
		}
	}
}
