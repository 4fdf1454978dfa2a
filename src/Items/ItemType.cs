namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Equipment kind, sent as the first sbyte of every item; the kinds follow the ship's slot order.
    /// </summary>
    public enum ItemType
    {
        NULL,
        WEAPON,
        ARMOR,
        STORAGE,
        HARVESTER,
        ENGINE,
        COMPUTER,
        SPECIAL
    }
}
