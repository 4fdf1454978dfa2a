using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Asks the host to play a sound that belongs to no log line (damage, UI clicks).
  /// </summary>
  public class SoundEventArgs : GameEventArgs {

    private readonly EventSoundEffect _sound;

    public override GameEventType EventType {
      get { return GameEventType.Sound; }
    }

    public EventSoundEffect Sound {
      get { return _sound; }
    }

    public SoundEventArgs(IGameState state, EventSoundEffect sound) : base(state) {
      _sound = sound;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("Sound: ");
      sb.Append(_sound.Type);
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return true;
    }

    /// <summary>
    /// The sound it carries; the volume settings were applied by whoever raised it.
    /// </summary>
    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return _sound;
    }
  }
}
