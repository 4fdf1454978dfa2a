/*
 * Keeps the ordered list of entities present locally and sends arrive and exit events to the UI as
 * entities join or leave. Each change builds a new list and swaps it in through Set, which bumps
 * LastChangeFlagID. A caller enumerating Values or a column therefore keeps iterating the old list
 * undisturbed, and can spot a change by the counter. Carriers are placed ahead of other entities
 * on arrival. A leaving entity clears the game state's attack or follow target when its exit type
 * calls for it.
 */
using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Entities;
using System.Linq;

namespace TheInfiniteBlack.Library.Client
{
    public class LocalEntities
    {
        private readonly GameState _state;
        private List<Entity> _values = new List<Entity>();
        private int _lastChangeFlagId;

        public int LastChangeFlagID
        {
            get { return _lastChangeFlagId; }
        }
        public int Count
        {
            get { return _values.Count; }
        }
        public IEnumerable<Entity> Values
        {
            get { return _values; }
        }

        public Planet Planet
        {
            get
            {
                // Gives the first planet in list order, or null when none is present; the other
                // single-type properties below work the same way.
                return _values.FirstOrDefault(e => e.Type == EntityType.PLANET) as Planet;
            }
        }
        public Garrison Garrison
        {
            get
            {
                return _values.FirstOrDefault(e => e.Type == EntityType.GARRISON) as Garrison;
            }
        }
        public Intradictor Intradictor
        {
            get
            {
                return _values.FirstOrDefault(e => e.Type == EntityType.INTRADICTOR) as Intradictor;
            }
        }
        public StarPort StarPort
        {
            get
            {
                return _values.FirstOrDefault(e => e.Type == EntityType.STARPORT) as StarPort;
            }
        }

        public IEnumerable<Entity> ColumnA
        {
            get
            {
                var accountSettings = _state.MySettings;
                // Without account settings the column shows every entity unfiltered; otherwise the
                // column's Apply from the account's entity-list settings picks what is shown from
                // the current list.
                return accountSettings != null ? accountSettings.EntityList.ColumnA.Apply(_values) : _values;
            }
        }
        public IEnumerable<Entity> ColumnB
        {
            get
            {
                var accountSettings = _state.MySettings;
                return accountSettings != null ? accountSettings.EntityList.ColumnB.Apply(_values) : _values;
            }
        }
        public IEnumerable<Entity> ColumnC
        {
            get
            {
                var accountSettings = _state.MySettings;
                return accountSettings != null ? accountSettings.EntityList.ColumnC.Apply(_values) : _values;
            }
        }
        public IEnumerable<Entity> ColumnD
        {
            get
            {
                var accountSettings = _state.MySettings;
                return accountSettings != null ? accountSettings.EntityList.ColumnD.Apply(_values) : _values;
            }
        }

        public LocalEntities(GameState state)
        {
            _state = state;
        }

        public bool Contains(Entity value)
        {
            return _values.Contains(value);
        }
        public bool Contains(EntityType type)
        {
            // True as soon as any entity of the type is present.
            return _values.FirstOrDefault(e => e.Type == type) != null;
        }

        protected internal void Add(Entity value)
        {
            if (value == null || _values.Contains(value))
                return;

            // The Grappled flag is cleared on every arrival of a combat entity.
            var combatEntity = value as CombatEntity;
            if (combatEntity != null)
                combatEntity.Grappled = false;

            var list = new List<Entity>(_values);

            var ship = value as Ship;
            if (ship != null && ship.Class == ShipClass.Carrier)
            {
                // Carriers go right after the carriers counted in the list, ahead of everything
                // else. For example, with [carrier, carrier, fighter] the count is 2, so the new
                // carrier is inserted at index 2, before the fighter. Any other entity is appended
                // at the end.
                int carriers = 0;
                foreach (var entity in list)
                {
                    var listedShip = entity as Ship;
                    if (listedShip != null && listedShip.Class == ShipClass.Carrier)
                        carriers++;
                }
                list.Insert(carriers, value);
            }
            else
                list.Add(value);

            Set(list);
            _state.UI.Show(new Events.EntityArriveEventArgs(_state, value));
        }
        protected internal void Remove(Entity value, EntityExitType type, Direction dir)
        {
            if (value == null || !_values.Contains(value))
                return;

            // Only these exit types drop the attack and follow targets. For any other exit type
            // the targets stay set even though the entity leaves the list.
            switch (type)
            {
                case EntityExitType.SILENT:
                case EntityExitType.DESTROYED:
                case EntityExitType.EARTH_JUMP:
                case EntityExitType.CORP_JUMP:
                case EntityExitType.RIFT_JUMP:
                case EntityExitType.LOGOUT:
                    if (_state.MyAttackTarget == value)
                        _state.OnAttack(null);
                    if (_state.MyFollowTarget == value)
                        _state.OnFollow(null);
                    break;
            }

            var list = new List<Entity>(_values);
            list.Remove(value);
            Set(list);
            _state.UI.Show(new Events.EntityExitEventArgs(_state, value, type, dir));
        }

        /// <summary>
        /// Replaces the list rather than editing it, and each call increments LastChangeFlagID
        /// once, even when the new list matches the old one.
        /// </summary>
        protected internal void Set(List<Entity> values)
        {
            _values = values;
            _lastChangeFlagId++;
        }
    }
}
