/*
 * Builds request -18, which carries just the item to jettison, as EquipmentItem.Write lays it out.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -18: jettisons an item.</summary>
	public static class RequestItemJettison {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-18, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
