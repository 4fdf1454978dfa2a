using System.Text;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A player as the server describes it: name, corporation and rank, ship skin and last known
    /// sector. The alliance is the corporation's, never the player's own.
    /// </summary>
    public class ClientPlayer : NamedClientObject
    {
        private readonly int _id;
        private string _name = string.Empty;
        private ClientCorporation _corporation;
        private CorpRankType _rank = CorpRankType.Recruit;
        private sbyte _shipSkin;
        private Sector _location;

        public int ID
        {
            get { return _id; }
        }

        public ClientCorporation MyCorporation
        {
            get { return _corporation; }
            protected internal set
            {
                if (_corporation == value)
                    return;
                _corporation = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The alliance of the player's corporation, null without either.
        /// </summary>
        public ClientAlliance MyAlliance
        {
            get { return _corporation != null ? _corporation.Alliance : null; }
        }

        /// <summary>
        /// The rank inside the corporation. It only means something while MyCorporation is set.
        /// </summary>
        public CorpRankType Rank
        {
            get { return _rank; }
            protected internal set
            {
                if (_rank == value)
                    return;
                _rank = value;
                OnChanged();
            }
        }

        public sbyte ShipSkin
        {
            get { return _shipSkin; }
            protected internal set
            {
                if (_shipSkin == value)
                    return;
                _shipSkin = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The last sector the player was reported in, null when unknown. Setting it does not
        /// touch the sectors' player lists; SetPlayerCommand keeps those in step.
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
        /// Seen from State.MyPlayer: SELF for that player, FRIEND for a player of the same
        /// corporation or alliance, NEUTRAL otherwise, and NULL while no player is logged in.
        /// </summary>
        public RelationType Relation
        {
            get
            {
                ClientPlayer me = State.MyPlayer;
                if (me == null)
                    return RelationType.NULL;
                if (me == this)
                    return RelationType.SELF;
                if (_corporation != null && _corporation == me.MyCorporation)
                    return RelationType.FRIEND;
                ClientAlliance alliance = MyAlliance;
                if (alliance != null && alliance == me.MyAlliance)
                    return RelationType.FRIEND;
                return RelationType.NEUTRAL;
            }
        }

        public bool IsCorpLeader
        {
            get { return _corporation != null && _rank == CorpRankType.Leader; }
        }

        /// <summary>
        /// A corporation leader whose corporation is the leader of its alliance.
        /// </summary>
        public bool IsAllianceLeader
        {
            get
            {
                if (!IsCorpLeader)
                    return false;
                ClientAlliance alliance = _corporation.Alliance;
                return alliance != null && alliance.Leader == _corporation;
            }
        }

        public ClientPlayer(IGameState state, int id)
            : base(state)
        {
            _id = id;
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
        /// With markup on, the name is wrapped in the relation's markup and closed with "[-]".
        /// </summary>
        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (markup)
                sb.Append(Relation.GetMarkup());
            sb.Append(_name);
            if (markup)
                sb.Append("[-]");
        }
    }
}
