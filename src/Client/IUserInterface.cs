using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Handed in by the host program: every event the game raises is shown through it.
    /// </summary>
    public interface IUserInterface
    {
        void Show(GameEventArgs e);
    }
}
