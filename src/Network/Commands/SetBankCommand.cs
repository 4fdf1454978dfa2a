using System.Collections.Generic;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// The whole bank: credits, BlackDollars, reward points in hundredths, combat points, then the
	/// banked items.
	/// </summary>
	public class SetBankCommand : Command {
		public SetBankCommand(IByteBuffer input) {
			_credits = input.GetInt();
			_blackDollars = input.GetInt();
			_rewardPoints = input.GetInt();
			_combatPoints = input.GetInt();
			// The count byte is read unsigned. Null items (unknown type) are dropped after their
			// bytes are read, as the inventories do.
			var count = input.Get() & 0xFF;
			_items = new List<EquipmentItem>(count);
			for (var i = 0; i < count; i++) {
				var item = EquipmentItem.Execute(input);
				if (item != null)
					_items.Add(item);
			}
		}
		public override void Execute(GameState state) {
			// Reward points arrive in hundredths, so 1250 is 12.5 points.
			state.Bank.Set(_credits, _blackDollars, _rewardPoints / 100f, _combatPoints, _items);
			state.UI.Show(new BankChangedEventArgs(state, _items));
		}

		private readonly int _credits;
		private readonly int _blackDollars;
		private readonly int _rewardPoints;
		private readonly int _combatPoints;
		private readonly List<EquipmentItem> _items;
	}
}
