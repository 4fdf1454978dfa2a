/*
 * Holds entities keyed by ID, and adding an entity whose ID is already stored replaces the earlier
 * one.
 */
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
    public class EntityCollection
    {
        private readonly Dictionary<int, Entity> _values = new Dictionary<int, Entity>();
        
        public IEnumerable<Entity> Values { get { return _values.Values; } }

        public void Add(Entity value)
        {
            _values[value.ID] = value;
        }

        public T Get<T>(int id) where T : Entity
        {
            if (id == int.MinValue)
                return default(T);

            // Gives null both when the ID is unknown and when the stored entity is not a T.
            return _values.ContainsKey(id) ? _values[id] as T : null;
        }
    }
}
