using System.Net.Sockets;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Network.Commands;

namespace TheInfiniteBlack.Library.Network {
	/// <summary>
	/// The connection to the game server as GameState sees it.
	/// </summary>
	public interface INetwork {
		bool Connected { get; }
		/// <summary>The IV from the handshake; null until it arrives.</summary>
		byte[] IV { get; set; }
		void Connect(Socket socket);
		void Disconnect(string reason);
		void Send(INetworkData data);
		/// <summary>The oldest received command, or null when none is waiting.</summary>
		Command GetNextCommand();
		void TryDoAlive(GameState state);
		void GotAlive(GameState state);
	}
}
