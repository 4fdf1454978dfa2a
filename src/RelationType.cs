namespace TheInfiniteBlack.Library {
	/// <summary>
	/// How an entity or player stands to the logged-in player. NULL while no player is known.
	/// </summary>
	public enum RelationType {
		NULL,
		SELF,
		FRIEND,
		NEUTRAL,
		ENEMY
	}
}
