/*
 * Base for entities with hull points and timed stuns; a hull change refreshes the entity and
 * raises a UI event carrying the old and new values.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities {
	public abstract class CombatEntity : Entity {

		private int _hull;
		private long _stunEndTime;

		public abstract int MaxHull { get; }
		public int Hull {
			get {
				return _hull;
			}
			set {
				// Equal values return early, so no change event fires.
				if (_hull == value) return;
				var old = _hull;
				_hull = value;
				OnChanged();
				State.UI.Show(new EntityHullChangedEventArgs(State,this, old, _hull));
			}
		}
		public bool Grappled { get; set; }
		public bool Stunned => _stunEndTime > State.WorldTimeMS;

		protected internal CombatEntity(IGameState state, int id) : base(state, id) {}
		protected internal override void Set(IByteBuffer input) {
			Hull = input.GetShort();
		}
		protected internal void SetStunned(int seconds) {
			// 1000L keeps the product in long range; 5 seconds at world time 10000 ends the stun
			// at 15000, and Stunned stays true until then.
			_stunEndTime = State.WorldTimeMS + seconds * 1000L;
		}
	}
}
