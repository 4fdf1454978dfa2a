/*
 * Adds a level to player-owned combat entities, read after the owner fields.
 */
using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public abstract class DefenseEntity : PlayerCombatEntity {

		private int _level;

		public int Level {
			get {
				return _level;
			}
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
			// Writing the field skips the setter's OnChanged; Entity.Execute calls OnChanged after
			// Set.
			_level = input.Get();
		}
	}
}
