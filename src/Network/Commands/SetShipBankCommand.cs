using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// Every ship class the account owns; the list replaces the previous one.
	/// </summary>
	public class SetShipBankCommand : Command {
		public SetShipBankCommand(IByteBuffer input) {
			// The count byte is read unsigned.
			var count = input.Get() & 0xFF;
			_ships = new List<ShipClass>(count);
			for (var i = 0; i < count; i++) {
				_ships.Add((ShipClass) input.Get());
			}
		}
		public override void Execute(GameState state) {
			state.Ships.Set(_ships);
		}

		private readonly List<ShipClass> _ships;
	}
}
