/*
 * Builds request -25: the item as EquipmentItem.Write lays it out, followed by the engineering
 * type as one sbyte.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -25: engineers an item.</summary>
	public static class RequestItemEngineer {
		public static INetworkData Create(EquipmentItem item, EngineeringType type) {
			var buffer = new RequestBuffer(-25, 34);
			item.Write(buffer);
			buffer.Write((sbyte)type);
			return buffer;
		}
	}
}
