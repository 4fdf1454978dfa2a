/*
 * A capture point entity that shows which alliance holds it. Set reads a short alliance id and
 * resolves it through the game state's alliance table, and the subtitle and AppendName are built
 * from that alliance, or from unowned wording when there is none.
 */
using System;
using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public class CapturePoint : NonCombatEntity {
		private ClientAlliance _alliance;

		public override EntityType Type => EntityType.CAPTURE_POINT;
		public override string Title => "Capture Point";

		public override string SubTitle {
			get {
				// With no alliance the subtitle is FREE; otherwise it is the plain alliance name
				// in angle brackets.
				if (Alliance == null) return "FREE";
				
				var sb = new StringBuilder(100);
				sb.Append("<");
				Alliance.AppendName(sb, false);
				sb.Append(">");
				return sb.ToString();
			}
		}
		public ClientAlliance Alliance => _alliance;

		public CapturePoint(IGameState state, int id) : base(state, id) {}

		public override void OnClick() {
			
		}

		public override void OnLongPress() => OnClick();

		protected internal override void Set(IByteBuffer input) {
			_alliance = State.Alliances.Get(input.GetShort());
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			if (_alliance != null) {
				_alliance.AppendName(sb, markup);
				sb.Append("\'s Capture Point");
			}
			else {
				sb.Append("Capture Point");
			}
			if (markup)
				sb.Append("[-]");
		}
	}
}
