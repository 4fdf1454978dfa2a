using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// Starts one of the player's countdowns: 0 attack, 1 move, 2 repair, 3 harvest, 4 earth
	/// jump, each for ms milliseconds.
	/// </summary>
	public class SetCooldownCommand : Command {
		public SetCooldownCommand(IByteBuffer input) {
			_which = input.Get();
			_ms = input.GetInt();
		}
		public override void Execute(GameState state) {
			TimeComponent time;
			switch (_which) {
				case 0:
					time = state.AttackCooldown;
					break;
				case 1:
					time = state.MoveCooldown;
					break;
				case 2:
					time = state.RepairCooldown;
					break;
				case 3:
					time = state.HarvestCooldown;
					break;
				case 4:
					time = state.EarthJumpTime;
					break;
				// Any other value names no countdown and is dropped.
				default:
					if (Log.Debug)
						Log.D(this, "Execute", "Unknown cooldown " + _which);
					return;
			}
			time.Set(_ms);
		}

		private readonly sbyte _which;
		private readonly int _ms;
	}
}
