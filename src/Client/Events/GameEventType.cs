namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Identifies the class of a GameEventArgs, so a host can switch on it instead of testing types.
  /// </summary>
  public enum GameEventType {
    Attack,
    AttackTargetChanged,
    AuctionRemoved,
    BankChanged,
    Chat,
    CourseSet,
    Disconnect,
    EntityEnter,
    EntityExit,
    EntityHullChanged,
    FollowTargetChanged,
    GainItem,
    GainXp,
    MovementChanged,
    AcceptDeclineWindow,
    Achievement,
    AuctionUpdated,
    CombatFlash,
    Harvest,
    LocationChanged,
    LoginSuccess,
    MoneyChange,
    PopupWindow,
    PvPFlagChange,
    ShowEntityDetail,
    ShowUrl,
    Sound,
    Trade,
    TradeFailed
  }
}
