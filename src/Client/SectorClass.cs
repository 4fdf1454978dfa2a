namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The fixed kind of a sector, worked out from its place by Sector.GetClass.
    /// </summary>
    public enum SectorClass
    {
        PROTECTED,
        NEUTRAL,
        CONTESTED
    }
}
