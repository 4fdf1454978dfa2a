/*
 * Sets a ship's PvP flag from the server and, for the player's own ship, raises a UI event when
 * the flag actually changed.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class SetPvPFlagCommand : Command {
		internal protected SetPvPFlagCommand(IByteBuffer input) {
			_shipId = input.GetInt();
			_flag = input.GetBool();
		}
		public override void Execute(GameState state) {
			Ship target = state.Entities.Get<Ship>(_shipId);
			var oldFlag = target.PvPFlag;
			target.PvPFlag = _flag;
		
			// This two-part test is equivalent to oldFlag != _flag, so a repeated identical update
			// raises no event.
			if (target == state.MyShip && ((oldFlag == true && _flag == false) ||
				                           (oldFlag == false && _flag == true))) {
				state.UI.Show(new PvPFlagChangeEventArgs(state, _flag));
			}
		}
		private readonly int _shipId;
		private readonly bool _flag;	
	}
}
