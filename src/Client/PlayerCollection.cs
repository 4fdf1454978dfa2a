using System;
using System.Collections.Generic;
using System.Linq;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Looks up players by id and creates one on first use, so every id maps to a single shared
    /// instance.
    /// </summary>
    public class PlayerCollection
    {
        private readonly IGameState _state;
        private readonly Dictionary<int, ClientPlayer> _values = new Dictionary<int, ClientPlayer>();

        public PlayerCollection(IGameState state)
        {
            _state = state;
        }

        public ClientPlayer Get(int id)
        {
            // int.MinValue stands for "no player" and returns null without creating an entry.
            if (id == int.MinValue)
                return null;

            ClientPlayer value;
            if (_values.TryGetValue(id, out value))
                return value;

            value = new ClientPlayer(_state, id);
            _values[id] = value;
            return value;
        }

        /// <summary>
        /// Case-insensitive name match over players already created, null if none matches.
        /// Creation happens only through Get(int).
        /// </summary>
        public ClientPlayer Get(string name)
        {
            return _values.Values.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
