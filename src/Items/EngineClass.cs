namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Engine class, sent as an sbyte.
    /// </summary>
    public enum EngineClass
    {
        GRAVITY,
        SKIP,
        FISSION,
        IMPULSE,
        FUSION,
        NEUTRON,
        STEALTH
    }
}
