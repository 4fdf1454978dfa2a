/*
 * Abstract base of game events: it stamps each instance with its creation time, a process-wide
 * sequence number and the game state it belongs to, and makes subclasses supply the event type,
 * text, visibility rule and sound.
 */
using System;
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public abstract class GameEventArgs : EventArgs {
    
    private static int _orderInc;

    private readonly DateTime _time = DateTime.Now;

    private readonly IGameState _state;

    /// <summary>
    /// The initializer runs once per new instance, so ids start at 0 and follow construction order
    /// across all event types.
    /// </summary>
    private readonly int _eventOrderID = _orderInc++;

    public abstract GameEventType EventType { get; }

    public DateTime Time {
      get { return _time; }
    }

    public int EventOrderID {
      get { return _eventOrderID; }
    }

    public IGameState State {
      get { return _state; }
    }

    protected GameEventArgs(IGameState state) {
      _state = state;
    }

    public abstract void AppendText(StringBuilder sb);

    /// <summary>
    /// Passes null account settings, so each subclass's GetSound must accept null there.
    /// </summary>
    public EventSoundEffect GetSound(SystemSettings systemSettings) {
      return GetSound(systemSettings, null);
    }

    public override string ToString() {
      StringBuilder sb = new StringBuilder(1000);
      AppendText(sb);
      return sb.ToString();
    }

    public abstract bool IsVisible(GameEventsFilter filter);

    public abstract EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings);
  }
}
