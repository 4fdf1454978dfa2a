using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// A corporation's name, alliance, garrison rank, ship color and garrison sector (x = -1: no
	/// garrison deployed). Garrisons stand in the normal map, never in the rift.
	/// </summary>
	public class SetCorporationCommand : Command {
		public SetCorporationCommand(IByteBuffer input) {
			_id = input.GetShort();
			_name = input.GetString();
			_allianceId = input.GetShort();
			_garrisonRank = input.Get();
			_shipColor = input.Get();
			_x = input.Get();
			_y = input.Get();
		}
		public override void Execute(GameState state) {
			var corp = state.Corporations.Get(_id);
			corp.SetName(_name);
			corp.Alliance = state.Alliances.Get(_allianceId);
			corp.GarrisonRank = _garrisonRank;
			// The color travels as a signed byte; 200 arrives as -56 and is 200 again here.
			corp.ShipColor = (byte) _shipColor;
			corp.Location = _x == -1 ? null : state.Map.Get(_x, _y, false);
		}

		private readonly short _id;
		private readonly string _name;
		private readonly short _allianceId;
		private readonly sbyte _garrisonRank;
		private readonly sbyte _shipColor;
		private readonly sbyte _x;
		private readonly sbyte _y;
	}
}
