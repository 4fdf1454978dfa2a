namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// Hulls from smallest to largest. PIONEER to TWISTED_GP are the classes an item can require,
	/// so adding or subtracting one steps to the neighbouring class; the Wyrd hulls come after
	/// them and use the items of their regular equivalent. None means no class. The classes count
	/// from 1, since an item's class up or down cost is a multiple of its class number.
	/// </summary>
	public enum ShipClass {
		None = -1,
		PIONEER = 1,
		Shuttle,
		Corvette,
		Frigate,
		Destroyer,
		Cruiser,
		Battleship,
		Dreadnought,
		Titan,
		Flagship,
		Carrier,
		Flayer,
		Executioner,
		Devastator,
		Despoiler,
		Annihilator,
		TWISTED_GP,
		WyrdInvader,
		WyrdAssassin,
		WyrdReaper,
		WyrdTerminus
	}
}
