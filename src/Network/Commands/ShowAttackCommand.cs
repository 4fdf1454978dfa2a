/*
 * Applies one combat event between two entities to the client's state and reports it to the UI.
 * The first switch changes hull, grapple or stun state and records the player's last attack time.
 * The second switch plays a damage sound for some event types. Finally an attack event is shown,
 * followed by a combat flash when the player's ship is the target and flashes are enabled.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class ShowAttackCommand : Command {
		internal protected ShowAttackCommand(IByteBuffer input) {
			_sourceId = input.GetInt();
			_targetId = input.GetInt();
			// Damage is read as a short and widened to int; for STUN it is the value passed to
			// SetStunned.
			_damage = input.GetShort();
			_type = (AttackEventType) input.Get();
		}
		public override void Execute(GameState state) {
			Entity source = state.Entities.Get<Entity>(_sourceId);
			Entity target = state.Entities.Get<Entity>(_targetId);
			// targetCE is null when the target is not a CombatEntity, and every change to the
			// target is skipped in that case.
			var targetCE = target as CombatEntity;
			switch (_type) {
				// Only MISS and the four hit types record the last attack time, and only when the
				// player's own ship is the source.
				case AttackEventType.MISS:
					if (source == state.MyShip)
						state.SetLastAttackTime();
					break;
				case AttackEventType.GRAZE:
				case AttackEventType.HIT:
				case AttackEventType.CRITICAL:
				case AttackEventType.SPLASH:
					if (source == state.MyShip)
						state.SetLastAttackTime();
					if (targetCE != null)
						targetCE.Hull -= _damage;
					break;
				case AttackEventType.REPAIR:
					if (targetCE != null)
						targetCE.Hull += _damage;
					break;
				// A collision subtracts the same damage from both the source hull and the target
				// hull.
				case AttackEventType.COLLIDE:
					var srcCE = source as CombatEntity;
					if (srcCE != null)
						srcCE.Hull -= _damage;
					if (targetCE != null)
						targetCE.Hull -= _damage;
					break;
				case AttackEventType.DEFLECT:
				case AttackEventType.RAM:
					if (targetCE != null)
						targetCE.Hull -= _damage;
					break;
				case AttackEventType.GRAPPLE:
					if (targetCE != null)
						targetCE.Grappled = true;
					break;
				case AttackEventType.DEGRAPPLE:
					if (targetCE != null)
						targetCE.Grappled = false;
					break;
				case AttackEventType.STUN:
					if (targetCE != null)
						targetCE.SetStunned(_damage);
					break;
			}
			// SPLASH lowers hull but plays no damage sound, while COLLIDE, DEFLECT and RAM do play
			// one.
			switch (_type) {
				case AttackEventType.GRAZE:
				case AttackEventType.HIT:
				case AttackEventType.CRITICAL:
				case AttackEventType.COLLIDE:
				case AttackEventType.DEFLECT:
				case AttackEventType.RAM:
					DoDamagedSound(state, targetCE);
					break;
				default:
					break;
			}
		
			state.UI.Show(new AttackEventArgs(state, source, target, _damage, _type));
			
			if (target == state.MyShip && state.Accounts.System.CombatFlash) {
				state.UI.Show(new CombatFlashEventArgs(state, _type));
			}
		}
		private static void DoDamagedSound(GameState state, CombatEntity target) {
			// No sound plays when there is no CombatEntity target, when settings are not loaded,
			// or when the combat sound level is at or below 0.0000001.
			if (target == null || state.MySettings == null || state.Accounts.System.CombatSound <= 0.0000001f)
				return;

			var sound = SoundHelper.GetDamagedSound(target);
			if (sound == null)
				return;

			state.UI.Show(new SoundEventArgs(state, sound));
		}
		private readonly int _sourceId;
		private readonly int _targetId;
		private readonly int _damage;
		private readonly AttackEventType _type;
	}
}
