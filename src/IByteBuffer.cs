namespace TheInfiniteBlack.Library {
	/// <summary>
	/// A big-endian buffer of network bytes. Strings are a short byte count followed by UTF-8 bytes.
	/// </summary>
	public interface IByteBuffer {
		sbyte Get();
		/// <summary>Fills dst with the next dst.Length bytes.</summary>
		void Get(sbyte[] dst);
		short GetShort();
		int GetInt();
		/// <summary>True when the next byte is above zero.</summary>
		bool GetBool();
		string GetString();

		void Write(sbyte value);
		/// <summary>Writes 1 for true and 0 for false.</summary>
		void Write(bool value);
		void Write(short value);
		void Write(int value);
		void Write(string value);
		/// <summary>Writes the bytes as they are, without a count.</summary>
		void Write(byte[] value);
	}
}
