namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -38: Purchases a store item by its number.</summary>
	public static class RequestPurchase {
		public static INetworkData Create(sbyte number) {
			var buffer = new RequestBuffer(-38, 1);
			buffer.Write(number);
			return buffer;
		}
	}
}
