using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for the player's ship arriving in a sector, naming the entities found there.
  /// </summary>
  public class LocationChangedEventArgs : GameEventArgs {

    private readonly Sector       _loc;
    private readonly List<Entity> _entities;

    public override GameEventType EventType {
      get { return GameEventType.LocationChanged; }
    }

    public Sector Loc {
      get { return _loc; }
    }

    public IEnumerable<Entity> Entities {
      get { return _entities; }
    }

    public LocationChangedEventArgs(IGameState state, Sector loc, List<Entity> entities) : base(state) {
      _loc      = loc;
      _entities = entities;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Entered ");
      _loc.AppendName(sb);
      // The count includes the player's own ship when the server lists it.
      sb.Append(" (");
      sb.Append(_entities.Count);
      sb.Append(_entities.Count != 1 ? " Entities)" : " Entity)");
      for (int i = 0; i < _entities.Count; i++) {
        sb.Append(i == 0 ? ": " : ", ");
        _entities[i].AppendName(sb, true);
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
