namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// What the account has bought: bank and inventory room, and the stock of the three combat
    /// boosts with a flag each that holds the boost back while set.
    /// </summary>
    public class ClientBuyables
    {
        private int _bankCap;
        private int _inventoryCap;
        private int _tactics;
        private bool _suspendTactics;
        private int _superCharge;
        private bool _suspendSuperCharge;
        private int _mindSurge;
        private bool _suspendMindSurge;

        /// <summary>
        /// How many items the bank holds at most.
        /// </summary>
        public int BankCap
        {
            get { return _bankCap; }
        }
        /// <summary>
        /// How many items the ship's inventory holds at most.
        /// </summary>
        public int InventoryCap
        {
            get { return _inventoryCap; }
        }
        public int Tactics
        {
            get { return _tactics; }
        }
        public bool SuspendTactics
        {
            get { return _suspendTactics; }
        }
        public int SuperCharge
        {
            get { return _superCharge; }
        }
        public bool SuspendSuperCharge
        {
            get { return _suspendSuperCharge; }
        }
        public int MindSurge
        {
            get { return _mindSurge; }
        }
        public bool SuspendMindSurge
        {
            get { return _suspendMindSurge; }
        }

        public ClientBuyables(IGameState state)
        {
        }

        /// <summary>
        /// Replaces every value at once, as the server sends them.
        /// </summary>
        protected internal void Set(int bankCap, int inventoryCap, int tactics, bool suspendTactics, int superCharge,
            bool suspendSuperCharge, int mindSurge, bool suspendMindSurge)
        {
            _bankCap = bankCap;
            _inventoryCap = inventoryCap;
            _tactics = tactics;
            _suspendTactics = suspendTactics;
            _superCharge = superCharge;
            _suspendSuperCharge = suspendSuperCharge;
            _mindSurge = mindSurge;
            _suspendMindSurge = suspendMindSurge;
        }
    }
}
