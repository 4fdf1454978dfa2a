using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -24: takes an item out of the garrison.</summary>
	public static class RequestItemRemoveFromGarrison {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-24, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
