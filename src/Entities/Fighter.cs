using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A small attack craft launched by a carrier; its owner is the carrier's player. A tap attacks it.
	/// </summary>
	public class Fighter : PlayerCombatEntity {

		public override EntityType Type => EntityType.FIGHTER;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}

		public override int MaxHull => 1000;

		public Fighter(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoAttack(this);
		public override void OnLongPress() => OnClick();

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Fighter");
			if (markup)
				sb.Append("[-]");
		}
	}
}
