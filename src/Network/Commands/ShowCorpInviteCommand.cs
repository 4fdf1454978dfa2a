/*
 * Handles a corporation invite. It auto-rejects when settings say so, and otherwise shows an
 * accept/decline prompt with the corporation's name.
 */
using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowCorpInviteCommand : Command {
		internal protected ShowCorpInviteCommand(IByteBuffer input) {
			_corpId = input.GetShort();
		}
		public override void Execute(GameState state) {
			// The reject request is built before the branch because it is sent directly on
			// auto-reject and otherwise becomes the decline action.
			var reject = RequestCorpRejectInvite.Create();
			// While settings are not loaded, the prompt is always shown.
			if (state.MySettings != null && state.MySettings.Social.RejectInvites) {
				state.Net.Send(reject);
				state.ShowEvent("[y]Corporation Invite Auto-Rejected");
			} else {
				var corp = state.Corporations.Get(_corpId);
				var accept = RequestCorpAcceptInvite.Create();
				var sb = new StringBuilder(100);
				corp.AppendName(sb, false);
				sb.Append(" invites you to their Corporation!");
				state.ShowAcceptDecline("Corporation - Invite", sb.ToString(), accept, reject);
			}
		}

		private readonly short _corpId;
    }
}
