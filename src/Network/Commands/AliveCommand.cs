/*
 * Reacts to a keep-alive message from the server by passing the game state to state.Net.GotAlive.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class AliveCommand : Command {
		public override void Execute(GameState state) {
			state.Net.GotAlive(state);
		}
	}
}
