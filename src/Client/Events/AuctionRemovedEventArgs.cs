/*
 * Reports a closed auction: the text lists the item name, the seller, the bid and any buyout
 * price. Visibility depends on whether all auctions or only the player's own are followed, and no
 * sound is produced.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class AuctionRemovedEventArgs : GameEventArgs {

    private readonly ClientAuction _auction;

    public override GameEventType EventType {
      get { return GameEventType.AuctionRemoved; }
    }

    public ClientAuction Auction {
      get { return _auction; }
    }

    public AuctionRemovedEventArgs(IGameState state, ClientAuction auction) : base(state) {
      _auction = auction;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Auction Closed! ");
      _auction.AppendName(sb, true);
      sb.Append(" - Seller: ");
      // With no owner the seller part stays empty, and a zero bid prints nothing after "$" because
      // of the "#,#" format.
      if (_auction.Owner != null)_auction.Owner.AppendName(sb, false);
      sb.Append(" - Bid: $");
      sb.Append(_auction.Bid.ToString("#,#"));
      if (_auction.BuyoutCredits > 0) {
        sb.Append(" - Buyout: $");
        sb.Append(_auction.BuyoutCredits.ToString("#,#"));
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      if (filter.Misc.AllAuctions) return true;
      // Reached only when AllAuctions is off: with MyAuctions on, the auction shows if the player
      // is its seller or its bidder.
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
