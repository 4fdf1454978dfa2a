/*
 * Builds a trade event from both players' offered credits, black dollars and item. It then either
 * shows the event or, when the player rejects trades, cancels it and shows a notice.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class ShowTradeCommand : Command {
		/// <summary>
		/// Wire order is both player ids, then A's credits, black dollars and item, then B's, then
		/// the final flag. Each item read consumes its bytes in between the other fields.
		/// </summary>
		public ShowTradeCommand(IByteBuffer input) {
			_playerIdA = input.GetInt();
			_playerIdB = input.GetInt();
			_playerACredits = input.GetInt();
			_playerABlackDollars = input.GetInt();
			_playerAItem = EquipmentItem.Execute(input);
			_playerBCredits = input.GetInt();
			_playerBBlackDollars = input.GetInt();
			_playerBItem = EquipmentItem.Execute(input);
			_final = input.GetBool();
		}
		public override void Execute(GameState state) {
			var ev = new TradeEventArgs(state);
			ev.IsFinal = _final;
			var a = ev.A;
			var b = ev.B;

			a.Player = state.Players.Get(_playerIdA);
			a.BlackDollars = _playerABlackDollars;
			a.Credits = _playerACredits;
			a.Item = _playerAItem;

			b.Player = state.Players.Get(_playerIdB);
			b.BlackDollars = _playerBBlackDollars;
			b.Credits = _playerBCredits;
			b.Item = _playerBItem;

			// While settings are not loaded, the trade is always shown.
			if (state.MySettings != null && state.MySettings.Social.RejectTrades) {
				// The cancelled event never reaches the UI; only the auto-reject notice does.
				ev.Cancel();
				state.ShowEvent("[y]Trade Request Auto-Rejected");
			} else
				state.UI.Show(ev);
		}

		private readonly int _playerIdA;
		private readonly int _playerIdB;
		
		private readonly int _playerACredits;
		private readonly int _playerABlackDollars;
		private readonly EquipmentItem _playerAItem;

		private readonly int _playerBCredits;
		private readonly int _playerBBlackDollars;
		private readonly EquipmentItem _playerBItem;

		private readonly bool _final;
	}
}
