namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// How an entity left the sector. Only MOVED and DRAGGED carry a direction on the wire.
	/// </summary>
	public enum EntityExitType {
		SILENT,
		MOVED,
		DRAGGED,
		EARTH_JUMP,
		CORP_JUMP,
		RIFT_JUMP,
		LOGOUT,
		DESTROYED
	}
}
