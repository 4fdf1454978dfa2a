using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to open a web page. External is true for the system browser, false for a view
  /// inside the host.
  /// </summary>
  public class ShowUrlEventArgs : GameEventArgs {

    private readonly string _url;
    private readonly bool   _external;

    public override GameEventType EventType {
      get { return GameEventType.ShowUrl; }
    }

    public string Url {
      get { return _url; }
    }

    public bool External {
      get { return _external; }
    }

    public ShowUrlEventArgs(IGameState state, string url, bool external) : base(state) {
      _url      = url;
      _external = external;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Opening ");
      sb.Append(_url);
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
