/*
 * A player defense platform whose hull limit and name depend on its level; clicking or
 * long-pressing it attacks it.
 */
using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public class DefensePlatform : DefenseEntity {

		public override EntityType Type => EntityType.DEFENSE_PLATFORM;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}
		/// <summary>
		/// Level 0 gives 28*315 = 8820 hull; level 2 gives 30*315 = 9450.
		/// </summary>
		public override int MaxHull => (28 + Level) * 315;


		public DefensePlatform(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoAttack(this);
		public override void OnLongPress() => OnClick();

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(Tech != null && Tech.AdvancedDefense ? "ADV Defense Platform " : "Defense Platform ");
			// Level indexes NUMERALS, which holds entries for 0 through 30 only.
			sb.Append(Util.NUMERALS[Level]);
			if (markup)
				sb.Append("[-]");
		}
	}
}
