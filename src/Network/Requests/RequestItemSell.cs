using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -19: Sells an item to a star port.</summary>
	public static class RequestItemSell {
		public static INetworkData Create(EquipmentItem item, StarPort starport) {
			var buffer = new RequestBuffer(-19, 36);
			item.Write(buffer);
			buffer.Write(starport == null ? int.MinValue : starport.ID);
			return buffer;
		}
	}
}
