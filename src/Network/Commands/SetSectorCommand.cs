using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// Everything known about one sector: its links, status and status timer, asteroid, starport,
	/// capture point and owners.
	/// </summary>
	public class SetSectorCommand : Command {
		/// <summary>
		/// The step toward each Direction by its value: NW, N, NE, E, SE, S, SW, W.
		/// </summary>
		private static readonly int[] DX = { -1, 0, 1, 1, 1, 0, -1, -1 };
		private static readonly int[] DY = { -1, -1, -1, 0, 1, 1, 1, 0 };

		public SetSectorCommand(IByteBuffer input) {
			_x = input.Get();
			_y = input.Get();
			_rift = input.GetBool();
			_links = input.Get();
			_status = (SectorStatus) input.Get();
			_statusSeconds = input.GetShort();
			_asteroid = (AsteroidClass) input.Get();
			_starPort = input.GetBool();
			_capturePoint = input.GetBool();
			_capturePointOwnerId = input.GetShort();
			_corpId = input.GetShort();
			_allianceId = input.GetShort();
		}
		public override void Execute(GameState state) {
			var sector = state.Map.Get(_x, _y, _rift);
			sector.Status = _status;
			sector.StatusTimeSeconds = _statusSeconds;
			sector.Asteroid = _asteroid;
			sector.StarPort = _starPort;
			sector.CapturePoint = _capturePoint;
			sector.CapturePointOwner = state.Alliances.Get(_capturePointOwnerId);
			sector.Corporation = state.Corporations.Get(_corpId);
			sector.Alliance = state.Alliances.Get(_allianceId);

			// Bit n set means a link toward Direction n; a clear bit removes that link. The
			// setters keep the neighbour's opposite link in step.
			for (var dir = 0; dir < 8; dir++) {
				Sector neighbor = null;
				if ((_links & (1 << dir)) != 0)
					neighbor = state.Map.Get(_x + DX[dir], _y + DY[dir], _rift);
				SetLink(sector, (Direction) dir, neighbor);
			}
		}

		private static void SetLink(Sector sector, Direction dir, Sector neighbor) {
			switch (dir) {
				case Direction.NW:
					sector.NW = neighbor;
					break;
				case Direction.N:
					sector.N = neighbor;
					break;
				case Direction.NE:
					sector.NE = neighbor;
					break;
				case Direction.E:
					sector.E = neighbor;
					break;
				case Direction.SE:
					sector.SE = neighbor;
					break;
				case Direction.S:
					sector.S = neighbor;
					break;
				case Direction.SW:
					sector.SW = neighbor;
					break;
				case Direction.W:
					sector.W = neighbor;
					break;
			}
		}

		private readonly sbyte _x;
		private readonly sbyte _y;
		private readonly bool _rift;
		private readonly sbyte _links;
		private readonly SectorStatus _status;
		private readonly short _statusSeconds;
		private readonly AsteroidClass _asteroid;
		private readonly bool _starPort;
		private readonly bool _capturePoint;
		private readonly short _capturePointOwnerId;
		private readonly short _corpId;
		private readonly short _allianceId;
	}
}
