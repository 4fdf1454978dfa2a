using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// A trade offer between two players, A and B. IsFinal marks the last step, after which the
  /// trade completes unless cancelled.
  /// </summary>
  public class TradeEventArgs : GameEventArgs {

    private readonly TradeParty _a = new TradeParty();
    private readonly TradeParty _b = new TradeParty();
    private bool _isFinal;

    public override GameEventType EventType {
      get { return GameEventType.Trade; }
    }

    public bool IsFinal {
      get { return _isFinal; }
      protected internal set { _isFinal = value; }
    }

    public TradeParty A {
      get { return _a; }
    }

    public TradeParty B {
      get { return _b; }
    }

    public TradeEventArgs(IGameState state) : base(state) {
    }

    /// <summary>
    /// Sends TradeCancel to the server.
    /// </summary>
    public void Cancel() {
      State.Net.Send(RequestTradeCancel.Create());
    }

    /// <summary>
    /// For example "Trade: Ann offers $500 - Bob offers nothing (Final)".
    /// </summary>
    public override void AppendText(StringBuilder sb) {
      sb.Append("Trade: ");
      AppendParty(sb, _a);
      sb.Append(" - ");
      AppendParty(sb, _b);
      if (_isFinal) sb.Append(" (Final)");
    }

    private static void AppendParty(StringBuilder sb, TradeParty party) {
      // A player the client does not know is shown as "?".
      if (party.Player != null) party.Player.AppendName(sb, true);
      else sb.Append("?");
      sb.Append(" offers ");
      bool any = false;
      if (party.Credits != 0) {
        sb.Append("$");
        sb.Append(party.Credits.ToString("#,0"));
        any = true;
      }
      if (party.BlackDollars != 0) {
        if (any) sb.Append(", ");
        sb.Append(party.BlackDollars.ToString("#,0"));
        sb.Append(" BlackDollars");
        any = true;
      }
      if (party.Item != null) {
        if (any) sb.Append(", ");
        party.Item.AppendLongName(sb, true, false);
        any = true;
      }
      if (!any) sb.Append("nothing");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
