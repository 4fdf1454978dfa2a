using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to show a message window. CanClose is false for progress messages that the
  /// user may not dismiss.
  /// </summary>
  public class PopupWindowEventArgs : GameEventArgs {

    private readonly string _text;
    private readonly bool   _canClose;

    public override GameEventType EventType {
      get { return GameEventType.PopupWindow; }
    }

    public string Text {
      get { return _text; }
    }

    public bool CanClose {
      get { return _canClose; }
    }

    public PopupWindowEventArgs(IGameState state, string text, bool canClose) : base(state) {
      _text     = text;
      _canClose = canClose;
    }

    public override void AppendText(StringBuilder sb) {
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
