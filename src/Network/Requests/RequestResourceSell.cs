/*
 * Builds request -16: the resource type, then the amount, both single sbytes, so one request sells
 * at most 127.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -16: sells resources at the star port.</summary>
	public static class RequestResourceSell {
		public static INetworkData Create(ResourceType resource, sbyte amount) {
			var buffer = new RequestBuffer(-16, 3);
			buffer.Write((sbyte)resource);
			buffer.Write(amount);
			return buffer;
		}
	}
}
