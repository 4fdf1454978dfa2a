/*
 * Signals that the bank contents changed, carrying the item list; the entry is a debug-only count
 * line and makes no sound.
 */
using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client.Events {
  public class BankChangedEventArgs : GameEventArgs {

    /// <summary>
    /// The list given to the constructor is kept as that same reference, so later changes to it
    /// show up in Items and in the printed count.
    /// </summary>
    private readonly List<EquipmentItem> _items;

    public override GameEventType EventType {
      get { return GameEventType.BankChanged; }
    }
    
    public List<EquipmentItem> Items {
      get { return _items; }
    }

    public BankChangedEventArgs(IGameState state, List<EquipmentItem> items) : base(state) {
      _items = items;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Bank Changed (");
      sb.Append(_items.Count);
      sb.Append(" Items)");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Debug;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
