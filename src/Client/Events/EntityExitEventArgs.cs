/*
 * Logs an entity leaving: how it left (silent, dragged, moved, wormhole jump, logout or destroyed)
 * and, where known, in which direction. The exit kind picks the text, the visibility rule and the
 * sound, with debug-only handling for silent exits and for fighters and repair drones. The three
 * wormhole jump kinds share one text and one sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  public class EntityExitEventArgs : GameEventArgs {

    private readonly Entity        _source;
    private readonly EntityExitType _exitType;
    private readonly Direction     _dir;

    public override GameEventType EventType {
      get { return GameEventType.EntityExit; }
    }

    public Entity Source {
      get { return _source; }
    }

    public EntityExitType ExitType {
      get { return _exitType; }
    }

    public Direction Dir {
      get { return _dir; }
    }

    public EntityExitEventArgs(IGameState state, Entity source, EntityExitType exitType, Direction dir) : base(state) {
      _source  = source;
      _exitType = exitType;
      _dir     = dir;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      // Direction.None switches the directional kinds to a no-direction phrasing, e.g. a MOVED
      // exit reads "X jumped <direction name>." with a direction and "X slips away into the void!"
      // without one. An unmatched kind leaves only the name.
      switch (_exitType) {
        case EntityExitType.SILENT:
          if (_dir != Direction.None) {
            sb.Append(" exits ");
            sb.Append(_dir.Name());
            sb.Append(" (Silent).");
          } else sb.Append(" exits (Silent).");
          break;
        case EntityExitType.DRAGGED:
          if (_dir != Direction.None) {
            sb.Append(" was dragged ");
            sb.Append(_dir.Name());
            sb.Append("!");
          } else sb.Append(" was dragged into the void!");
          break;
        case EntityExitType.MOVED:
          if (_dir != Direction.None) {
            sb.Append(" jumped ");
            sb.Append(_dir.Name());
            sb.Append(".");
          } else sb.Append(" slips away into the void!");
          break;
        case EntityExitType.EARTH_JUMP:
        case EntityExitType.CORP_JUMP:
        case EntityExitType.RIFT_JUMP:
          sb.Append(" escapes through a wormhole!");
          break;
        case EntityExitType.LOGOUT:
          sb.Append(" logged out.");
          break;
        case EntityExitType.DESTROYED:
          sb.Append(" was destroyed!");
          break;
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      // Only SILENT and MOVED get rules of their own; every other kind, and a MOVED exit by an
      // entity type not listed, falls through to showing unless departures are set to Never.
      switch (_exitType) {
        case EntityExitType.SILENT:
          return filter.Misc.Debug && filter.Misc.Departures[_source.Relation];
        case EntityExitType.MOVED:
          switch (_source.Type) {
            case EntityType.SHIP:
            case EntityType.NPC:
              return filter.Misc.Departures[_source.Relation];
            case EntityType.FIGHTER:
            case EntityType.REPAIR_DRONE:
              return filter.Misc.Debug && filter.Misc.Departures[_source.Relation];
          }
          break;
      }
      return !filter.Misc.Departures.Never;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      // Under combat volume, wormhole jumps share the earth_jump sound, destruction uses the
      // entity's death sound and a normal move its move sound; silent, dragged and logout exits
      // return no sound.
      if (systemSettings.CombatSound > 0.0000001F) {
        switch (_exitType) {
          case EntityExitType.EARTH_JUMP:
          case EntityExitType.CORP_JUMP:
          case EntityExitType.RIFT_JUMP:
            return new EventSoundEffect(SoundEffectType.earth_jump);
          case EntityExitType.DESTROYED:
            return SoundHelper.GetDeathSound(_source);
          case EntityExitType.MOVED:
            return SoundHelper.GetMoveSound(_source);
        }
      }
      return null;
    }
  }
}
