using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;
using TheInfiniteBlack.Library.Network.Requests;
using EntityExtensions = TheInfiniteBlack.Library.Entities.Extensions;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The things bought with BlackDollars through a purchase request. There is exactly one
    /// instance of each, so they are compared by reference. Data is the purchase request, built
    /// once and sent as often as the item is bought.
    /// </summary>
    public class PurchaseItem
    {
        public static readonly PurchaseItem EarthJump = new PurchaseItem(0, "Earth Jump", 10, false);
        public static readonly PurchaseItem CorpJump = new PurchaseItem(1, "Corp Jump", 25, false);
        public static readonly PurchaseItem FullRepair = new PurchaseItem(2, "Full Repair", 5, false);
        // The Wyrd ships cost what their class costs in BlackDollars, the price DoBuyShip shows
        // before it sends this item's Data.
        public static readonly PurchaseItem WyrdInvader = new PurchaseItem(3, "Wyrd Invader",
            EntityExtensions.BlackDollarCost(ShipClass.WyrdInvader), true);
        public static readonly PurchaseItem WyrdAssassin = new PurchaseItem(4, "Wyrd Assassin",
            EntityExtensions.BlackDollarCost(ShipClass.WyrdAssassin), true);
        public static readonly PurchaseItem WyrdReaper = new PurchaseItem(5, "Wyrd Reaper",
            EntityExtensions.BlackDollarCost(ShipClass.WyrdReaper), true);

        private readonly string _name;
        private readonly int _cost;
        private readonly bool _requireConfirm;
        private readonly INetworkData _data;

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The price in BlackDollars.
        /// </summary>
        public int Cost
        {
            get { return _cost; }
        }

        /// <summary>
        /// True when the player must accept the purchase before it is sent.
        /// </summary>
        public bool RequireConfirm
        {
            get { return _requireConfirm; }
        }

        public INetworkData Data
        {
            get { return _data; }
        }

        private PurchaseItem(sbyte number, string name, int cost, bool requireConfirm)
        {
            _name = name;
            _cost = cost;
            _requireConfirm = requireConfirm;
            _data = RequestPurchase.Create(number);
        }
    }
}
