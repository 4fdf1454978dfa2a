using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A defense structure that shields its planet and garrison; like a defense platform, a tap
	/// attacks it.
	/// </summary>
	public class Intradictor : DefenseEntity {

		public override EntityType Type => EntityType.INTRADICTOR;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Adds 315 per level on top of a base of 20 × 315. For example, level 2 gives 22 × 315 =
		/// 6930.
		/// </summary>
		public override int MaxHull => (20 + Level) * 315;

		public Intradictor(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoAttack(this);
		public override void OnLongPress() => OnClick();

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Intradictor ");
			// Level indexes NUMERALS, so it must stay between 0 and 30.
			sb.Append(Util.NUMERALS[Level]);
			if (markup)
				sb.Append("[-]");
		}
	}
}
