/*
 * Reports a money change for an entity, passing the received credits and black dollars amounts to
 * the UI unchanged.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class ShowMoneyEventCommand : Command {
		internal protected ShowMoneyEventCommand(IByteBuffer input) {
			// The message holds three ints in this order: entity id, credits, black dollars.
			_sourceId = input.GetInt();
			_credits = input.GetInt();
			_blackDollars = input.GetInt();
		}
		public override void Execute(GameState state) {
			Entity source = state.Entities.Get<Entity>(_sourceId);
			state.UI.Show(new MoneyChangeEventArgs(state, source, _credits, _blackDollars));
		}
		private readonly int _sourceId;
		private readonly int _credits;
		private readonly int _blackDollars;
	}
}
