/*
 * Reports a disconnection with its reason text; it shows under every filter setting and makes no
 * sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class DisconnectEventArgs : GameEventArgs {

    private readonly string _reason;

    public override GameEventType EventType {
      get { return GameEventType.Disconnect; }
    }

    public string Reason {
      get { return _reason; }
    }

    public DisconnectEventArgs(IGameState state, string reason) : base(state) {
      _reason = reason;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Disconnected: ");
      sb.Append(_reason);
    }

    /// <summary>
    /// Returns true whatever the filter, so a disconnect cannot be hidden from the log.
    /// </summary>
    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
