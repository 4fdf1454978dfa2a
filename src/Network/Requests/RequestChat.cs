/*
 * Builds chat requests, id -2, whose fields are always the text, a ChatType sbyte and a receiver
 * name. Create always leaves the receiver empty. CreatePrivate fixes the type to PRIVATE and names
 * the receiver.
 */
namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -2: a chat message.</summary>
	public static class RequestChat {
		public static INetworkData Create(string text, ChatType mode) {
			var buffer = new RequestBuffer(-2, 256);
			buffer.Write(text);
			buffer.Write((sbyte)mode);
			buffer.Write("");
			return buffer;
		}
		/// <summary>A private message to one player.</summary>
		public static INetworkData CreatePrivate(string text, string playerName) {
			var buffer = new RequestBuffer(-2, 256);
			buffer.Write(text);
			buffer.Write((sbyte)ChatType.PRIVATE);
			buffer.Write(playerName);
			return buffer;
		}
	}
}
