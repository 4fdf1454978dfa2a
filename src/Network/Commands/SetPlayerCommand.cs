using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// A player's name, corporation and rank, ship skin and sector (x = -1: sector unknown).
	/// </summary>
	public class SetPlayerCommand : Command {
		public SetPlayerCommand(IByteBuffer input) {
			_id = input.GetInt();
			_name = input.GetString();
			_corpId = input.GetShort();
			_rank = (CorpRankType) input.Get();
			_shipSkin = input.Get();
			_x = input.Get();
			_y = input.Get();
			_rift = input.GetBool();
		}
		public override void Execute(GameState state) {
			var player = state.Players.Get(_id);
			player.SetName(_name);
			player.MyCorporation = state.Corporations.Get(_corpId);
			player.Rank = _rank;
			player.ShipSkin = _shipSkin;

			var location = _x == -1 ? null : state.Map.Get(_x, _y, _rift);
			// The sectors' player lists follow the move: out of the old sector, into the new one.
			if (player.Location != location) {
				if (player.Location != null)
					player.Location.Remove(player);
				player.Location = location;
				if (location != null)
					location.Add(player);
			}
		}

		private readonly int _id;
		private readonly string _name;
		private readonly short _corpId;
		private readonly CorpRankType _rank;
		private readonly sbyte _shipSkin;
		private readonly sbyte _x;
		private readonly sbyte _y;
		private readonly bool _rift;
	}
}
