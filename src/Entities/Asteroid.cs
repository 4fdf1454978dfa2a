using System.Text;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// A harvestable asteroid. Clicking or long-pressing it asks the game state to harvest it.
	/// </summary>
	public class Asteroid : NonCombatEntity {

		private AsteroidClass _class;

		public override EntityType Type => EntityType.ASTEROID;
		/// <summary>
		/// The class name followed by "Asteroid", for example "Metal Asteroid".
		/// </summary>
		public override string Title => _class.Name() + " Asteroid";
		public override string SubTitle => string.Empty;

		public Asteroid(IGameState state, int id) : base(state, id) {}

		public override void OnClick() => State.DoHarvest(this);
		public override void OnLongPress() => OnClick();

		/// <summary>
		/// Reads only the class byte.
		/// </summary>
		protected internal override void Set(IByteBuffer input) {
			_class = (AsteroidClass) input.Get();
		}

		public override void AppendName(StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(_class.Name());
			sb.Append(" Asteroid");
			if (markup)
				sb.Append("[-]");
		}
	}
}
