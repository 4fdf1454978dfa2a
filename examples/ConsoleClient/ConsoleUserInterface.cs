using System;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace ConsoleClient
{
    /// <summary>
    /// The host's view of the game: every event the library raises is printed as one line, its
    /// event type and then its text.
    /// </summary>
    public class ConsoleUserInterface : IUserInterface
    {
        public void Show(GameEventArgs e)
        {
            Console.WriteLine("[" + e.EventType + "] " + e);
        }
    }
}
