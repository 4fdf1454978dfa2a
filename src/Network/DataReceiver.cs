/*
 * Receives bytes from a socket asynchronously and splits them into frames, each a two-byte
 * big-endian length followed by that many payload bytes, with each payload passed to OnData.
 * Incoming bytes are appended to a growable buffer between _readIndex and _writeIndex. Complete
 * frames are consumed from the front, and a trailing partial frame is moved to offset 0 to wait
 * for more data. One SocketAsyncEventArgs is reused for every receive on a connection.
 */
using System;
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network {
	public abstract class DataReceiver {
		public bool Connected { get { return _socket != null && _socket.Connected; } }
		public virtual void Connect(Socket socket) {
			if (Connected)
				Disconnect("Re-Connecting");

			// Bytes left from a frame the old connection cut off are not part of the new stream.
			_readIndex = _writeIndex = 0;
			_socket = socket;
			var recArgs = new SocketAsyncEventArgs();
			// The socket is stored on the args so a completion can tell whether it still belongs
			// to the current connection.
			recArgs.UserToken = socket;

			recArgs.SetBuffer(new byte[DefaultBufferSize], 0, DefaultBufferSize);
			recArgs.Completed += OnReceive;
			// ReceiveAsync returning false means the receive finished synchronously and no
			// Completed event fires, so the handler is called directly.
			if (_socket.ReceiveAsync(recArgs) == false)
				OnReceive(null, recArgs);
		}
		public virtual void Disconnect(string reason) {
			if (_socket == null)
				return;

			SocketHelper.Close(_socket);
			_socket = null;
			Log.I(this, "Close", "Disconnected (" + reason + ")");
		}

		private void OnReceive(object sender, SocketAsyncEventArgs args) {
			try {
				if (Log.Debug) Log.D(this, "OnReceive", args.SocketError + " (" + args.BytesTransferred + " bytes)");
				var transferred = args.BytesTransferred;
				// A receive started on a socket that Connect has since replaced ends here, and
				// leaves the new socket alone.
				var current = args.UserToken == _socket;
				if (transferred > 0 && current && _socket.Connected && args.SocketError == SocketError.Success) {
					// Growth example: with a 10240-byte buffer, 9000 bytes written and 2000
					// arriving, 11000 >= 10240, so the buffer grows to 20480 + 2000 + 1024 = 23504
					// bytes.
					if (transferred + _writeIndex >= _recBuffer.Length) {
						var newSize = (_recBuffer.Length * 2) + transferred + 1024;
						if (Log.Debug) Log.D(this, "OnReceive", "Resizing read buffer from " + _recBuffer.Length + " to " + newSize);
						var newBuffer = new byte[newSize];
						Buffer.BlockCopy(_recBuffer, 0, newBuffer, 0, _writeIndex);
						_recBuffer = newBuffer;
					}
					Buffer.BlockCopy(args.Buffer, 0, _recBuffer, _writeIndex, transferred);
					_writeIndex += transferred;
					var remaining = _writeIndex - _readIndex;
					while (remaining >= 3) {
						// Prefix bytes 0x01 0x02 give a size of 258, so that frame needs 260
						// buffered bytes before it is cut out.
						int size = (_recBuffer[_readIndex + 1] | (_recBuffer[_readIndex] << 8));
						if (size + 2 > remaining)
							break;
						var packet = new sbyte[size];
						Buffer.BlockCopy(_recBuffer, _readIndex + 2, packet, 0, packet.Length);
						OnData(packet);
						_readIndex += size + 2;
						remaining = _writeIndex - _readIndex;
					}
					// When every byte is consumed both indices reset to zero; otherwise the
					// leftover partial frame is copied to offset 0.
					if (remaining <= 0) {
						_readIndex = _writeIndex = 0;
					} else if ( _readIndex > 0 ) {
						Buffer.BlockCopy(_recBuffer, _readIndex, _recBuffer, 0, remaining);
						_writeIndex -= _readIndex;
						_readIndex = 0;
					}
					if (_socket.ReceiveAsync(args) == false)
						OnReceive(null, args);
				} else {
					// Zero bytes, a socket error or a closed socket ends this receive chain, but
					// only the current connection is disconnected.
					if (current)
						Disconnect("Connection Lost");
					args.Dispose();
				}
			} catch(ObjectDisposedException) {
			} catch (Exception x) {
				Log.E(this, "OnReceive", x);
				Disconnect("Error: " + x);
				args.Dispose();
			}
		}
		protected abstract void OnData(sbyte[] data);

		private int _readIndex;
		private int _writeIndex;
		private Socket _socket;
		private byte[] _recBuffer = new byte[DefaultBufferSize];

		private const int DefaultBufferSize = 10 * 1024;
	}
}
