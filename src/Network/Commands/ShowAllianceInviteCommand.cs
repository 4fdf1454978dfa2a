/*
 * Handles an alliance invite. If the player's settings reject invites, a rejection is sent
 * automatically; otherwise an accept/decline prompt naming the alliance is shown.
 */
using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowAllianceInviteCommand : Command {
		internal protected ShowAllianceInviteCommand(IByteBuffer input) {
			_allianceId = input.GetShort();
		}
		public override void Execute(GameState state) {
			// The reject request is built before the branch because both paths use it: it is
			// either sent at once or attached as the decline action.
			var reject = RequestAllianceRejectInvite.Create();
			// While settings are not loaded, the invite is never auto-rejected and the prompt is
			// shown.
			if (state.MySettings != null && state.MySettings.Social.RejectInvites) {
				state.Net.Send(reject);
				state.ShowEvent("[y]Alliance Invite Auto-Rejected");
			}
			else {
				var alliance = state.Alliances.Get(_allianceId);
				var accept = RequestAllianceAcceptInvite.Create();
				var sb = new StringBuilder(100);
				alliance.AppendName(sb, false);
				sb.Append(" invites your corporation to their Alliance!");
				state.ShowAcceptDecline("Alliance - Invite", sb.ToString(), accept, reject);
			}
		}

		private readonly short _allianceId;		    
    }
}
