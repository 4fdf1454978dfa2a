using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// The login was accepted: the player's id, then the player's own ship as an entity.
	/// </summary>
	public class LoginSuccessCommand : Command {
		public LoginSuccessCommand(IByteBuffer input) {
			_playerId = input.GetInt();
			// Entities are read through the state (its entity cache), which the constructor does
			// not have, so the rest of the payload is kept and read in Execute.
			_input = input;
		}
		public override void Execute(GameState state) {
			var ship = (Ship) Entity.Execute(state, _input);
			state.OnLogin(state.Players.Get(_playerId), ship);
		}

		private readonly int _playerId;
		private readonly IByteBuffer _input;
	}
}
