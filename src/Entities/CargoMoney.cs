/*
 * A money drop holding credits and BlackDollars. Set reads both as ints, and the drop is lootable
 * while either amount is positive.
 */
using System;
using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public class CargoMoney : CargoEntity {
		private int _credits;
		private int _blackDollars;

		public override EntityType Type => EntityType.CARGO_MONEY;
		public override string Title => "";
		/// <summary>
		/// Credits win when positive: 1500 credits give "$1,500 Credits"; with no credits, 200
		/// BlackDollars give "200 BlackDollars".
		/// </summary>
		public override string SubTitle
			=> _credits <= 0
					? _blackDollars.ToString("#,0") + " BlackDollars"
					: _credits.ToString("$#,0") + " Credits";

		public int Credits => _credits;
		public int BlackDollars => _blackDollars;

		public CargoMoney(IGameState state, int id) : base(state, id) {}

		/// <summary>
		/// Credits are read before BlackDollars, and the stream must hold them in that order.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			_credits = input.GetInt();
			_blackDollars = input.GetInt();
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append("Cargo");
			if (markup)
				sb.Append("[-]");
		}

		public override bool CanLoot(Ship ship) {
			return _credits > 0 || _blackDollars > 0;
		}
	}
}
