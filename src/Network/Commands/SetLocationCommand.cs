using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// The player's ship is now in this sector, together with these entities.
	/// </summary>
	public class SetLocationCommand : Command {
		public SetLocationCommand(IByteBuffer input) {
			_x = input.Get();
			_y = input.Get();
			_rift = input.GetBool();
			// The count byte is read unsigned, so up to 255 entities fit.
			_count = input.Get() & 0xFF;
			// Entities are read through the state (its entity cache), which the constructor does
			// not have, so the rest of the payload is kept and read in Execute.
			_input = input;
		}
		public override void Execute(GameState state) {
			var entities = new List<Entity>(_count);
			for (var i = 0; i < _count; i++) {
				entities.Add(Entity.Execute(state, _input));
			}
			state.OnMove(state.Map.Get(_x, _y, _rift), entities);
		}

		private readonly sbyte _x;
		private readonly sbyte _y;
		private readonly bool _rift;
		private readonly int _count;
		private readonly IByteBuffer _input;
	}
}
