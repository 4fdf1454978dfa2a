using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Looks up alliances by id and creates one on first use, so every id maps to a single shared
    /// instance.
    /// </summary>
    public class AllianceCollection
    {
        private readonly IGameState _state;
        private readonly Dictionary<short, ClientAlliance> _values = new Dictionary<short, ClientAlliance>();

        public AllianceCollection(IGameState state)
        {
            _state = state;
        }

        public ClientAlliance Get(short id)
        {
            // short.MinValue stands for "no alliance" and returns null without creating an entry.
            if (id == short.MinValue)
                return null;

            ClientAlliance value;
            if (_values.TryGetValue(id, out value))
                return value;

            value = new ClientAlliance(_state, id);
            _values[id] = value;
            return value;
        }
    }
}
