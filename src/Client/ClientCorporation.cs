using System.Text;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A corporation as the server describes it: name, alliance, garrison rank and sector, and the
    /// ship color its members fly.
    /// </summary>
    public class ClientCorporation : NamedClientObject
    {
        private string _name = string.Empty;
        private ClientAlliance _alliance;
        private Sector _location;
        private int _garrisonRank;
        private byte _shipColor;

        public ClientAlliance Alliance
        {
            get { return _alliance; }
            protected internal set
            {
                if (_alliance == value)
                    return;
                _alliance = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The sector of the deployed garrison, null while none is deployed.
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

        public int GarrisonRank
        {
            get { return _garrisonRank; }
            protected internal set
            {
                if (_garrisonRank == value)
                    return;
                _garrisonRank = value;
                OnChanged();
            }
        }

        public byte ShipColor
        {
            get { return _shipColor; }
            protected internal set
            {
                if (_shipColor == value)
                    return;
                _shipColor = value;
                OnChanged();
            }
        }

        public ClientCorporation(IGameState state, short id)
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
        /// (FRIEND for the player's own corporation or one of its alliance) and closed with "[-]".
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
            if (me.MyCorporation == this)
                return RelationType.FRIEND;
            if (_alliance != null && _alliance == me.MyAlliance)
                return RelationType.FRIEND;
            return RelationType.NEUTRAL;
        }
    }
}
