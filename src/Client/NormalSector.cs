namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// A sector of the normal map.
    /// </summary>
    public class NormalSector : Sector
    {
        public override bool Rift
        {
            get { return false; }
        }

        public NormalSector(int x, int y)
            : base(x, y)
        {
        }
    }
}
