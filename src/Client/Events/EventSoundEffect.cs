namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// A sound for the host to play: which effect, at what playback rate (pitch), after how many
  /// seconds.
  /// </summary>
  public class EventSoundEffect {

    private readonly SoundEffectType _type;
    private readonly float _rate;
    private readonly float _delay;

    public SoundEffectType Type {
      get { return _type; }
    }

    /// <summary>
    /// Playback rate; 1 is normal speed, lower is deeper.
    /// </summary>
    public float Rate {
      get { return _rate; }
    }

    /// <summary>
    /// Seconds to wait before playing.
    /// </summary>
    public float Delay {
      get { return _delay; }
    }

    public EventSoundEffect(SoundEffectType type, float rate = 1, float delay = 0) {
      _type  = type;
      _rate  = rate;
      _delay = delay;
    }
  }
}
