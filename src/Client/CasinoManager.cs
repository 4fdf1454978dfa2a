namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The casino's place in the game state. No command or request of this library fills it yet.
    /// </summary>
    public class CasinoManager
    {
        public CasinoManager(IGameState state)
        {
        }
    }
}
