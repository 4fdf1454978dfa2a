using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// One switch per entity kind for the combat log; a kind never switched off shows.
    /// </summary>
    public class UnitFilter
    {
        private readonly Dictionary<EntityType, bool> _types = new Dictionary<EntityType, bool>();

        public bool this[EntityType type]
        {
            get
            {
                bool value;
                return !_types.TryGetValue(type, out value) || value;
            }
            set { _types[type] = value; }
        }

        public bool IsVisible(Entity entity)
        {
            return entity != null && this[entity.Type];
        }
    }
}
