using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to flash the screen because the player's own ship was the target of an
  /// attack exchange. The attack itself is logged by AttackEventArgs, so this line is debug-only.
  /// </summary>
  public class CombatFlashEventArgs : GameEventArgs {

    private readonly AttackEventType _type;

    public override GameEventType EventType {
      get { return GameEventType.CombatFlash; }
    }

    public AttackEventType Type {
      get { return _type; }
    }

    public CombatFlashEventArgs(IGameState state, AttackEventType type) : base(state) {
      _type = type;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("[r]Combat Flash (");
      sb.Append(_type);
      sb.Append(")[-]");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Debug;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
