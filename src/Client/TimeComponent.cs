namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A countdown against the game clock (State.WorldTimeMS), so it only runs while OnUpdate
    /// advances that clock. A new one is finished until Set is called.
    /// </summary>
    public class TimeComponent
    {
        private readonly IGameState _state;
        /// <summary>
        /// World time in ms at which the countdown ends.
        /// </summary>
        private long _endTimeMS;

        public bool IsFinished
        {
            get { return _state.WorldTimeMS >= _endTimeMS; }
        }

        /// <summary>
        /// Never negative: a finished countdown gives 0.
        /// </summary>
        public float RemainingSeconds
        {
            get
            {
                long remaining = _endTimeMS - _state.WorldTimeMS;
                return remaining > 0 ? remaining / 1000f : 0f;
            }
        }

        /// <summary>
        /// Rounded to whole seconds, so 2.6 s gives "3".
        /// </summary>
        public string RemainingSecondsString
        {
            get { return RemainingSeconds.ToString("0"); }
        }

        public TimeComponent(IGameState state)
        {
            _state = state;
        }

        /// <summary>
        /// Starts the countdown anew: it ends ms milliseconds of world time from now. 0 or less
        /// finishes it at once.
        /// </summary>
        public void Set(long ms)
        {
            _endTimeMS = _state.WorldTimeMS + ms;
        }
    }
}
