namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// The kind byte that precedes every entity on the wire.
	/// </summary>
	public enum EntityType {
		SHIP,
		NPC,
		FIGHTER,
		REPAIR_DRONE,
		MINES,
		PLANET,
		GARRISON,
		DEFENSE_PLATFORM,
		INTRADICTOR,
		STARPORT,
		CAPTURE_POINT,
		ASTEROID,
		CARGO_ITEM,
		CARGO_MONEY,
		CARGO_RESOURCE
	}
}
