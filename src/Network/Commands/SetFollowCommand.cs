/*
 * Looks up the entity with the received id as a CombatEntity and passes it to state.OnFollow.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class SetFollowCommand : Command {
		internal protected SetFollowCommand(IByteBuffer input) {
			_targetId = input.GetInt();
		}
		public override void Execute(GameState state) {
			CombatEntity target = state.Entities.Get<CombatEntity>(_targetId);
			state.OnFollow(target);
		}
		private readonly int _targetId;
    }
}
