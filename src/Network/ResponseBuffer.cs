using System;
using System.IO;
using System.Text;

namespace TheInfiniteBlack.Library.Network {
	/// <summary>
	/// Reads a received payload big-endian from its first byte, so the first Get() returns the
	/// command id. Writes append after the last byte.
	/// </summary>
	public class ResponseBuffer : IByteBuffer {
		public ResponseBuffer(sbyte[] data) {
			_data = new byte[data.Length];
			Buffer.BlockCopy(data, 0, _data, 0, data.Length);
			_length = data.Length;
		}
		/// <summary>An empty buffer with room for capacity bytes before it grows.</summary>
		internal ResponseBuffer(int capacity) {
			_data = new byte[Math.Max(capacity, 1)];
		}

		/// <summary>The number of bytes held, read or not.</summary>
		internal int Length { get { return _length; } }

		/// <summary>Copies every byte held to dst, starting at offset.</summary>
		internal void CopyTo(byte[] dst, int offset) {
			Buffer.BlockCopy(_data, 0, dst, offset, _length);
		}

		public sbyte Get() {
			return (sbyte) _data[Take(1)];
		}
		public void Get(sbyte[] dst) {
			Buffer.BlockCopy(_data, Take(dst.Length), dst, 0, dst.Length);
		}
		public short GetShort() {
			var i = Take(2);
			return (short) ((_data[i] << 8) | _data[i + 1]);
		}
		public int GetInt() {
			var i = Take(4);
			return (_data[i] << 24) | (_data[i + 1] << 16) | (_data[i + 2] << 8) | _data[i + 3];
		}
		public bool GetBool() {
			return Get() > 0;
		}
		public string GetString() {
			var count = GetShort();
			return Encoding.UTF8.GetString(_data, Take(count), count);
		}

		public void Write(sbyte value) {
			var i = Room(1);
			_data[i] = (byte) value;
		}
		public void Write(bool value) {
			Write((sbyte) (value ? 1 : 0));
		}
		public void Write(short value) {
			var i = Room(2);
			_data[i] = (byte) (value >> 8);
			_data[i + 1] = (byte) value;
		}
		public void Write(int value) {
			var i = Room(4);
			_data[i] = (byte) (value >> 24);
			_data[i + 1] = (byte) (value >> 16);
			_data[i + 2] = (byte) (value >> 8);
			_data[i + 3] = (byte) value;
		}
		public void Write(string value) {
			var bytes = Encoding.UTF8.GetBytes(value);
			Write((short) bytes.Length);
			Write(bytes);
		}
		public void Write(byte[] value) {
			var i = Room(value.Length);
			Buffer.BlockCopy(value, 0, _data, i, value.Length);
		}

		/// <summary>Moves the read position past count bytes and returns where they start.</summary>
		private int Take(int count) {
			if (count < 0 || _readIndex + count > _length)
				throw new EndOfStreamException("Read of " + count + " bytes at " + _readIndex + " of " + _length);
			var start = _readIndex;
			_readIndex += count;
			return start;
		}
		/// <summary>
		/// Appends room for count bytes, growing the array when full, and returns where it starts.
		/// Callers take the index before touching _data, which this may replace.
		/// </summary>
		private int Room(int count) {
			if (_length + count > _data.Length) {
				var grown = new byte[Math.Max(_data.Length * 2, _length + count)];
				Buffer.BlockCopy(_data, 0, grown, 0, _length);
				_data = grown;
			}
			var start = _length;
			_length += count;
			return start;
		}

		private byte[] _data;
		private int _length;
		private int _readIndex;
	}
}
