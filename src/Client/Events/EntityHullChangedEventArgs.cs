/*
 * Debug-only record of a combat entity's hull going from one value to another, shown as the signed
 * difference and making no sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  public class EntityHullChangedEventArgs : GameEventArgs {

    private readonly CombatEntity _source;
    private readonly int _previous;
    private readonly int _current;

    public override GameEventType EventType {
      get { return GameEventType.EntityHullChanged; }
    }

    public CombatEntity Source {
      get { return _source; }
    }

    public int Previous {
      get { return _previous; }
    }

    public int Current {
      get { return _current; }
    }

    /// <summary>
    /// Current minus previous, so losses are negative: a hull dropping from 1000 to 750 gives -250.
    /// </summary>
    public int Delta {
      get { return _current - _previous; }
    }

    public EntityHullChangedEventArgs(IGameState state, CombatEntity source, int previous, int current) : base(state) {
      _source   = source;
      _previous = previous;
      _current  = current;
    }

    public override void AppendText(StringBuilder sb) {
      _source.AppendName(sb, true);
      sb.Append(" hull changed. (");
      // With "#,#", -250 prints "(-250)" and -2500 prints "(-2,500)" in a comma-grouping culture,
      // while an unchanged hull prints "()".
      sb.Append(Delta.ToString("#,#"));
      sb.Append(")");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.Debug;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
