using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// An alliance's name, leading corporation, planet class and planet sector (x = -1: no planet
	/// deployed). Alliance planets stand in the normal map, never in the rift.
	/// </summary>
	public class SetAllianceCommand : Command {
		public SetAllianceCommand(IByteBuffer input) {
			_id = input.GetShort();
			_name = input.GetString();
			_leaderCorpId = input.GetShort();
			_planet = (PlanetClass) input.Get();
			_x = input.Get();
			_y = input.Get();
		}
		public override void Execute(GameState state) {
			var alliance = state.Alliances.Get(_id);
			alliance.SetName(_name);
			alliance.Leader = state.Corporations.Get(_leaderCorpId);
			alliance.Planet = _planet;
			alliance.Location = _x == -1 ? null : state.Map.Get(_x, _y, false);
		}

		private readonly short _id;
		private readonly string _name;
		private readonly short _leaderCorpId;
		private readonly PlanetClass _planet;
		private readonly sbyte _x;
		private readonly sbyte _y;
	}
}
