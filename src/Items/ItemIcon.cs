namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// What the UI needs to draw an item's icon: the sprite tag and the rarity that colours it.
    /// </summary>
    public class ItemIcon
    {
        private readonly string _tag;
        private readonly ItemRarity _rarity;

        public string Tag => _tag;

        public ItemRarity Rarity => _rarity;

        public ItemIcon(string tag, ItemRarity rarity)
        {
            _tag = tag;
            _rarity = rarity;
        }
    }
}
