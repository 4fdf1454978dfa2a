/*
 * Marker base for entities that GetRelation treats as neutral.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities
{
	public abstract class NonCombatEntity : Entity {
		protected NonCombatEntity(IGameState state, int id) : base(state, id) { }
	}
}
