using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to show a question with two buttons. The host sends Accept or Decline, the
  /// request already built for each answer; either may be null when that answer sends nothing.
  /// </summary>
  public class AcceptDeclineWindowEventArgs : GameEventArgs {

    private readonly string       _title;
    private readonly string       _text;
    private readonly INetworkData _accept;
    private readonly INetworkData _decline;

    public override GameEventType EventType {
      get { return GameEventType.AcceptDeclineWindow; }
    }

    public string Title {
      get { return _title; }
    }

    public string Text {
      get { return _text; }
    }

    public INetworkData Accept {
      get { return _accept; }
    }

    public INetworkData Decline {
      get { return _decline; }
    }

    public AcceptDeclineWindowEventArgs(IGameState state, string title, string text, INetworkData accept, INetworkData decline) : base(state) {
      _title   = title;
      _text    = text;
      _accept  = accept;
      _decline = decline;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("[y]");
      sb.Append(_title);
      sb.Append("[-]: ");
      sb.Append(_text);
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
