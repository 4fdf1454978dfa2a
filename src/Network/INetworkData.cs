using System.Net.Sockets;

namespace TheInfiniteBlack.Library.Network {
	/// <summary>
	/// A buffer that can be sent.
	/// </summary>
	public interface INetworkData : IByteBuffer {
		/// <summary>Puts the framed bytes (two-byte big-endian length, then the payload) into args.</summary>
		void Set(SocketAsyncEventArgs args);
	}
}
