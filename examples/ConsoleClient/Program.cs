// A short example of a host program: it hands the library a user interface, an account manager
// and a login, connects, runs the update loop for a few seconds, says one line in sector chat and
// disconnects. Try it against the server stand-in in stubs/GameServer.
//
// Usage: mono ConsoleClient.exe <port> <key> <name> <password> [new]
//   port      the server's port on 127.0.0.1
//   key       16 ASCII characters, the same key the server was started with
//   new       create the account first (the server then asks for a normal login)

using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;

namespace ConsoleClient
{
    public static class Program
    {
        private const int RunMilliseconds = 3000;
        private const int FrameMilliseconds = 50;

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 4 || args.Length > 5 || (args.Length == 5 && args[4] != "new")
                || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: mono ConsoleClient.exe <port> <key> <name> <password> [new]");
                return 2;
            }
            sbyte[] key = KeyFromText(args[1]);
            if (key == null)
            {
                Console.Error.WriteLine("The key must be exactly 16 ASCII characters.");
                return 2;
            }

            var login = new LoginRequest
            {
                ServerIP = "127.0.0.1",
                ServerPort = port,
                Distribution = DistributionType.Linux,
                VersionIdentity = "1.0",
                ServerID = 0,
                Name = args[2],
                Password = args[3],
                IsNewAccount = args.Length == 5,
                // GameState.Connect wants more than five letters or digits in the device id and
                // in the device type made from these three.
                DeviceID = "consoleexample01",
                DeviceOS = "Linux",
                DeviceModel = "Console",
                DeviceName = "Example",
            };
            var state = new GameState(new ConsoleUserInterface(), new AccountManager(), login);

            // This opens the socket; the login itself is sent when the handshake command runs in
            // OnUpdate, which calls Connect(null) again with the server's IV.
            state.Connect(key);

            bool chatted = false;
            var clock = Stopwatch.StartNew();
            bool running = state.Net.Connected;
            while (running && clock.ElapsedMilliseconds < RunMilliseconds)
            {
                state.OnUpdate();
                running = state.Net.Connected;
                if (running && state.IsLoggedIn && !chatted)
                {
                    state.DoChat("Hello from the console example", ChatType.SECTOR);
                    chatted = true;
                }
                Thread.Sleep(FrameMilliseconds);
            }

            if (state.Net.Connected)
                state.Disconnect("Example finished");
            return login.Success ? 0 : 1;
        }

        /// <summary>
        /// The key convention shared with the server stand-in: the bytes of 16 ASCII characters.
        /// </summary>
        private static sbyte[] KeyFromText(string text)
        {
            if (text.Length != 16)
                return null;
            foreach (char c in text)
            {
                if (c < 0x20 || c > 0x7E)
                    return null;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var key = new sbyte[bytes.Length];
            Buffer.BlockCopy(bytes, 0, key, 0, bytes.Length);
            return key;
        }
    }
}
