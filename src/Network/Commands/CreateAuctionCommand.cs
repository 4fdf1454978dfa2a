/*
 * Reads one auction's full record from a server message, writes it into the client's auction entry
 * with that id, and raises an auction-updated event.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class CreateAuctionCommand : Command {
		/// <summary>
		/// Fields are read in wire order, and the item is parsed from the same buffer between the
		/// id and the owner id, so the order of these reads must match the message.
		/// </summary>
		public CreateAuctionCommand(IByteBuffer input) {
			_id = input.GetInt();
			_item = EquipmentItem.Execute(input);
			_ownerId = input.GetInt();
			_bid = input.GetInt();
			_buyout = input.GetInt();
			_minutes = input.GetShort();
			_lastBidderId = input.GetInt();
		}
		public override void Execute(GameState state) {
			var auction = state.Auctions.Get(_id);
			auction.Item = _item;
			auction.Owner = state.Players.Get(_ownerId);
			auction.Bid = _bid;
			auction.BuyoutCredits = _buyout;
			// Time arrives in minutes and is stored in milliseconds. For example, 90 minutes gives
			// 5,400,000, and even the short maximum of 32767 gives 1,966,020,000, which still fits
			// in an int.
			auction.Time.Set(_minutes * 60 * 1000);
			auction.Bidder = state.Players.Get(_lastBidderId);
			// Auctions that the local player owns, or is the last bidder on, go onto the watch
			// list.
			if (auction.Owner == state.MyPlayer || auction.Bidder == state.MyPlayer) {
				state.MySettings.AuctionWatch.Add(auction);
			}
			//event:
			state.UI.Show(new AuctionUpdatedEventArgs(state, auction));
		}

		private readonly int _id;
		private readonly EquipmentItem _item;
		private readonly int _ownerId;
		private readonly int _bid;
		private readonly int _buyout;
		private readonly short _minutes;
		private readonly int _lastBidderId;
    }
}
