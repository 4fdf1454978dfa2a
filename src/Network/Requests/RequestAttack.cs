using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -4: attacks a target; a null target stops attacking.</summary>
	public static class RequestAttack {
		public static INetworkData Create(CombatEntity target) {
			var buffer = new RequestBuffer(-4, 5);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
