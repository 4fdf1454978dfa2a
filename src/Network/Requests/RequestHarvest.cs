using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -7: Harvests an asteroid.</summary>
	public static class RequestHarvest {
		public static INetworkData Create(Asteroid target) {
			var buffer = new RequestBuffer(-7, 4);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
