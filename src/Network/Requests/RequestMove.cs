using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -3: Moves the ship one sector toward a direction.</summary>
	public static class RequestMove {
		public static INetworkData Create(Direction dir) {
			var buffer = new RequestBuffer(-3, 1);
			buffer.Write((sbyte)dir);
			return buffer;
		}
	}
}
