using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -5: follows a target; a null target stops following.</summary>
	public static class RequestFollow {
		public static INetworkData Create(CombatEntity target) {
			var buffer = new RequestBuffer(-5, 5);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
