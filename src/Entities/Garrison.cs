using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A corporation's garrison: it stores items and holds the corporation's technology, which its
	/// level limits.
	/// </summary>
	public class Garrison : DefenseEntity {

		private List<EquipmentItem> _inventory = new List<EquipmentItem>();

		public override EntityType Type => EntityType.GARRISON;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Adds 315 per level on top of a base of 50 × 315. For example, level 10 gives 60 × 315 =
		/// 18900.
		/// </summary>
		public override int MaxHull => (50 + Level) * 315;

		public List<EquipmentItem> Inventory => _inventory;

		public Garrison(IGameState state, int id) : base(state, id) {}

		/// <summary>
		/// Same rules as a ship tap, without the follow: non-enemies are repaired when TapToRepair
		/// is on; the current attack target shows details (enemy with TapToAttack) or drops the
		/// attack; an enemy is attacked with TapToAttack on; anything else shows details.
		/// </summary>
		public override void OnClick() {
			switch (Relation) {
				case RelationType.NEUTRAL:
				case RelationType.SELF:
				case RelationType.FRIEND:
					if (State.MySettings.EntityList.TapToRepair) {
						State.DoRepair(this);
						return;
					}
					break;
			}

			if (State.MyAttackTarget == this) {
				if (Relation == RelationType.ENEMY && State.MySettings.EntityList.TapToAttack) {
					State.UI.Show(new ShowEntityDetailEventArgs(State, this));
					return;
				}
				State.DoAttack(null);
			}
			else if (State.MySettings.EntityList.TapToAttack && Relation == RelationType.ENEMY) {
				State.DoAttack(this);
			}
			else {
				State.UI.Show(new ShowEntityDetailEventArgs(State, this));
			}
		}

		/// <summary>
		/// The opposite of a tap for repair; an enemy is attacked.
		/// </summary>
		public override void OnLongPress() {
			switch (Relation) {
				case RelationType.NEUTRAL:
				case RelationType.SELF:
				case RelationType.FRIEND:
					if (State.MySettings.EntityList.TapToRepair)
						State.UI.Show(new ShowEntityDetailEventArgs(State, this));
					else
						State.DoRepair(this);
					break;
				default:
					if (State.MyAttackTarget != this)
						State.DoAttack(this);
					break;
			}
		}

		/// <summary>
		/// After the defense fields: a one-byte item count and the items. Null items are read and
		/// skipped, as in StarPort.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			base.Set(input);
			int itemCount = input.Get() & 0xFF;
			var items = new List<EquipmentItem>(itemCount);
			for (int i = 0; i < itemCount; i++) {
				var item = EquipmentItem.Execute(input);
				if (item != null)
					items.Add(item);
			}
			_inventory = items;
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Garrison ");
			// Level indexes NUMERALS, so it must stay between 0 and 30.
			sb.Append(Util.NUMERALS[Level]);
			if (markup)
				sb.Append("[-]");
		}
	}
}
