/*
 * A dropped equipment item: Set decodes the item through EquipmentItem.Execute, and the title,
 * subtitle and name text all come from that item.
 */
using System;
using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities {

	public class CargoItem : CargoEntity {

		private EquipmentItem _item;

		public override EntityType Type => EntityType.CARGO_ITEM;
		public override string Title {
			get {
				var sb = new StringBuilder(200);
				_item.AppendName(sb);
				return sb.ToString();
			}
		}
		/// <summary>
		/// Shows the rarity name and durability, so a durability of 75 ends in "(75%)".
		/// </summary>
		public override string SubTitle => _item.Rarity.Name() + " (" + _item.Durability + "%)";

		public CargoItem(IGameState state, int id) : base(state, id) {}

		protected internal override void Set(IByteBuffer input) {
			_item = EquipmentItem.Execute(input);
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			_item.AppendLongName(sb, markup, false);
		}

		/// <summary>
		/// Lootable whenever an item was decoded; the ship is not checked.
		/// </summary>
		public override bool CanLoot(Ship ship) {
			return _item != null;
		}
	}
}
