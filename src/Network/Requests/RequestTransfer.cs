/*
 * Builds request -15 from five sbyte resource amounts in the order organics, gas, metals,
 * radioactives, dark matter. It then adds the receiving ship's ID, or int.MinValue when target is
 * null.
 */
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -15: transfers resources to another ship.</summary>
	public static class RequestTransfer {
		public static INetworkData Create(sbyte organics, sbyte gas, sbyte metals, sbyte radioactives, sbyte darkMatter, Ship target) {
			var buffer = new RequestBuffer(-15, 10);
			buffer.Write(organics);
			buffer.Write(gas);
			buffer.Write(metals);
			buffer.Write(radioactives);
			buffer.Write(darkMatter);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
