namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// One switch per relation to the player, for events that are shown or hidden by who they
    /// concern.
    /// </summary>
    public class RelationFilter
    {
        public bool Self { get; set; }
        public bool Friend { get; set; }
        public bool Neutral { get; set; }
        public bool Enemy { get; set; }

        /// <summary>
        /// True when every relation is switched off.
        /// </summary>
        public bool Never
        {
            get { return !Self && !Friend && !Neutral && !Enemy; }
        }

        /// <summary>
        /// NULL (no player logged in to compare with) shows unless the filter is set to Never.
        /// </summary>
        public bool this[RelationType relation]
        {
            get
            {
                switch (relation)
                {
                    case RelationType.SELF:
                        return Self;
                    case RelationType.FRIEND:
                        return Friend;
                    case RelationType.NEUTRAL:
                        return Neutral;
                    case RelationType.ENEMY:
                        return Enemy;
                    default:
                        return !Never;
                }
            }
        }

        public RelationFilter()
        {
            Self = true;
            Friend = true;
            Neutral = true;
            Enemy = true;
        }
    }
}
