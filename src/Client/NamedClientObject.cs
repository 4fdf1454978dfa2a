/*
 * Base for client objects whose display name comes from AppendName. Name renders that name without
 * markup into a fresh builder. Subclasses call OnChanged to bump LastChangeFlagID, so a reader
 * holding an older value can tell that the object changed.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Client
{
    public abstract class NamedClientObject
    {
        private readonly IGameState _state;
        private int _lastChangeFlagId;

        public abstract void AppendName(StringBuilder sb, bool markup);
        public virtual string Name
        {
            get
            {
                StringBuilder sb = new StringBuilder(200);
                AppendName(sb, false);
                return sb.ToString();
            }
        }
        public int LastChangeFlagID
        {
            get { return _lastChangeFlagId; }
        }
        public IGameState State
        {
            get { return _state; }
        }

        protected NamedClientObject(IGameState state)
        {
            _state = state;
        }

        protected void OnChanged()
        {
            _lastChangeFlagId++;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
