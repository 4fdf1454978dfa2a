namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Storage class, sent as an sbyte.
    /// </summary>
    public enum StorageClass
    {
        CARGO_BAY
    }
}
