namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Rank inside a corporation, lowest first. GameState steps ranks by one for promote and demote.
	/// </summary>
	public enum CorpRankType {
		Recruit,
		Member,
		Officer,
		Leader
	}
}
