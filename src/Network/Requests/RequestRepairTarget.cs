/*
 * Builds request -8 with the ID of the ship or structure to repair, or int.MinValue when the
 * target is null.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -8: repairs another ship or structure.</summary>
	public static class RequestRepairTarget {
		public static INetworkData Create(PlayerCombatEntity target) {
			var buffer = new RequestBuffer(-8, 5);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
