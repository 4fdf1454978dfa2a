namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// The settings kept with one account: social lists and chat tabs, the entity list, the event
    /// log filter and the watched auctions.
    /// </summary>
    public class AccountSettings
    {
        public SocialSettings Social { get; set; }
        public EntityListSettings EntityList { get; set; }
        public GameEventsFilter EventLog { get; set; }
        public AuctionWatchList AuctionWatch { get; set; }

        public AccountSettings()
        {
            Social = new SocialSettings();
            EntityList = new EntityListSettings();
            EventLog = new GameEventsFilter();
            AuctionWatch = new AuctionWatchList();
        }
    }
}
