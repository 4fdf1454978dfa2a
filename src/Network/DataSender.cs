/*
 * Sends INetworkData over one socket using a single reusable SocketAsyncEventArgs, so at most one
 * send is in flight. While idle the args sit in _sendArgs. Send takes them and starts sending, or
 * queues the data when a send is already running. Each completion starts the next queued item or
 * puts the args back. Disconnect closes the socket and disposes the args if they are idle.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network {
	public class DataSender {
		public DataSender(Socket socket) {
			if (socket == null) throw new ArgumentNullException("socket");
			_socket = socket;
			_sendArgs = new SocketAsyncEventArgs();
			_sendArgs.Completed += OnSend;
		}
		public void Disconnect(string reason) {
			SocketHelper.Close(_socket);
			var sendArgs = _sendArgs;
			_sendArgs = null;
			if (sendArgs != null)
				sendArgs.Dispose();
			Log.I(this, "Close", "Disconnected (" + reason + ")");
		}
		/// <summary>
		/// Returns false only when the socket reports that it is not connected.
		/// </summary>
		public bool Send(INetworkData data) {
			if (_socket.Connected == false)
				return false;
			SocketAsyncEventArgs args = null;
			try {
				// A null _sendArgs means a send is running, so the data waits in the queue for
				// OnSend to pick it up.
				lock(_queue) {
					args = _sendArgs;
					if (args != null)
						_sendArgs = null;
					else {
						_queue.Enqueue(data);
					}
				}
				if (args != null) {
					data.Set(args);
					// A synchronous completion raises no Completed event, so OnSend is called
					// directly.
					if (_socket.SendAsync(args) == false)
						OnSend(null, args);
				}
			} catch (Exception x) {
				Log.E(this, "Send", x);
				Disconnect("Error: " + x);
				if (args != null)
					args.Dispose();
			}
			return true;
		}

		private void OnSend(object sender, SocketAsyncEventArgs args) {
			try {
				if (Log.Debug) Log.D(this, "OnSend", args.SocketError + " (" + args.BytesTransferred + " bytes)");
				if (_socket.Connected && args.SocketError == SocketError.Success) {
					INetworkData data;
					// With nothing queued, the args are put back in _sendArgs so the next Send can
					// start directly. That happens under the same lock as the dequeue: a Send that
					// came in between would otherwise queue its data behind no running send.
					lock(_queue) {
						data = _queue.Count > 0 ? _queue.Dequeue() : null;
						if (data == null)
							_sendArgs = args;
					}
					if (data != null) {
						data.Set(args);
						if (_socket.SendAsync(args) == false)
							OnSend(null, args);
					}
				}
				else {
					Disconnect("Data Send Failed");
					args.Dispose();
				}
			} catch(ObjectDisposedException) {
			} catch(Exception x) {
				Log.E(this, "OnSend", x);
				Disconnect("Error: " + x);
				args.Dispose();
			}
		}

		private readonly Socket _socket;
		private readonly Queue<INetworkData> _queue = new Queue<INetworkData>();
		private SocketAsyncEventArgs _sendArgs;
	}
}
