/*
 * Builds request -6 with the cargo drop's ID, and writes int.MinValue in its place when the target
 * is null.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -6: loots a cargo drop.</summary>
	public static class RequestLoot {
		public static INetworkData Create(CargoEntity target) {
			var buffer = new RequestBuffer(-6, 5);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
