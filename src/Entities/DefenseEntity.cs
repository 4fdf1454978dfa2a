using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public abstract class DefenseEntity : PlayerCombatEntity {

		private int _level;

		/// <summary>
		/// Shows the owner in angle brackets. The corporation comes first, then the alliance, then
		/// the player, and "?Unknown" is used when none is set.
		/// </summary>
		public override string SubTitle {
			get {
				var sb = new StringBuilder(50);
				sb.Append("<");
				if (Corporation == null) {
					if (Alliance != null) {
						Alliance.AppendName(sb, false);
					} else {
						if (Player == null) sb.Append("?Unknown");
						else Player.AppendName(sb, false);
					}
				} else {
					Corporation.AppendName(sb, false);
				}
				sb.Append(">");
				return sb.ToString();
			}
		}

		public int Level {
			get {
				return _level;
			}
			// Only a real change raises OnChanged.
			set {
				if (_level==value) return;
				_level = value;
				OnChanged();
			}
		}

		protected DefenseEntity(IGameState state, int id) : base(state, id) { }

		/// <summary>
		/// The level byte follows the owner fields.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			base.Set(input);
			_level = input.Get();
		}
	}
}
