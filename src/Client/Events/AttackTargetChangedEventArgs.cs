/*
 * Records a change of attack target, with null meaning attacking has stopped; display depends only
 * on the attack-status flag and no sound is made.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  public class AttackTargetChangedEventArgs : GameEventArgs {

    private readonly CombatEntity _target;

    public override GameEventType EventType {
      get { return GameEventType.AttackTargetChanged; }
    }

    public CombatEntity Target {
      get { return _target; }
    }

    public AttackTargetChangedEventArgs(IGameState state, CombatEntity target) : base(state) {
      _target = target;
    }

    public override void AppendText(StringBuilder sb) {
      // A null target prints "Stopped attacking." in place of a name, so null is how the end of an
      // attack is reported.
      if (_target != null) {
        sb.Append("Attacking ");
        _target.AppendName(sb, true);
        sb.Append("!");
      } else sb.Append("Stopped attacking.");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.AttackStatus;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
