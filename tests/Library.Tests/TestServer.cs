using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Network;

namespace Library.Tests
{
    /// <summary>
    /// A loopback listener that plays the game server in a test: it frames what the test writes
    /// and hands back each request the client sends.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private Socket _client;
        private readonly List<byte> _pending = new List<byte>();

        public TestServer()
        {
            _listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public Socket Client
        {
            get
            {
                if (_client == null)
                {
                    _client = _listener.AcceptSocket();
                    _client.ReceiveTimeout = 5000;
                }
                return _client;
            }
        }

        /// <summary>
        /// Sends one frame: the command id, then what write puts in.
        /// </summary>
        public void Send(sbyte id, Action<IByteBuffer> write = null)
        {
            var buffer = new RequestBuffer(id, 64);
            if (write != null)
                write(buffer);
            SendRaw(Frame(buffer));
        }

        public void SendRaw(byte[] bytes)
        {
            Client.Send(bytes);
        }

        public static byte[] Frame(INetworkData data)
        {
            using (var args = new SocketAsyncEventArgs())
            {
                data.Set(args);
                var bytes = new byte[args.Count];
                Buffer.BlockCopy(args.Buffer, args.Offset, bytes, 0, args.Count);
                return bytes;
            }
        }

        /// <summary>
        /// The next request the client sent, positioned after its id.
        /// </summary>
        public IByteBuffer Receive(out sbyte id)
        {
            var payload = ReadFrame();
            var input = new ResponseBuffer(payload);
            id = input.Get();
            return input;
        }

        /// <summary>
        /// Reads requests until one with the given id arrives; the ones before it are skipped.
        /// </summary>
        public IByteBuffer Expect(sbyte id)
        {
            while (true)
            {
                sbyte got;
                var input = Receive(out got);
                if (got == id)
                    return input;
            }
        }

        private sbyte[] ReadFrame()
        {
            Fill(2);
            int size = (_pending[0] << 8) | _pending[1];
            Fill(2 + size);
            var payload = new sbyte[size];
            for (int i = 0; i < size; i++)
                payload[i] = (sbyte)_pending[2 + i];
            _pending.RemoveRange(0, 2 + size);
            return payload;
        }

        private void Fill(int count)
        {
            var chunk = new byte[4096];
            while (_pending.Count < count)
            {
                int read = Client.Receive(chunk);
                if (read <= 0)
                    throw new InvalidOperationException("The client closed the connection.");
                for (int i = 0; i < read; i++)
                    _pending.Add(chunk[i]);
            }
        }

        public void Dispose()
        {
            if (_client != null)
                _client.Close();
            _listener.Stop();
        }
    }
}
