namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// The resource an asteroid yields when harvested, in the order of ResourceType. NULL means no
	/// asteroid.
	/// </summary>
	public enum AsteroidClass {
		NULL,
		ORGANIC,
		GAS,
		METAL,
		RADIOACTIVE,
		DARKMATTER
	}
}
