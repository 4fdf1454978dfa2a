/*
 * Reports that an entity gained an item: the source id and an item parsed from the same buffer go
 * into a GainItemEventArgs.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands {
    public class ShowGainItemCommand : Command {
		internal protected ShowGainItemCommand(IByteBuffer input) {
			_sourceId = input.GetInt();
			// EquipmentItem.Execute reads the item's bytes immediately after the source id.
			_item = EquipmentItem.Execute(input);
		}
		public override void Execute(GameState state) {
			Entity source = state.Entities.Get<Entity>(_sourceId);
			state.UI.Show(new GainItemEventArgs(state, source, _item));
		}
		private readonly int _sourceId;
		private readonly EquipmentItem _item;
    }
}
