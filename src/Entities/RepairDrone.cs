using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A drone launched by a carrier that repairs its side; its owner is the carrier's player. A tap attacks it.
	/// </summary>
	public class RepairDrone : PlayerCombatEntity {

		public override EntityType Type => EntityType.REPAIR_DRONE;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}

		public override int MaxHull => 1000;

		public RepairDrone(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoAttack(this);
		public override void OnLongPress() => OnClick();

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Repair Drone");
			if (markup)
				sb.Append("[-]");
		}
	}
}
