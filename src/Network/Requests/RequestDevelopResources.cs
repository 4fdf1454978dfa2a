/*
 * Builds request -12: the target's int ID, then the resource to develop it with as one sbyte.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -12: develops a target with a resource.</summary>
	public static class RequestDevelopResources {
		public static INetworkData Create(int targetId, ResourceType resource) {
			var buffer = new RequestBuffer(-12, 6);
			buffer.Write(targetId);
			buffer.Write((sbyte)resource);
			return buffer;
		}
	}
}
