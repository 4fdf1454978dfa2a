namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Item rarity, sent as an sbyte. COMMON is 1 and ULTIMATE 7; each step up is the next value,
    /// so (ItemRarity)(rarity + 1) is the next rarity.
    /// </summary>
    public enum ItemRarity
    {
        NULL,
        COMMON,
        UNCOMMON,
        RARE,
        ULTRA_RARE,
        LEGENDARY,
        PRECURSOR,
        ULTIMATE
    }
}
