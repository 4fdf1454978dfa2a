/*
 * Reads an entity id, how the entity left, and a direction for moves and drags, then hands all
 * three to state.Local.Remove.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class RemoveEntityCommand : Command {
		internal protected RemoveEntityCommand(IByteBuffer input) {
			_id = input.GetInt();
			_type = (EntityExitType) input.Get();
			// Only MOVED and DRAGGED messages carry a direction byte. For every other exit type
			// nothing more is read, and Direction.None is used.
			switch (_type) {
				case EntityExitType.MOVED:
				case EntityExitType.DRAGGED:
					_dir = (Direction) input.Get();
					break;
				default:
					_dir = Direction.None;
					break;
			}
		}
		public override void Execute(GameState state) {
			Entity entity = state.Entities.Get<Entity>(_id);
			state.Local.Remove(entity, _type, _dir);
		}
		private readonly int _id;
		private readonly EntityExitType _type;
		private readonly Direction _dir;
    }
}
