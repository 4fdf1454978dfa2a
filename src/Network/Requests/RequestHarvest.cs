/*
 * Builds request -7 with the asteroid's ID. A null asteroid is sent as int.MinValue, which marks
 * that there is no target.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -7: harvests an asteroid.</summary>
	public static class RequestHarvest {
		public static INetworkData Create(Asteroid target) {
			var buffer = new RequestBuffer(-7, 5);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
