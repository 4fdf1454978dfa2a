/*
 * Closes sockets while ignoring errors, and opens connections through one shared TcpConnector that
 * is reused while the IP and port stay the same.
 */
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network {
	public static class SocketHelper {
		public static void Close(Socket socket) {
			// Shutdown and Close are in separate try blocks so that Close still runs if Shutdown
			// throws.
			try {
				if (socket != null)
					socket.Shutdown(SocketShutdown.Both);
			} catch {
			}

			try {
				if (socket != null)
					socket.Close();
			} catch {
			}
		}
		public static Socket Connect(string ip, int port, int timeoutMS = 5000) {
			lock(_mutex) {
				// timeoutMS only takes effect when a new connector is created; a repeat call with
				// the same IP and port keeps the existing connector's timeout.
				if (_lastIp != ip || port != _lastPort || _connector == null) {
					_lastIp = ip;
					_lastPort = port;
					if (_connector != null)
						_connector.Disconnect();
					_connector = new TcpConnector(ip, port, timeoutMS);
				}
				return _connector.TryConnect();
			}
		}

		private static readonly object _mutex = new object();
		private static string _lastIp;
		private static int _lastPort;
		private static TcpConnector _connector;
	}
}
