namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// The eight neighbours of a sector, clockwise from north-west. None means no neighbour.
	/// </summary>
	public enum Direction {
		None = -1,
		NW,
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W
	}
}
