namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Switches for the non-combat log events. Everything shows by default except Debug lines.
    /// </summary>
    public class MiscFilter
    {
        public bool AttackStatus { get; set; }
        public bool FollowStatus { get; set; }
        public bool MovementStatus { get; set; }
        public bool CourseStatus { get; set; }

        /// <summary>
        /// Every auction's updates; overrides MyAuctions.
        /// </summary>
        public bool AllAuctions { get; set; }

        /// <summary>
        /// Updates of auctions the player sells or leads.
        /// </summary>
        public bool MyAuctions { get; set; }

        public bool Achievements { get; set; }

        /// <summary>
        /// Internal lines (hull changes, bank refreshes, silent exits, fighters and drones).
        /// </summary>
        public bool Debug { get; set; }

        public RelationFilter Arrivals { get; set; }
        public RelationFilter Departures { get; set; }

        /// <summary>
        /// Item and XP gains, by who gains.
        /// </summary>
        public RelationFilter Gains { get; set; }

        /// <summary>
        /// Credit and BlackDollar changes, by who gains or loses.
        /// </summary>
        public RelationFilter Money { get; set; }

        /// <summary>
        /// Harvests, by who harvests.
        /// </summary>
        public RelationFilter Harvests { get; set; }

        public MiscFilter()
        {
            AttackStatus = true;
            FollowStatus = true;
            MovementStatus = true;
            CourseStatus = true;
            AllAuctions = true;
            MyAuctions = true;
            Achievements = true;
            Debug = false;
            Arrivals = new RelationFilter();
            Departures = new RelationFilter();
            Gains = new RelationFilter();
            Money = new RelationFilter();
            Harvests = new RelationFilter();
        }
    }
}
