/*
 * Records a change of follow target, with null meaning following has stopped; display depends only
 * on the follow-status flag and no sound is made.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  public class FollowTargetChangedEventArgs : GameEventArgs {

    private readonly CombatEntity _target;

    public override GameEventType EventType {
      get { return GameEventType.FollowTargetChanged; }
    }

    public CombatEntity Target {
      get { return _target; }
    }

    public FollowTargetChangedEventArgs(IGameState state, CombatEntity target) : base(state) {
      _target = target;
    }

    public override void AppendText(StringBuilder sb) {
      // A null target prints "Stopped following." in place of a name, so null is how the end of
      // following is reported.
      if (_target != null) {
        sb.Append("Following ");
        _target.AppendName(sb, true);
        sb.Append(".");
      } else sb.Append("Stopped following.");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.FollowStatus;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
