/*
 * Builds request -33, whose one field is the ship class to change to, cast to one sbyte.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -33: changes to another owned ship.</summary>
	public static class RequestSwapShip {
		public static INetworkData Create(ShipClass ship) {
			var buffer = new RequestBuffer(-33, 2);
			buffer.Write((sbyte)ship);
			return buffer;
		}
	}
}
