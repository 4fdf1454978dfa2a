/*
 * Base for lootable cargo: click and long press both call the state's loot action, and each
 * subclass decides CanLoot per ship.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public abstract class CargoEntity : NonCombatEntity {

		public abstract bool CanLoot(Ship ship);
		
		protected CargoEntity(IGameState state, int id) : base(state, id) {}
		public override void OnClick() => State.DoLoot(this);
		public override void OnLongPress() => OnClick();
	}

}
