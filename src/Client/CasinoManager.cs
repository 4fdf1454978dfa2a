namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The casino's place in the game state. It only holds the state; no command or request of
    /// this library fills it yet.
    /// </summary>
    public class CasinoManager
    {
        private readonly IGameState _state;

        public CasinoManager(IGameState state)
        {
            _state = state;
        }
    }
}
