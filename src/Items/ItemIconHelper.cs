namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Builds the icon of an item from its icon tag and rarity.
    /// </summary>
    public static class ItemIconHelper
    {
        public static ItemIcon GetIcon(EquipmentItem item)
        {
            return new ItemIcon(item.IconTag, item.Rarity);
        }
    }
}
