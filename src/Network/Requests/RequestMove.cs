using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -3: moves the ship one sector toward a direction.</summary>
	public static class RequestMove {
		public static INetworkData Create(Direction dir) {
			var buffer = new RequestBuffer(-3, 2);
			buffer.Write((sbyte)dir);
			return buffer;
		}
	}
}
