namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A sector of the rift map.
    /// </summary>
    public class RiftSector : Sector
    {
        public override bool Rift
        {
            get { return true; }
        }

        public RiftSector(int x, int y)
            : base(x, y)
        {
        }
    }
}
