using System.Text;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// An alliance as the server describes it: name, leading corporation, and the class and
    /// sector of its planet.
    /// </summary>
    public class ClientAlliance : NamedClientObject
    {
        private string _name = string.Empty;
        private ClientCorporation _leader;
        private Sector _location;
        private PlanetClass _planet;

        /// <summary>
        /// The corporation that leads the alliance.
        /// </summary>
        public ClientCorporation Leader
        {
            get { return _leader; }
            protected internal set
            {
                if (_leader == value)
                    return;
                _leader = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The sector of the deployed planet, null while none is deployed.
        /// </summary>
        public Sector Location
        {
            get { return _location; }
            protected internal set
            {
                if (_location == value)
                    return;
                _location = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The class of the alliance planet; its value sets the deployment price.
        /// </summary>
        public PlanetClass Planet
        {
            get { return _planet; }
            protected internal set
            {
                if (_planet == value)
                    return;
                _planet = value;
                OnChanged();
            }
        }

        public ClientAlliance(IGameState state, short id)
            : base(state)
        {
        }

        protected internal void SetName(string name)
        {
            if (name == null)
                name = string.Empty;
            if (_name == name)
                return;
            _name = name;
            OnChanged();
        }

        /// <summary>
        /// With markup on, the name is wrapped in the markup of its relation to State.MyPlayer
        /// (FRIEND for the player's own alliance) and closed with "[-]".
        /// </summary>
        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
                sb.Append(GetRelation().GetMarkup());
            sb.Append(_name);
            if (markup)
                sb.Append("[-]");
        }

        private RelationType GetRelation()
        {
            ClientPlayer me = State.MyPlayer;
            if (me == null)
                return RelationType.NULL;
            if (me.MyAlliance == this)
                return RelationType.FRIEND;
            return RelationType.NEUTRAL;
        }
    }
}
