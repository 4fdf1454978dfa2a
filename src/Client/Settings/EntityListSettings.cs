using System.Linq;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// How the local entity list behaves: what a tap does and which entities each of the four
    /// columns shows.
    /// </summary>
    public class EntityListSettings
    {
        private static readonly EntityType[] Ships = { EntityType.SHIP };

        private static readonly EntityType[] Units =
        {
            EntityType.NPC, EntityType.FIGHTER, EntityType.REPAIR_DRONE, EntityType.MINES
        };

        private static readonly EntityType[] Structures =
        {
            EntityType.PLANET, EntityType.GARRISON, EntityType.DEFENSE_PLATFORM, EntityType.INTRADICTOR,
            EntityType.STARPORT, EntityType.CAPTURE_POINT
        };

        /// <summary>
        /// A tap on a ship that is not an enemy repairs it (a long press shows its details).
        /// </summary>
        public bool TapToRepair { get; set; }

        /// <summary>
        /// A tap on an enemy ship attacks it (a second tap shows its details).
        /// </summary>
        public bool TapToAttack { get; set; }

        /// <summary>
        /// Ships.
        /// </summary>
        public EntityColumnFilter ColumnA { get; set; }

        /// <summary>
        /// NPCs, fighters, repair drones and mines.
        /// </summary>
        public EntityColumnFilter ColumnB { get; set; }

        /// <summary>
        /// Planets, garrisons, defense platforms, intradictors, starports and capture points.
        /// </summary>
        public EntityColumnFilter ColumnC { get; set; }

        /// <summary>
        /// Everything the default first three columns leave out: asteroids and cargo.
        /// </summary>
        public EntityColumnFilter ColumnD { get; set; }

        public EntityListSettings()
        {
            TapToRepair = true;
            TapToAttack = true;
            ColumnA = new EntityColumnFilter(Ships);
            ColumnB = new EntityColumnFilter(Units);
            ColumnC = new EntityColumnFilter(Structures);
            ColumnD = new EntityColumnFilter(e => !Ships.Contains(e.Type) && !Units.Contains(e.Type) && !Structures.Contains(e.Type));
        }
    }
}
