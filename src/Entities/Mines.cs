using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// Mines laid by a player's ship; each attack they make is an explosion. A tap attacks them.
	/// </summary>
	public class Mines : PlayerCombatEntity {

		public override EntityType Type => EntityType.MINES;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}

		public override int MaxHull => 500;

		public Mines(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoAttack(this);
		public override void OnLongPress() => OnClick();

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Mines");
			if (markup)
				sb.Append("[-]");
		}
	}
}
