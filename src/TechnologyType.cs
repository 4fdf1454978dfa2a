namespace TheInfiniteBlack.Library {
	/// <summary>
	/// One garrison technology, in the order Technology lists its flags.
	/// </summary>
	public enum TechnologyType {
		AdvancedDefense,
		Scanners,
		DefenseTactics,
		Marauder,
		Defender,
		Scavenger,
		Analysis,
		Critical,
		Splash,
		Evasion,
		ToHit,
		AdvancedWeapons,
		AdvancedHulls,
		AdvancedStorage,
		AdvancedEngines,
		AdvancedDrones,
		Nanorobotics
	}
}
