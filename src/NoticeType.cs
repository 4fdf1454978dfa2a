namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Server notice, read from the wire as an sbyte by ShowNoticeCommand.
	/// </summary>
	public enum NoticeType {
		LoginInvalid,
		NameUnavailable,
		AccountCreateSuccess,
		ExploreBonus,
		TradeFailCancel
	}
}
