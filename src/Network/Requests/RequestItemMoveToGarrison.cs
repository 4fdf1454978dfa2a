using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -23: moves an item to the garrison.</summary>
	public static class RequestItemMoveToGarrison {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-23, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
