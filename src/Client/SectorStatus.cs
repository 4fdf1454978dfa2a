namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// What is going on in a sector. NULL means nothing is known yet (the sector is unexplored).
    /// </summary>
    public enum SectorStatus
    {
        NULL,
        PRE_ENGAGE,
        ENGAGED,
        POST_ENGAGE,
        PIRATE,
        WYRD,
        HETEROCLITE
    }
}
