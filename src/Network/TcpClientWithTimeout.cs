/*
 * Opens a blocking TcpClient with an upper time limit by running the connect on a background
 * thread and waiting for it. The worker reports back through the shared _connection, _connected
 * and _exception fields, which Connect reads after the wait. The result is the connected client,
 * the worker's exception rethrown, or a TimeoutException.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace TheInfiniteBlack.Library.Network
{
    public class TcpClientWithTimeout
    {
        #region Backing Fields

        private readonly string _hostname;
        private readonly int _port;
        private readonly int _timeoutMS;
        private TcpClient _connection;
        private bool _connected;
        private Exception _exception;
        #endregion

        #region Properties

        public TcpClient Connection
        {
            get { return _connection; }
        }

        public bool Connected
        {
            get { return _connected; }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        #endregion

        public TcpClientWithTimeout(string hostname, int port, int timeoutMS = 5000)
        {
            _hostname = hostname;
            _port = port;
            _timeoutMS = timeoutMS;
        }

        public TcpClient Connect()
        {
            // Reset on each attempt so an earlier call's outcome is not reported; _connection is
            // not reset and is trusted only when _connected is set.
            _connected = false;
            _exception = null;

            // Marked as background so a stuck connect cannot keep the process alive once the wait
            // gives up.
            Thread thread = new Thread(BeginConnect)
                {
                    IsBackground = true
                };
            thread.Start();
            thread.Join(_timeoutMS);

            if (_connected)
            {
                thread.Abort();
                return _connection;
            }
            if (_exception != null)
            {
                thread.Abort();
                throw _exception;
            }

            thread.Abort();
            throw new TimeoutException(
                string.Format("TcpClient connection to {0}:{1} timed out", _hostname, _port));
        }

        protected void BeginConnect()
        {
            try
            {
                _connection = new TcpClient(_hostname, _port);
                // Set only after the constructor returns, so Connect sees _connected true only
                // with _connection already assigned.
                _connected = true;
            }
            catch (Exception ex)
            {
                _exception = ex;
            }
        }
    }
}
