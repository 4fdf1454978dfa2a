using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// A message from the server, read from its payload when it arrives and run on the game thread.
	/// </summary>
	public abstract class Command {
		public abstract void Execute(GameState state);
	}
}
