/*
 * Holds a player's social preferences: friend and ignore name sets behind add, remove and lookup
 * methods, two flags that refuse invites and trades, a profanity flag, and one GameEventsFilter
 * per chat tab. The constructor sets every default, so a fresh instance refuses nothing, filters
 * profanity and gives each tab a filter of its own.
 */
using System;
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Friends, ignores, automatic refusals and the filters of the chat tabs. Names compare
    /// without regard to case.
    /// </summary>
    public class SocialSettings
    {
        /// <summary>
        /// OrdinalIgnoreCase makes "Bob" and "BOB" one entry, so adding either after the other
        /// changes nothing, and a lookup or removal with either spelling matches it.
        /// </summary>
        private readonly HashSet<string> _friends = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _ignores = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Refuse corporation and alliance invites without asking.
        /// </summary>
        public bool RejectInvites { get; set; }

        /// <summary>
        /// Cancel trade requests without showing them.
        /// </summary>
        public bool RejectTrades { get; set; }

        public bool FilterProfanity { get; set; }

        public GameEventsFilter UniverseChat { get; set; }
        public GameEventsFilter ServerChat { get; set; }
        public GameEventsFilter SectorChat { get; set; }
        public GameEventsFilter CorpChat { get; set; }
        public GameEventsFilter AllianceChat { get; set; }
        public GameEventsFilter MarketChat { get; set; }
        public GameEventsFilter EventsChat { get; set; }

        public SocialSettings()
        {
            RejectInvites = false;
            RejectTrades = false;
            FilterProfanity = true;
            // Each tab gets a separate instance, so changing one tab's filter leaves the other six
            // untouched.
            UniverseChat = new GameEventsFilter();
            ServerChat = new GameEventsFilter();
            SectorChat = new GameEventsFilter();
            CorpChat = new GameEventsFilter();
            AllianceChat = new GameEventsFilter();
            MarketChat = new GameEventsFilter();
            EventsChat = new GameEventsFilter();
        }

        public bool IsFriend(string name)
        {
            return _friends.Contains(name);
        }

        public void AddFriend(string name)
        {
            // HashSet.Add ignores a name already present under any casing, so adding twice and
            // then removing once leaves the name absent.
            _friends.Add(name);
        }

        public void RemoveFriend(string name)
        {
            // Removing a name that isn't in the set does nothing and doesn't throw.
            _friends.Remove(name);
        }

        public bool IsIgnore(string name)
        {
            // Friends and ignores are separate sets, so one name can be in both; nothing here
            // stops that.
            return _ignores.Contains(name);
        }

        public void AddIgnore(string name)
        {
            _ignores.Add(name);
        }

        public void RemoveIgnore(string name)
        {
            _ignores.Remove(name);
        }
    }
}
