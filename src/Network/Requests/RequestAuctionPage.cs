/*
 * Builds request -28, which asks for one page filtered by item type and rarity, each cast to one
 * sbyte.
 */
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -28: asks for a page of auctions.</summary>
	public static class RequestAuctionPage {
		public static INetworkData Create(ItemType type, ItemRarity rarity) {
			var buffer = new RequestBuffer(-28, 3);
			buffer.Write((sbyte)type);
			buffer.Write((sbyte)rarity);
			return buffer;
		}
	}
}
