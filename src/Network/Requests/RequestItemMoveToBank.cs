using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -21: moves an item to the bank.</summary>
	public static class RequestItemMoveToBank {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-21, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
