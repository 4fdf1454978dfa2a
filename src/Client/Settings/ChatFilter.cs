using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// One switch per chat channel; a channel never switched off shows.
    /// </summary>
    public class ChatFilter
    {
        private readonly Dictionary<ChatType, bool> _types = new Dictionary<ChatType, bool>();

        public bool this[ChatType type]
        {
            get
            {
                bool value;
                return !_types.TryGetValue(type, out value) || value;
            }
            set { _types[type] = value; }
        }
    }
}
