/*
 * Builds request -14 from five sbyte amounts in a fixed order: organics, gas, metals,
 * radioactives, dark matter. Because each is an sbyte, one request carries at most 127 of each.
 */
namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -14: jettisons resources from the cargo hold.</summary>
	public static class RequestJettison {
		public static INetworkData Create(sbyte organics, sbyte gas, sbyte metals, sbyte radioactives, sbyte darkMatter) {
			var buffer = new RequestBuffer(-14, 6);
			buffer.Write(organics);
			buffer.Write(gas);
			buffer.Write(metals);
			buffer.Write(radioactives);
			buffer.Write(darkMatter);
			return buffer;
		}
	}
}
