/*
 * Removes an auction by id from the watch list and from the local auction list, and raises a
 * removed event only if the local list held it.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class RemoveAuctionCommand : Command {
		internal protected RemoveAuctionCommand(IByteBuffer input) {
			_id = input.GetInt();
		}
		public override void Execute(GameState state) {
			// The watch-list entry is keyed by auction id plus server id, and it is dropped even
			// when no local auction exists.
			if (state.MySettings != null)
				state.MySettings.AuctionWatch.Remove(_id, state.Login.ServerID);
			var removed = state.Auctions.Remove(_id);
			if (removed != null) {
				state.UI.Show(new AuctionRemovedEventArgs(state, removed));
			}
		}

		private readonly int _id;
    }
}
