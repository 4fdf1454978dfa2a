/*
 * Builds request -32: the item as EquipmentItem.Write lays it out, then the minimum bid and the
 * buyout as ints.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -32: puts an item up for auction.</summary>
	public static class RequestAuctionSell {
		public static INetworkData Create(EquipmentItem item, int bid, int buyout) {
			var buffer = new RequestBuffer(-32, 41);
			item.Write(buffer);
			buffer.Write(bid);
			buffer.Write(buyout);
			return buffer;
		}
	}
}
