/*
 * Root of all world entities. Execute decodes one entity update from the buffer, reusing or
 * replacing the instance in the state's entity table, and GetRelation classifies how two entities
 * stand to each other, which drives the name markup.
 */
using System;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Entities {
	public abstract class Entity : NamedClientObject {
		private readonly int _id;

		public abstract EntityType Type { get; }
		public int ID => _id;
		public abstract string Title { get; }
		public abstract string SubTitle { get; }
		/// <summary>
		/// The relation is measured against the player's own ship.
		/// </summary>
		public RelationType Relation => GetRelation(this, State.MyShip);

		public abstract void OnClick();

		public abstract void OnLongPress();

		protected Entity(IGameState state, int id) : base(state) {
			_id = id;
		}

		protected internal abstract void Set(IByteBuffer input);

		public static Entity Execute(IGameState state, IByteBuffer input) {
			var type = (EntityType) input.Get();
			var key = input.GetInt();

			var entity = state.Entities.Get<Entity>(key);
			// A cached entity of another type under the same id is replaced by a fresh one.
			if (entity == null || entity.Type != type) {
				entity = type.Create(state, key);
				state.Entities.Add(entity);
			}

			// Set reads the type-specific fields that follow the type byte and the int id.
			entity.Set(input);
			entity.OnChanged();

			return entity;
		}

		/// <summary>
		/// Checks run in order and the first match wins: nulls, same id, non-combat, NPCs, Earth,
		/// same player, alliance, corporation, then the PvP flags.
		/// </summary>
		public static RelationType GetRelation(Entity a, Entity b) {
			if (a == null || b == null)
				return RelationType.NULL;
			if (a._id == b._id)
				return RelationType.SELF;
			// Once the null and same-id checks pass, cargo and capture points come out neutral.
			if (a is NonCombatEntity || b is NonCombatEntity)
				return RelationType.NEUTRAL;
			if (a.Type == EntityType.NPC) {
				if (b.Type != EntityType.NPC)
					return RelationType.ENEMY;

				return RelationType.FRIEND;
			}
			if (b.Type == EntityType.NPC)
				return RelationType.ENEMY;

			var ac = a as PlayerCombatEntity;
			if (ac == null)
				return RelationType.NEUTRAL;

			if (ac._id == GameSettings.EarthEntityID)
				return RelationType.FRIEND;

			var bc = b as PlayerCombatEntity;
			if (bc == null)
				return RelationType.NEUTRAL;

			if (bc._id == GameSettings.EarthEntityID)
				return RelationType.FRIEND;

			if (ac.Player != null && ac.Player == bc.Player)
				return RelationType.SELF;

			if (ac.Alliance != null && ac.Alliance == bc.Alliance)
				return RelationType.FRIEND;

			if (ac.Corporation != null && ac.Corporation == bc.Corporation)
				return RelationType.FRIEND;
			
			

			var aship = ac as Ship;
			if (aship != null) {
				var bship = bc as Ship;
				// Two ships with no PvP flag set are neutral; every other player pair ends as
				// enemies.
				if (bship != null && !aship.PvPFlag && !bship.PvPFlag)
					return RelationType.NEUTRAL;
			}
			return RelationType.ENEMY;
		}
	}
}
