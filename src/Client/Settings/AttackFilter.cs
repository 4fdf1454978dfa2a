using System.Collections.Generic;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// A relation filter per attack type; each is created showing everything on first use and then
    /// kept, so changes made through it stick.
    /// </summary>
    public class AttackFilter
    {
        private readonly Dictionary<AttackEventType, RelationFilter> _filters = new Dictionary<AttackEventType, RelationFilter>();

        public RelationFilter this[AttackEventType type]
        {
            get
            {
                RelationFilter filter;
                if (!_filters.TryGetValue(type, out filter))
                {
                    filter = new RelationFilter();
                    _filters[type] = filter;
                }
                return filter;
            }
        }
    }
}
