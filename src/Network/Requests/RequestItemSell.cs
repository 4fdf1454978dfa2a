/*
 * Builds request -19: the item as EquipmentItem.Write lays it out, then the star port's ID, or
 * int.MinValue when starport is null.
 */
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -19: sells an item to a star port.</summary>
	public static class RequestItemSell {
		public static INetworkData Create(EquipmentItem item, StarPort starport) {
			var buffer = new RequestBuffer(-19, 37);
			item.Write(buffer);
			buffer.Write(starport == null ? int.MinValue : starport.ID);
			return buffer;
		}
	}
}
