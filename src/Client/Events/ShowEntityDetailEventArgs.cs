using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to show the detail view of an entity, after a tap that did not act on it.
  /// </summary>
  public class ShowEntityDetailEventArgs : GameEventArgs {

    private readonly Entity _entity;

    public override GameEventType EventType {
      get { return GameEventType.ShowEntityDetail; }
    }

    public Entity Entity {
      get { return _entity; }
    }

    public ShowEntityDetailEventArgs(IGameState state, Entity entity) : base(state) {
      _entity = entity;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Details: ");
      _entity.AppendName(sb, true);
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
