/*
 * Maps a one-byte notice code to a client action. The code leads to a login failure, a reconnect
 * after account creation, an explore message, a trade-failed event, or, for any other code, a
 * popup showing the notice's description.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowNoticeCommand : Command {
		internal protected ShowNoticeCommand(IByteBuffer input) {
			_type = (NoticeType) input.Get();
		}
		public override void Execute(GameState state) {
			switch (_type) {
				case NoticeType.LoginInvalid:
					state.OnLoginFailed("Login Invalid! Is your name and password correct?");
					break;
				case NoticeType.NameUnavailable:
					state.OnLoginFailed("Name unavailable! Pick a different one!");
					break;
				case NoticeType.AccountCreateSuccess:
					// IsNewAccount is cleared before Connect(null) runs, so that call sees the
					// account as existing.
					state.Login.IsNewAccount = false;
					state.Connect(null);
					break;
				case NoticeType.ExploreBonus:
					state.ShowEvent("New Sector Explored!");
					break;
				case NoticeType.TradeFailCancel:
					state.UI.Show(new TradeFailedEventArgs(state));
					break;
				default:
					state.ShowPopup(_type.Description(), true);
					break;
			}
		}
		
		private readonly NoticeType _type;
    }
}
