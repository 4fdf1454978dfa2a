/*
 * Logs an entity gaining an equipment item, written as the entity's name, a "+" and the item's
 * long name; visibility follows the gains setting for the entity's relation and there is no sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client.Events {
  public class GainItemEventArgs : GameEventArgs {

    private readonly Entity        _source;
    private readonly EquipmentItem _item;

    public override GameEventType EventType {
      get { return GameEventType.GainItem; }
    }

    public Entity Source {
      get { return _source; }
    }

    public EquipmentItem Item {
      get { return _item; }
    }

    public GainItemEventArgs(IGameState state, Entity source, EquipmentItem item) : base(state) {
      _source = source;
      _item   = item;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      sb.Append(" +");
      // The item writes its own long name, with the two flags passed straight to its formatting.
      _item.AppendLongName(sb, true, false);
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Gains[_source.Relation];
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
