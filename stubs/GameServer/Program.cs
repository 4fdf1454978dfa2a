// A stand-in for the game's server, not a rebuild of it. It speaks just enough of the wire format
// (the frames, commands and requests that the library's ClientNet reads and writes) for the library
// and the example client to log in, see a sector with a few entities, chat and move. Nothing it sends is game logic: the world is made up on the spot.
//
// Usage: mono GameServer.exe <port> <key>
//   port  TCP port to listen on, on 127.0.0.1 only
//   key   16 ASCII characters; their bytes are the AES key the client passes to GameState.Connect
// Stops on Ctrl+C.

using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        private static readonly object _outputLock = new object();
        private static TcpListener _listener;
        private static volatile bool _stopping;

        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("Usage: mono GameServer.exe <port> <key>");
                return 2;
            }
            byte[] key = KeyFromText(args[1]);
            if (key == null)
            {
                Console.Error.WriteLine("The key must be exactly 16 ASCII characters.");
                return 2;
            }

            _listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                _listener.Start();
            }
            catch (SocketException x)
            {
                Console.Error.WriteLine("Cannot listen on 127.0.0.1:" + port + ": " + x.Message);
                return 1;
            }
            Console.CancelKeyPress += OnCancel;
            Print("Listening on 127.0.0.1:" + port + " (Ctrl+C stops)");

            int clientNumber = 0;
            while (!_stopping)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                clientNumber++;
                var session = new ClientSession(client, key, clientNumber);
                var thread = new Thread(session.Run) { IsBackground = true, Name = "client " + clientNumber };
                thread.Start();
            }
            Print("Stopped");
            return 0;
        }

        /// <summary>
        /// The one key convention both programs use: the UTF-8 bytes of 16 ASCII characters.
        /// </summary>
        public static byte[] KeyFromText(string text)
        {
            if (text == null || text.Length != 16)
                return null;
            foreach (char c in text)
            {
                if (c < 0x20 || c > 0x7E)
                    return null;
            }
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// One whole line at a time, whichever client thread prints it.
        /// </summary>
        public static void Print(string line)
        {
            lock (_outputLock)
            {
                Console.WriteLine(line);
                Console.Out.Flush();
            }
        }

        private static void OnCancel(object sender, ConsoleCancelEventArgs e)
        {
            // The listener is stopped here so that AcceptTcpClient returns and Main ends; client
            // threads are background threads and end with the process.
            e.Cancel = true;
            _stopping = true;
            _listener.Stop();
        }
    }
}
