using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// An alliance planet. Friendly planets are where ships are swapped and built.
	/// </summary>
	public class Planet : PlayerCombatEntity {

		private PlanetClass _class;

		public override EntityType Type => EntityType.PLANET;

		public override string Title {
			get {
				var sb = new StringBuilder(100);
				AppendName(sb, false);
				return sb.ToString();
			}
		}
		public override string SubTitle => _class.Name();

		/// <summary>
		/// 6000 per class step above NULL, plus 6000. For example, a CITY planet has 24000.
		/// </summary>
		public override int MaxHull => 6000 + 6000 * (int) _class;

		public PlanetClass Class => _class;

		public Planet(IGameState state, int id) : base(state, id) {}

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
		/// The class byte follows the owner fields.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			base.Set(input);
			_class = (PlanetClass) input.Get();
		}

		/// <summary>
		/// The owning alliance's planet, or just "Planet" without one.
		/// </summary>
		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			if (Alliance != null) {
				Alliance.AppendName(sb, false);
				sb.Append("'s Planet");
			}
			else {
				sb.Append("Planet");
			}
			if (markup)
				sb.Append("[-]");
		}
	}
}
