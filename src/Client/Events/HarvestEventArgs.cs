using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for an entity harvesting another (an asteroid, a wreck).
  /// </summary>
  public class HarvestEventArgs : GameEventArgs {

    private readonly Entity _source;
    private readonly Entity _target;

    public override GameEventType EventType {
      get { return GameEventType.Harvest; }
    }

    public Entity Source {
      get { return _source; }
    }

    public Entity Target {
      get { return _target; }
    }

    public HarvestEventArgs(IGameState state, Entity source, Entity target) : base(state) {
      _source = source;
      _target = target;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      sb.Append(" harvests ");
      _target.AppendName(sb, true);
      sb.Append("!");
    }

    /// <summary>
    /// Filtered by the harvester's relation to the player.
    /// </summary>
    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Harvests[_source.Relation];
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      // Harvesting is ship activity, so it follows the combat volume like attacks and jumps.
      // Sources other than ships and NPCs have no harvest sound.
      if (!(systemSettings.CombatSound > 0.0000001F)) return null;
      return SoundHelper.GetHarvestSound(_source);
    }
  }
}
