using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for a trade that failed or was cancelled by either side; the host closes its trade
  /// window.
  /// </summary>
  public class TradeFailedEventArgs : GameEventArgs {

    public override GameEventType EventType {
      get { return GameEventType.TradeFailed; }
    }

    public TradeFailedEventArgs(IGameState state) : base(state) {
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("[y]Trade Failed or Cancelled![-]");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
