namespace TheInfiniteBlack.Library {
	/// <summary>
	/// The four balances of the bank.
	/// </summary>
	public enum CurrencyType {
		Credits,
		BlackDollars,
		RewardPoints,
		CombatPoints
	}
}
