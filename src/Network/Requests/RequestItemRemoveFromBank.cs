using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -22: takes an item out of the bank.</summary>
	public static class RequestItemRemoveFromBank {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-22, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
