/*
 * Turns a received chat message into either an achievement event or a chat event, and records
 * private-message partners for replies.
 */
using System;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class ShowChatMessageCommand : Command {
		public ShowChatMessageCommand(IByteBuffer input) {
			_text = input.GetString();
			_sender = input.GetString();
			_receiver = input.GetString();
			_type = (ChatType) input.Get();
			
		}
		public override void Execute(GameState state) {
			// An achievement alert is stripped of its decoration: "<b>[lb]* Achievement Earned!
			// -=[ First Kill ]=-" becomes "First Kill", and both the stripped and the full text go
			// to the event.
			if (_type == ChatType.ALERT && _text.Contains("Achievement Earned!")) {
				var stripped = _text.Replace("<b>[lb]* Achievement Earned! -=[ ", "").Replace(" ]=-", "");
				state.UI.Show(new AchievementEventArgs(state, stripped, _text));
			} else {
				state.UI.Show(new ChatEventArgs(state, _text, _receiver, _sender, _type));
				if (_type == ChatType.PRIVATE) {
					// Both sender and receiver are added, so the other party ends up in the reply
					// list whichever way the message went.
					state.AddReply(_sender);
					state.AddReply(_receiver);
				}
			}
		}

		private readonly string _text;
		private readonly string _sender;
		private readonly string _receiver;
		private readonly ChatType _type;
	}
}
