/*
 * Builds request -17: the resource type, then the amount, both single sbytes, so one request buys
 * at most 127.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -17: buys resources at the star port.</summary>
	public static class RequestResourceBuy {
		public static INetworkData Create(ResourceType resource, sbyte amount) {
			var buffer = new RequestBuffer(-17, 3);
			buffer.Write((sbyte)resource);
			buffer.Write(amount);
			return buffer;
		}
	}
}
