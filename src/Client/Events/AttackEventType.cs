namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// The kind of one combat exchange, as sent by the server in ShowAttack.
  /// </summary>
  public enum AttackEventType {
    MISS,
    GRAZE,
    HIT,
    CRITICAL,
    SPLASH,
    REPAIR,
    STUN,
    COLLIDE,
    DEFLECT,
    RAM,
    GRAPPLE,
    DEGRAPPLE
  }
}
