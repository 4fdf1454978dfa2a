namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// NPC hulls in three faction blocks, each from smallest to largest: Heteroclite (Drone to
	/// Hive), pirates (Raider to Stronghold) and Wyrd (Colonizer to SeedWorld).
	/// </summary>
	public enum NpcClass {
		Drone,
		Warrior,
		Defender,
		Predator,
		Queen,
		King,
		Hive,
		Raider,
		Bandit,
		Outlaw,
		Hijacker,
		Brigand,
		Prowler,
		Marauder,
		Corsair,
		Enforcer,
		Stronghold,
		Colonizer,
		Wayfarer,
		Invader,
		Assassin,
		Reaper,
		SeedWorld
	}
}
