using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// One player's account on one server, with what is remembered for it.
    /// </summary>
    public class Account
    {
        private readonly string _name;
        private readonly sbyte _serverId;
        private readonly AccountSettings _settings = new AccountSettings();

        public string Name
        {
            get { return _name; }
        }

        public sbyte ServerID
        {
            get { return _serverId; }
        }

        /// <summary>
        /// The remembered password; empty when it is not to be remembered.
        /// </summary>
        public string Password { get; set; }

        public AccountSettings Settings
        {
            get { return _settings; }
        }

        public Account(string name, sbyte serverId)
        {
            _name = name;
            _serverId = serverId;
        }
    }
}
