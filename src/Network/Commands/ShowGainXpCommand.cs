/*
 * Adds received XP to a ship's total and then raises a gain-XP event for that ship.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowGainXpCommand : Command {
		internal protected ShowGainXpCommand(IByteBuffer input) {
			_shipId = input.GetInt();
			_xp = input.GetInt();
		}
		public override void Execute(GameState state) {
			Ship source = state.Entities.Get<Ship>(_shipId);
			// The total is updated before the event is raised, so handlers see the new XP.
			source.XP += _xp;
		
			state.UI.Show(new GainXpEventArgs(state, source, _xp));
		}
		private readonly int _shipId;
		private readonly int _xp;
    }
}
