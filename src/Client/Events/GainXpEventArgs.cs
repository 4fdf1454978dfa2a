/*
 * Logs experience gained by a ship, adding the player's remaining Mind Surge when that ship is the
 * player's own; visibility follows the gains setting for the ship's relation and there is no
 * sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events  {
  public class GainXpEventArgs : GameEventArgs {

    private readonly Ship _source;
    private readonly int _xp;

    public override GameEventType EventType {
      get { return GameEventType.GainXp; }
    }

    public Ship Source {
      get { return _source; }
    }

    public int XP {
      get { return _xp; }
    }

    public GainXpEventArgs(IGameState state, Ship source, int xp) : base(state) {
      _source = source;
      _xp     = xp;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      sb.Append(" +");
      // An xp of 1500 prints "+1,500 XP" in a comma-grouping culture, while under "#,#" an xp of 0
      // prints "+ XP".
      sb.Append(_xp.ToString("#,#"));
      sb.Append(" XP");
      // Mind Surge is added only when positive and not suspended, formatted with "#,0".
      if (_source == State.MyShip && State.Buyables.MindSurge > 0 && !State.Buyables.SuspendMindSurge) {
        sb.Append(" (");
        sb.Append(State.Buyables.MindSurge.ToString("#,0"));
        sb.Append(" Mind Surge remaining)");
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Gains[_source.Relation];
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
