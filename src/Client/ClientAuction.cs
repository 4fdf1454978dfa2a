using System;
using System.Text;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// One auction: the item, its seller, the current bid and bidder, the buyout price and the
    /// time left. The Can* checks are the client's own view from the bank and State.MyPlayer; the
    /// server decides.
    /// </summary>
    public class ClientAuction : NamedClientObject
    {
        private readonly int _id;
        private readonly TimeComponent _time;
        private EquipmentItem _item;
        private ClientPlayer _owner;
        private ClientPlayer _bidder;
        private int _bid;
        private int _buyoutCredits;

        public int ID
        {
            get { return _id; }
        }

        public EquipmentItem Item
        {
            get { return _item; }
            protected internal set
            {
                if (_item == value)
                    return;
                _item = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The seller.
        /// </summary>
        public ClientPlayer Owner
        {
            get { return _owner; }
            protected internal set
            {
                if (_owner == value)
                    return;
                _owner = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The player with the highest bid, null while no one has bid.
        /// </summary>
        public ClientPlayer Bidder
        {
            get { return _bidder; }
            protected internal set
            {
                if (_bidder == value)
                    return;
                _bidder = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The highest bid so far, or the starting bid while no one has bid, in Credits.
        /// </summary>
        public int Bid
        {
            get { return _bid; }
            protected internal set
            {
                if (_bid == value)
                    return;
                _bid = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The buyout price in Credits; 0 or less means the auction has no buyout.
        /// </summary>
        public int BuyoutCredits
        {
            get { return _buyoutCredits; }
            protected internal set
            {
                if (_buyoutCredits == value)
                    return;
                _buyoutCredits = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The buyout price converted to BlackDollars with the rate items use
        /// (EquipmentItem.GetBlackDollarValue); 0 when there is no buyout.
        /// </summary>
        public int BuyoutBlackDollars
        {
            get { return _buyoutCredits > 0 ? EquipmentItem.GetBlackDollarValue(_buyoutCredits) : 0; }
        }

        /// <summary>
        /// The bid the next bidder has to make: the starting Bid while no one has bid, otherwise
        /// the current bid raised by 5% (at least $1).
        /// </summary>
        public int NextBid
        {
            get
            {
                if (_bidder == null)
                    return _bid;
                return _bid + Math.Max(1, _bid / 20);
            }
        }

        /// <summary>
        /// Time left until the auction closes.
        /// </summary>
        public TimeComponent Time
        {
            get { return _time; }
        }

        /// <summary>
        /// A logged-in player may bid on an open auction that is neither their own nor already
        /// led by their bid, if they hold NextBid Credits.
        /// </summary>
        public bool CanBid
        {
            get
            {
                ClientPlayer me = State.MyPlayer;
                if (me == null || _owner == me || _bidder == me || _time.IsFinished)
                    return false;
                return NextBid <= State.Bank.Credits;
            }
        }

        /// <summary>
        /// Only the seller may cancel, and only while no one has bid.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                ClientPlayer me = State.MyPlayer;
                return me != null && _owner == me && _bidder == null;
            }
        }

        public ClientAuction(IGameState state, int id)
            : base(state)
        {
            _id = id;
            _time = new TimeComponent(state);
        }

        /// <summary>
        /// A logged-in player may buy out an open auction that has a buyout and is not their own,
        /// if they hold the price in that currency. Only Credits and BlackDollars can buy out.
        /// </summary>
        public bool CanBuyout(CurrencyType currency)
        {
            ClientPlayer me = State.MyPlayer;
            if (me == null || _owner == me || _buyoutCredits <= 0 || _time.IsFinished)
                return false;
            switch (currency)
            {
                case CurrencyType.Credits:
                    return _buyoutCredits <= State.Bank.Credits;
                case CurrencyType.BlackDollars:
                    return BuyoutBlackDollars <= State.Bank.BlackDollars;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The item's long name with durability, or "Auction #id" while the item is unknown.
        /// </summary>
        public override void AppendName(StringBuilder sb, bool markup)
        {
            if (_item == null)
            {
                sb.Append("Auction #");
                sb.Append(_id);
                return;
            }
            _item.AppendLongName(sb, markup, true);
        }
    }
}
