using System.Collections.Generic;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The account's money, points and banked items, as the server last sent them. The item list
    /// is never changed in place: Set swaps in a new one, so an enumeration taken earlier keeps
    /// seeing the old list.
    /// </summary>
    public class ClientBank
    {
        private int _credits;
        private int _blackDollars;
        private float _rewardPoints;
        private int _combatPoints;
        private List<EquipmentItem> _items = new List<EquipmentItem>();

        public int Credits
        {
            get { return _credits; }
        }
        public int BlackDollars
        {
            get { return _blackDollars; }
        }
        /// <summary>
        /// Reward points can be fractional (item deconstruction pays hundredths).
        /// </summary>
        public float RewardPoints
        {
            get { return _rewardPoints; }
        }
        public int CombatPoints
        {
            get { return _combatPoints; }
        }
        public List<EquipmentItem> Items
        {
            get { return _items; }
        }
        public int ItemCount
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// The balance of one currency; an unknown currency gives 0.
        /// </summary>
        public float this[CurrencyType currency]
        {
            get
            {
                switch (currency)
                {
                    case CurrencyType.Credits:
                        return _credits;
                    case CurrencyType.BlackDollars:
                        return _blackDollars;
                    case CurrencyType.RewardPoints:
                        return _rewardPoints;
                    case CurrencyType.CombatPoints:
                        return _combatPoints;
                    default:
                        return 0f;
                }
            }
        }

        /// <summary>
        /// Replaces every value at once. The list is kept as given, not copied.
        /// </summary>
        protected internal void Set(int credits, int blackDollars, float rewardPoints, int combatPoints, List<EquipmentItem> items)
        {
            _credits = credits;
            _blackDollars = blackDollars;
            _rewardPoints = rewardPoints;
            _combatPoints = combatPoints;
            _items = items;
        }
    }
}
