/*
 * Drives a non-blocking TCP connect that callers poll. Each TryConnect call, under _mutex, either
 * starts an attempt, hands over a socket once it has connected, or abandons an attempt older than
 * the timeout. A handed-over socket leaves this object, so the next call starts fresh.
 */
using System;
using System.Net;
using System.Net.Sockets;
namespace TheInfiniteBlack.Library.Network
{
    public class TcpConnector
    {
        #region Backing Fields

        private readonly string _hostname;
        private readonly int _port;
        private readonly int _timeoutMS;
        private readonly object _mutex = new object();
        /// <summary>
        /// int.MinValue marks no attempt in progress; Connect sets it to the tick count when an
        /// attempt starts.
        /// </summary>
        private int _lastStartTimeMS = int.MinValue;
        private Socket _socket;

        #endregion

        public TcpConnector(string hostname, int port, int timeoutMS = 5000)
        {
            _hostname = hostname;
            _port = port;
            _timeoutMS = timeoutMS;
        }

        public void Disconnect()
        {
            lock (_mutex)
            {
                _lastStartTimeMS = int.MinValue;
                SocketHelper.Close(_socket);
                _socket = null;
            }
        }

        /// <summary>
        /// Returns null until a connect has completed, so the caller keeps polling.
        /// </summary>
        public Socket TryConnect()
        {
            lock (_mutex)
            {
                if (_socket == null)
                {
                    Connect();
                }
                else if (_socket.Connected)
                {
                    var socket = _socket;
                    _socket = null;
                    return socket;
                }
                else if (Environment.TickCount - _lastStartTimeMS >= _timeoutMS)
                {
                    // The tick difference uses wrapping int subtraction, so it measures elapsed
                    // time across TickCount rollover. Example: timeout 5000, start 1000 and now
                    // 6000 give 5000, so the socket is closed and the next call retries.
                    Disconnect();
                }
            }

            return null;
        }

        private void Connect()
        {
            try
            {
                _lastStartTimeMS = Environment.TickCount;

                SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs();
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                    {
                        NoDelay = true
                    };

                // IPAddress.Parse accepts only a literal address, so a host name throws here and
                // lands in the catch, which logs and resets.
                IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(_hostname), _port);

                connectArgs.RemoteEndPoint = endpoint;
                // The args are done with once the attempt ends, whether it succeeds, fails or is
                // abandoned by closing the socket.
                connectArgs.Completed += (sender, args) => args.Dispose();
                // ConnectAsync returns false when it finished synchronously; Completed is then not
                // raised, so the args are disposed here instead.
                if (!_socket.ConnectAsync(connectArgs))
                    connectArgs.Dispose();
            }
            catch (Exception e)
            {
                Log.E(this, "Connect", e);
                // Disconnect takes _mutex again, which works because C# lock is reentrant on the
                // same thread.
                Disconnect();
            }
        }
    }
}
