using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for an auction being posted or changed (a new bid), with seller, bid and optional
  /// buyout.
  /// </summary>
  public class AuctionUpdatedEventArgs : GameEventArgs {

    private readonly ClientAuction _auction;

    public override GameEventType EventType {
      get { return GameEventType.AuctionUpdated; }
    }

    public ClientAuction Auction {
      get { return _auction; }
    }

    public AuctionUpdatedEventArgs(IGameState state, ClientAuction auction) : base(state) {
      _auction = auction;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Auction Updated! ");
      _auction.AppendName(sb, true);
      sb.Append(" - Seller: ");
      if (_auction.Owner != null) _auction.Owner.AppendName(sb, false);
      sb.Append(" - Bid: $");
      sb.Append(_auction.Bid.ToString("#,0"));
      // The bidder part is left out while no one has bid.
      if (_auction.Bidder != null) {
        sb.Append(" by ");
        _auction.Bidder.AppendName(sb, false);
      }
      if (_auction.BuyoutCredits > 0) {
        sb.Append(" - Buyout: $");
        sb.Append(_auction.BuyoutCredits.ToString("#,0"));
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      // Same rule as a closing auction: AllAuctions shows every one, MyAuctions only those the
      // player sells or leads.
      if (filter.Misc.AllAuctions) return true;
      if (!filter.Misc.MyAuctions) return false;
      if (_auction.Owner  != null && _auction.Owner.Relation  == RelationType.SELF) return true;
      if (_auction.Bidder != null && _auction.Bidder.Relation == RelationType.SELF) return true;
      return false;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
