namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Chat channel of a message. Read from the wire as an sbyte, so the values are the declaration
	/// order from 0.
	/// </summary>
	public enum ChatType {
		UNIVERSE,
		SERVER,
		SECTOR,
		CORP,
		ALLIANCE,
		PRIVATE,
		MARKET,
		MARKET_EVENT,
		CONSOLE,
		EVENT,
		ALERT
	}
}
