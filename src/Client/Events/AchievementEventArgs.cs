using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for an achievement alert. Achievement is the name with the alert's wrapper
  /// removed; RawText is the alert as the server sent it.
  /// </summary>
  public class AchievementEventArgs : GameEventArgs {

    private readonly string _achievement;
    private readonly string _rawText;

    public override GameEventType EventType {
      get { return GameEventType.Achievement; }
    }

    public string Achievement {
      get { return _achievement; }
    }

    public string RawText {
      get { return _rawText; }
    }

    public AchievementEventArgs(IGameState state, string achievement, string rawText) : base(state) {
      _achievement = achievement;
      _rawText     = rawText;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("[lb]Achievement Earned: ");
      sb.Append(_achievement);
      sb.Append("[-]");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Achievements;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
