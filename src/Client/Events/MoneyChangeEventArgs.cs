using System;
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for an entity's Credits and BlackDollars changing; negative amounts are losses.
  /// The source may be null when the server names an entity the client does not know.
  /// </summary>
  public class MoneyChangeEventArgs : GameEventArgs {

    private readonly Entity _source;
    private readonly int    _credits;
    private readonly int    _blackDollars;

    public override GameEventType EventType {
      get { return GameEventType.MoneyChange; }
    }

    public Entity Source {
      get { return _source; }
    }

    public int Credits {
      get { return _credits; }
    }

    public int BlackDollars {
      get { return _blackDollars; }
    }

    public MoneyChangeEventArgs(IGameState state, Entity source, int credits, int blackDollars) : base(state) {
      _source       = source;
      _credits      = credits;
      _blackDollars = blackDollars;
    }

    /// <summary>
    /// For example "Name +$1,500 Credits, -2 BlackDollars". A zero amount is left out unless both
    /// are zero, which prints "+$0 Credits".
    /// </summary>
    public override void AppendText(StringBuilder sb) {
      if (_source != null) {
        _source.AppendName(sb, true);
        sb.Append(" ");
      }
      if (_credits != 0 || _blackDollars == 0) {
        AppendAmount(sb, _credits, "$", " Credits");
        if (_blackDollars != 0) sb.Append(", ");
      }
      if (_blackDollars != 0) AppendAmount(sb, _blackDollars, "", " BlackDollars");
    }

    private static void AppendAmount(StringBuilder sb, int value, string prefix, string suffix) {
      sb.Append(value < 0 ? "[r]-" : "[g]+");
      sb.Append(prefix);
      // Widened first so that int.MinValue has a positive counterpart.
      sb.Append(Math.Abs((long)value).ToString("#,0"));
      sb.Append(suffix);
      sb.Append("[-]");
    }

    /// <summary>
    /// Filtered by the receiver's relation; an unknown receiver shows unless money is set to
    /// Never.
    /// </summary>
    public override bool IsVisible(GameEventsFilter filter) {
      if (_source == null) return !filter.Misc.Money.Never;
      return filter.Misc.Money[_source.Relation];
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
