/*
 * Builds request -20 with three fields: the item, the star port's ID (or int.MinValue when
 * starport is null), and a bool that picks black dollars over credits.
 */
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -20: buys an item from a star port.</summary>
	public static class RequestItemBuy {
		public static INetworkData Create(EquipmentItem item, StarPort starport, bool blackDollars) {
			var buffer = new RequestBuffer(-20, 38);
			item.Write(buffer);
			buffer.Write(starport == null ? int.MinValue : starport.ID);
			buffer.Write(blackDollars);
			return buffer;
		}
	}
}
