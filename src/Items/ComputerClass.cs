namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Computer class, sent as an sbyte.
    /// </summary>
    public enum ComputerClass
    {
        TARGETING_COMPUTER
    }
}
