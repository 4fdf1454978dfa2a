using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A computer-controlled hull. GetRelation makes it an enemy of everything but other NPCs, so
	/// taps only ever attack, follow or show details.
	/// </summary>
	public class Npc : CombatEntity {

		private NpcClass _class;

		public override EntityType Type => EntityType.NPC;
		public override string Title => _class.Name();
		public override string SubTitle => "<" + Faction.Name() + ">";

		/// <summary>
		/// Fixed per class and rising with size inside each faction block; the largest of each
		/// block is a stationary base with far more hull.
		/// </summary>
		public override int MaxHull {
			get {
				switch (_class) {
					case NpcClass.Drone: return 600;
					case NpcClass.Warrior: return 1000;
					case NpcClass.Defender: return 1600;
					case NpcClass.Predator: return 2400;
					case NpcClass.Queen: return 3600;
					case NpcClass.King: return 5400;
					case NpcClass.Hive: return 20000;

					case NpcClass.Raider: return 700;
					case NpcClass.Bandit: return 900;
					case NpcClass.Outlaw: return 1200;
					case NpcClass.Hijacker: return 1500;
					case NpcClass.Brigand: return 1900;
					case NpcClass.Prowler: return 2400;
					case NpcClass.Marauder: return 3000;
					case NpcClass.Corsair: return 3800;
					case NpcClass.Enforcer: return 4800;
					case NpcClass.Stronghold: return 24000;

					case NpcClass.Colonizer: return 1400;
					case NpcClass.Wayfarer: return 2200;
					case NpcClass.Invader: return 3400;
					case NpcClass.Assassin: return 4200;
					case NpcClass.Reaper: return 5600;
					case NpcClass.SeedWorld: return 30000;

					default: return 1000;
				}
			}
		}

		public NpcClass Class => _class;
		public NpcFaction Faction => _class.Faction();

		public Npc(IGameState state, int id) : base(state, id) {}

		/// <summary>
		/// Tapping the current attack target shows details when TapToAttack is on, otherwise it
		/// drops the attack and a follow on this NPC. Any other tap attacks with TapToAttack on
		/// and shows details with it off.
		/// </summary>
		public override void OnClick() {
			if (State.MyAttackTarget == this) {
				if (Relation == RelationType.ENEMY && State.MySettings.EntityList.TapToAttack) {
					State.UI.Show(new ShowEntityDetailEventArgs(State, this));
					return;
				}
				State.DoAttack(null);
				if (State.MyFollowTarget == this)
					State.DoFollow(null);
			}
			else if (State.MySettings.EntityList.TapToAttack && Relation == RelationType.ENEMY) {
				State.DoAttack(this);
			}
			else {
				State.UI.Show(new ShowEntityDetailEventArgs(State, this));
			}
		}

		/// <summary>
		/// Attacks and follows, but keeps an existing follow on a friend.
		/// </summary>
		public override void OnLongPress() {
			if (State.MyAttackTarget != this)
				State.DoAttack(this);
			if (State.MyFollowTarget != this) {
				if (State.MyFollowTarget == null || State.MyFollowTarget.Relation != RelationType.FRIEND)
					State.DoFollow(this);
			}
		}

		/// <summary>
		/// The class byte follows the hull.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			base.Set(input);
			_class = (NpcClass) input.Get();
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(_class.Name());
			if (markup)
				sb.Append("[-]");
		}
	}
}
