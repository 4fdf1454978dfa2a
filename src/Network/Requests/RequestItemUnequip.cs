using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -27: Unequips an item.</summary>
	public static class RequestItemUnequip {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-27, 32);
			item.Write(buffer);
			return buffer;
		}
	}
}
