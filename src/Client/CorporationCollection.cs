/*
 * Caches client corporations by short ID and creates each one on first lookup, so every caller
 * asking for the same ID shares one ClientCorporation built with the shared game state. A name
 * lookup searches only corporations already created through an ID lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TheInfiniteBlack.Library.Client
{
    public class CorporationCollection
    {
        private readonly IGameState _state;
        private readonly Dictionary<short, ClientCorporation> _values = new Dictionary<short, ClientCorporation>();
        
        public IEnumerable<ClientCorporation> Values { get { return _values.Values; } }

        public CorporationCollection(IGameState state)
        {
            _state = state;
        }

        public ClientCorporation Get(short id)
        {
            // short.MinValue is treated as no corporation: it returns null and adds nothing to the
            // cache.
            if (id == short.MinValue)
                return null;

            ClientCorporation value;
            if (_values.TryGetValue(id, out value))
                return value;

            value = new ClientCorporation(_state, id);
            _values[id] = value;
            return value;
        }

        public ClientCorporation Get(string name)
        {
            // The name match ignores case, and a name that matches no cached corporation gives
            // null.
            return _values.Values.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
