/*
 * Builds request -27, whose single field is the item to take off, written by EquipmentItem.Write.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -27: unequips an item.</summary>
	public static class RequestItemUnequip {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-27, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
