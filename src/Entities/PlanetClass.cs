namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// How far an alliance planet is developed. Each step raises the deploy cost by 50,000 Credits
	/// and unlocks larger hulls for building.
	/// </summary>
	public enum PlanetClass {
		NULL,
		OUTPOST,
		COLONY,
		CITY,
		METROPOLIS
	}
}
