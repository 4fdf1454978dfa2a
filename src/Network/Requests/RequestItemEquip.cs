/*
 * Builds request -26, whose only field is the item as EquipmentItem.Write lays it out.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -26: equips an item.</summary>
	public static class RequestItemEquip {
		public static INetworkData Create(EquipmentItem item) {
			var buffer = new RequestBuffer(-26, 33);
			item.Write(buffer);
			return buffer;
		}
	}
}
