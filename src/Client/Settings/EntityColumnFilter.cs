using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Picks the entities of one column of the local entity list, by entity kind or by any test.
    /// </summary>
    public class EntityColumnFilter
    {
        private readonly Func<Entity, bool> _predicate;

        /// <summary>
        /// Shows the entities whose Type is one of types.
        /// </summary>
        public EntityColumnFilter(params EntityType[] types)
        {
            var set = new HashSet<EntityType>(types);
            _predicate = e => set.Contains(e.Type);
        }

        /// <summary>
        /// Shows the entities for which predicate returns true.
        /// </summary>
        public EntityColumnFilter(Func<Entity, bool> predicate)
        {
            _predicate = predicate;
        }

        /// <summary>
        /// Returns the matching entities in their original order, as a new list.
        /// </summary>
        public IEnumerable<Entity> Apply(IEnumerable<Entity> values)
        {
            return values.Where(_predicate).ToList();
        }
    }
}
