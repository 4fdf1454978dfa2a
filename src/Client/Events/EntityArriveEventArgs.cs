/*
 * Logs an entity arriving, or being dropped when it is cargo, choosing visibility by entity type
 * and relation and playing that entity's move sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class EntityArriveEventArgs : GameEventArgs {

    private readonly Entity _source;

    public override GameEventType EventType {
      get { return GameEventType.EntityEnter; }
    }

    public Entity Source {
      get { return _source; }
    }

    public EntityArriveEventArgs(IGameState state, Entity source) : base(state) {
      _source = source;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      sb.Append(_source is CargoEntity ? " was dropped!" : " arrived!");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      // Ships and NPCs follow the arrivals setting for their relation; fighters and repair drones
      // also need debug on; any other type shows unless arrivals are set to Never.
      switch (_source.Type) {
        case EntityType.SHIP:
        case EntityType.NPC:
          return filter.Misc.Arrivals[_source.Relation];
        case EntityType.FIGHTER:
        case EntityType.REPAIR_DRONE:
          return filter.Misc.Debug && filter.Misc.Arrivals[_source.Relation];
        default:
          return !filter.Misc.Arrivals.Never;
      }
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      // This arrival sound is gated by UI volume rather than combat volume.
      return !(systemSettings.UiSound <= 0.0000001F) ? SoundHelper.GetMoveSound(_source) : null;
    }
  }
}
