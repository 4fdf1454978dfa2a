/*
 * Builds the log entry for the player's ship switching its PvP flag. The flag is fixed at
 * construction and picks the text. The entry passes every filter and has no sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for the player's own ship turning its PvP flag on or off.
  /// </summary>
  public class PvPFlagChangeEventArgs : GameEventArgs {

    private readonly bool _flag;

    public override GameEventType EventType {
      get { return GameEventType.PvPFlagChange; }
    }

    public bool Flag {
      get { return _flag; }
    }

    public PvPFlagChangeEventArgs(IGameState state, bool flag) : base(state) {
      _flag = flag;
    }

    public override void AppendText(StringBuilder sb) {
      // True appends the "[r]" enabled line and false the "[g]" disabled line; both strings close
      // their own span with "[-]".
      sb.Append(_flag ? "[r]PvP Flag Enabled![-]" : "[g]PvP Flag Disabled.[-]");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
