/*
 * Represents a starport on the client: a non-combat entity whose only state is a list of equipment
 * items decoded by Set. A tap opens its detail view and a long press asks the game state to repair
 * using it. Its title and name are fixed text and its subtitle is empty.
 */
using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Entities
{
    public class StarPort
        : NonCombatEntity
    {
        #region Backing Fields

        private List<EquipmentItem> _inventory;
        #endregion

        #region Properties

        public override EntityType Type
        {
            get { return EntityType.STARPORT; }
        }

        public override string Title
        {
            get { return "StarPort"; }
        }

        public override string SubTitle
        {
            get { return string.Empty; }
        }

        public List<EquipmentItem> Inventory
        {
            get { return _inventory; }
            set
            {
                // Raises OnChanged even when the same list is assigned again.
                _inventory = value;
                OnChanged();
            }
        }

        #endregion

        public StarPort(IGameState state, int id)
            : base(state, id)
        {
        }

        #region Events

        public override void OnClick()
        {
            State.UI.Show(new ShowEntityDetailEventArgs(State, this));
        }

        public override void OnLongPress()
        {
            State.DoRepairWith(this);
        }
        #endregion

        protected internal override void Set(IByteBuffer input)
        {
            // Reads a count byte masked to 0..255, then decodes that many items and drops nulls;
            // the result replaces the whole inventory without raising OnChanged.
            int itemCount = input.Get() & 0xFF;
            List<EquipmentItem> items = new List<EquipmentItem>(itemCount);
            for (int i = 0; i < itemCount; i++)
            {
                EquipmentItem item = EquipmentItem.Execute(input);
                if (item != null)
                    items.Add(item);
            }
            _inventory = items;
        }

        public override void AppendName(StringBuilder sb, bool markup)
        {
            // Ignores the markup flag and always writes plain text.
            sb.Append("StarPort");
        }
    }
}
