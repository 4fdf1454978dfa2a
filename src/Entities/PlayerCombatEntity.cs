using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A combat entity owned by a player, with the owner's corporation, alliance and researched
	/// technology.
	/// </summary>
	public abstract class PlayerCombatEntity : CombatEntity {

		private ClientPlayer _player;
		private ClientCorporation _corporation;
		private ClientAlliance _alliance;
		private Technology _tech;

		public ClientPlayer Player => _player;
		public ClientCorporation Corporation => _corporation;
		public ClientAlliance Alliance => _alliance;
		/// <summary>
		/// Never null once Set has run: an entity sent without technology gets an empty one, so
		/// the garrison research checks can read it.
		/// </summary>
		public Technology Tech => _tech;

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

		protected PlayerCombatEntity(IGameState state, int id) : base(state, id) {}

		/// <summary>
		/// After the hull: an int player id, short corporation and alliance ids (the MinValue of
		/// each means none), then a flag and, when it is set, the seventeen technology flags.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			base.Set(input);
			_player = State.Players.Get(input.GetInt());
			_corporation = State.Corporations.Get(input.GetShort());
			_alliance = State.Alliances.Get(input.GetShort());
			_tech = input.GetBool() ? new Technology(input) : new Technology();
		}
	}
}
