/*
 * Builds request -35: the ship class as one sbyte, then a bool that picks black dollars over
 * credits.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -35: buys a ship.</summary>
	public static class RequestBuyShip {
		public static INetworkData Create(ShipClass ship, bool blackDollars) {
			var buffer = new RequestBuffer(-35, 3);
			buffer.Write((sbyte)ship);
			buffer.Write(blackDollars);
			return buffer;
		}
	}
}
