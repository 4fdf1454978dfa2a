namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Engineering action on an item, sent as an sbyte with RequestItemEngineer.
	/// </summary>
	public enum EngineeringType {
		REPAIR,
		DECONSTRUCT,
		RANK_UP,
		RANK_DOWN,
		CLASS_UP,
		CLASS_DOWN,
		RARITY,
		UNBIND
	}
}
