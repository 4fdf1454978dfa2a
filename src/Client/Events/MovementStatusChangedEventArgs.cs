/*
 * Reports that movement was paused or resumed from a single flag; it shows under the
 * movement-status filter and makes no sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class MovementStatusChangedEventArgs : GameEventArgs {

    private readonly bool _isMoving;

    public override GameEventType EventType {
      get { return GameEventType.MovementChanged; }
    }

    public bool IsMoving {
      get { return _isMoving; }
    }

    public MovementStatusChangedEventArgs(IGameState state, bool isMoving) : base(state) {
      _isMoving = isMoving;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append(_isMoving ? "Movement Resumed" : "Movement Paused");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.MovementStatus;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
