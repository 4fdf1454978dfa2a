using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network {
	/// <summary>
	/// A request to the server. The payload starts with the request id and grows as fields are
	/// written. Reads start at the payload's first byte, the id, as in ResponseBuffer.
	/// </summary>
	public class RequestBuffer : INetworkData {
		/// <summary>capacity is the expected payload size, id included; the buffer grows past it.</summary>
		public RequestBuffer(sbyte id, int capacity) {
			_payload = new ResponseBuffer(capacity);
			_payload.Write(id);
		}

		/// <summary>
		/// Gives args a fresh array holding the two-byte big-endian payload length and the payload.
		/// The buffer is left as it was, so the same request can be sent again.
		/// </summary>
		public void Set(SocketAsyncEventArgs args) {
			var length = _payload.Length;
			var frame = new byte[length + 2];
			frame[0] = (byte) (length >> 8);
			frame[1] = (byte) length;
			_payload.CopyTo(frame, 2);
			args.SetBuffer(frame, 0, frame.Length);
		}

		public sbyte Get() { return _payload.Get(); }
		public void Get(sbyte[] dst) { _payload.Get(dst); }
		public short GetShort() { return _payload.GetShort(); }
		public int GetInt() { return _payload.GetInt(); }
		public bool GetBool() { return _payload.GetBool(); }
		public string GetString() { return _payload.GetString(); }

		public void Write(sbyte value) { _payload.Write(value); }
		public void Write(bool value) { _payload.Write(value); }
		public void Write(short value) { _payload.Write(value); }
		public void Write(int value) { _payload.Write(value); }
		public void Write(string value) { _payload.Write(value); }
		public void Write(byte[] value) { _payload.Write(value); }

		private readonly ResponseBuffer _payload;
	}
}
