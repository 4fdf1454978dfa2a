using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Requests {
	/// <summary>Request -4: Attacks a target; a null target stops attacking.</summary>
	public static class RequestAttack {
		public static INetworkData Create(CombatEntity target) {
			var buffer = new RequestBuffer(-4, 4);
			buffer.Write(target == null ? int.MinValue : target.ID);
			return buffer;
		}
	}
}
