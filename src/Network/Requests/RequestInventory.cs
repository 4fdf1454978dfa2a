namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -39: asks for an entity's inventory.</summary>
	public static class RequestInventory {
		public static INetworkData Create(int entityId) {
			var buffer = new RequestBuffer(-39, 5);
			buffer.Write(entityId);
			return buffer;
		}
	}
}
