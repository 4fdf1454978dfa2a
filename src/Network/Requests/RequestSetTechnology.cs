/*
 * Builds request -36, whose body after the id is written by the Technology itself.
 */
namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -36: sets the garrison's technology.</summary>
	public static class RequestSetTechnology {
		public static INetworkData Create(Technology tech) {
			var buffer = new RequestBuffer(-36, 18);
			tech.Write(buffer);
			return buffer;
		}
	}
}
