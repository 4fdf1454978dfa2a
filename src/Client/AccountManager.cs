using System;
using System.Collections.Generic;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Keeps the accounts logged in to during this run, in memory, and the one set of system
    /// settings. The host hands it to GameState.
    /// </summary>
    public class AccountManager
    {
        private readonly List<Account> _accounts = new List<Account>();
        private readonly SystemSettings _system = new SystemSettings();

        /// <summary>
        /// Shared by every account. The name hides the System namespace inside this class; use
        /// global::System here.
        /// </summary>
        public SystemSettings System
        {
            get { return _system; }
        }

        /// <summary>
        /// Finds the account of this player name (any case) on this server, or creates it, and
        /// stores the password given, which is empty when it is not to be remembered. With no
        /// player (a Disconnect after the state was already cleared) there is none: null.
        /// </summary>
        public Account Refresh(ClientPlayer player, Ship ship, string password, sbyte serverId)
        {
            if (player == null)
                return null;
            string name = player.Name;
            Account account = _accounts.Find(a => a.ServerID == serverId &&
                string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
            if (account == null)
            {
                account = new Account(name, serverId);
                _accounts.Add(account);
            }
            account.Password = password;
            return account;
        }
    }
}
