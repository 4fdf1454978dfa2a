/*
 * Exercises the network layer over real loopback sockets: frame reassembly in the receiver,
 * ordering in the sender, SocketHelper's connect and close, and TcpClientWithTimeout. Frames are
 * built as raw bytes and then joined or cut, so the test decides where TCP writes split. Pump and
 * short sleeps let the receiver see each piece separately before the next one is sent.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    public class WireTests
    {
        /// <summary>
        /// Returns a complete command 21 player frame, length header included, so tests can join or
        /// slice the bytes.
        /// </summary>
        private static byte[] PlayerFrame(int id, string name)
        {
            var buffer = new RequestBuffer(21, 64);
            Wire.Player(buffer, id, name, short.MinValue, CorpRankType.Recruit, -1, -1);
            return TestServer.Frame(buffer);
        }

        /// <summary>
        /// Binds port 0 to get a free loopback port, then stops listening. Connecting to it is then
        /// refused unless something else takes the port meanwhile.
        /// </summary>
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void DataReceiverRunsJoinedSplitAndLargeFrames()
        {
            using (var host = new TestHost())
            {
                host.LogIn();

                // Two frames in one write.
                host.Server.SendRaw(PlayerFrame(201, "Alpha").Concat(PlayerFrame(202, "Beta")).ToArray());
                // One frame in two writes, cut inside the length header.
                var gamma = PlayerFrame(203, "Gamma");
                host.Server.SendRaw(gamma.Take(1).ToArray());
                // Waiting until Beta is read, then pausing, lets Gamma's single byte arrive in its
                // own read before the rest follows.
                host.Pump(() => host.State.Players.Get(202).Name == "Beta");
                Thread.Sleep(50);
                host.Server.SendRaw(gamma.Skip(1).ToArray());
                // A frame larger than the 10 KB receive buffer.
                var longName = new string('x', 12000);
                // At over 12000 bytes, this frame can only arrive across several fills of the
                // receive buffer.
                host.Server.SendRaw(PlayerFrame(204, longName));
                host.Pump(() => host.State.Players.Get(204).Name == longName);

                Assert.Equal("Alpha", host.State.Players.Get(201).Name);
                Assert.Equal("Gamma", host.State.Players.Get(203).Name);
                // Every frame was handled without dropping the connection.
                Assert.True(host.State.Net.Connected);

                // Connecting anew while a frame is half read: the old bytes and the old socket's
                // receive must not reach the new connection.
                host.Server.SendRaw(PlayerFrame(205, "Delta").Take(5).ToArray());
                Thread.Sleep(50);
                using (var next = new TestServer())
                {
                    var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Connect(IPAddress.Loopback, next.Port);
                    // The client switches to a new socket while five bytes of Delta sit unread on
                    // the old one.
                    host.State.Net.Connect(socket);
                    next.SendRaw(PlayerFrame(206, "Epsilon"));
                    host.Pump(() => host.State.Players.Get(206).Name == "Epsilon");
                    // The pause and OnUpdate give any late result from the old socket time to
                    // surface; the client must still report connected.
                    Thread.Sleep(100);
                    host.State.OnUpdate();
                    Assert.True(host.State.Net.Connected);
                }
            }
        }

        [Fact]
        public void DataSenderDeliversBackToBackRequestsInOrder()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // 500 chats are queued back to back without waiting, so each must arrive whole and
                // in order.
                for (int i = 0; i < 500; i++)
                    host.State.DoChat("m" + i, ChatType.SECTOR);

                for (int i = 0; i < 500; i++)
                {
                    // Each -2 request carries the text first, then the chat type byte.
                    var chat = host.Server.Expect(-2);
                    Assert.Equal("m" + i, chat.GetString());
                    Assert.Equal((sbyte)ChatType.SECTOR, chat.Get());
                }
            }
        }

        [Fact]
        public void SocketHelperConnectsByPollingAndGivesNullWhereNobodyListens()
        {
            using (var server = new TestServer())
            {
                // Polls past the 100 ms timeout, so the abandoned attempt is started again.
                int closed = ClosedPort();
                var watch = Stopwatch.StartNew();
                // For 300 ms, every attempt on the closed port returns null rather than throwing.
                while (watch.ElapsedMilliseconds < 300)
                    Assert.Null(SocketHelper.Connect("127.0.0.1", closed, 100));

                Socket socket = null;
                watch.Restart();
                // The listener may not accept at once, so attempts repeat every 5 ms for up to two
                // seconds.
                while (socket == null && watch.ElapsedMilliseconds < 2000)
                {
                    socket = SocketHelper.Connect("127.0.0.1", server.Port, 1000);
                    Thread.Sleep(5);
                }
                Assert.NotNull(socket);
                Assert.True(socket.Connected);
                // A byte sent from the server side shows the socket really carries data.
                server.Client.Send(new byte[] { 42 });
                var got = new byte[1];
                Assert.Equal(1, socket.Receive(got));
                Assert.Equal(42, got[0]);

                // Close also takes null without throwing. After the real close, the server's
                // Receive returns 0, the TCP end-of-stream signal.
                SocketHelper.Close(socket);
                SocketHelper.Close(null);
                Assert.Equal(0, server.Client.Receive(got));
            }
        }

        [Fact]
        public void TcpClientWithTimeoutConnectsOrRethrowsTheRefusal()
        {
            using (var server = new TestServer())
            {
                // Connect returns the connected client and also marks the wrapper as Connected.
                var client = new TcpClientWithTimeout("127.0.0.1", server.Port, 2000);
                using (var connection = client.Connect())
                {
                    Assert.True(connection.Connected);
                    Assert.True(client.Connected);
                    Assert.NotNull(server.Client);
                }
            }

            var refused = new TcpClientWithTimeout("127.0.0.1", ClosedPort(), 2000);
            // On refusal, the wrapper rethrows the same SocketException it keeps in Exception, and
            // stays unconnected.
            var error = Assert.Throws<SocketException>(() => refused.Connect());
            Assert.Equal(SocketError.ConnectionRefused, error.SocketErrorCode);
            Assert.False(refused.Connected);
            Assert.Same(error, refused.Exception);
        }
    }
}
