namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// How much the client knows about a sector, from nothing to a known status.
    /// </summary>
    public enum SectorVisibility
    {
        Unexplored,
        Encountered,
        Explored
    }
}
