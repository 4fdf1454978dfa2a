/*
 * Resolves the source and target entity ids of a harvest and reports the pair to the UI as a
 * HarvestEventArgs.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowHarvestCommand : Command {
		internal protected ShowHarvestCommand(IByteBuffer input) {
			_sourceId = input.GetInt();
			// The source id comes first on the wire, then the target id.
			_targetId = input.GetInt();
		}
		public override void Execute(GameState state) {
			Entity source = state.Entities.Get<Entity>(_sourceId);
			Entity target = state.Entities.Get<Entity>(_targetId);
			state.UI.Show(new HarvestEventArgs(state, source, target));
		}
		private readonly int _sourceId;
		private readonly int _targetId;
    }
}
