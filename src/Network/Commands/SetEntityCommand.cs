using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// One entity, new or changed. It is updated in place when already known and added to the
	/// local sector, which ignores an entity already there. Also the answer to an inventory
	/// request.
	/// </summary>
	public class SetEntityCommand : Command {
		public SetEntityCommand(IByteBuffer input) {
			// The entity is read through the state (its entity cache), which the constructor does
			// not have, so the payload is kept and read in Execute.
			_input = input;
		}
		public override void Execute(GameState state) {
			var entity = Entity.Execute(state, _input);
			state.Local.Add(entity);
		}

		private readonly IByteBuffer _input;
	}
}
