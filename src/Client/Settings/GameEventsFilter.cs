namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Decides which events one view (the event log or a chat tab) shows; each event tests itself
    /// against it in IsVisible.
    /// </summary>
    public class GameEventsFilter
    {
        public CombatFilter Combat { get; set; }
        public MiscFilter Misc { get; set; }
        public ChatFilter Chat { get; set; }

        public GameEventsFilter()
        {
            Combat = new CombatFilter();
            Misc = new MiscFilter();
            Chat = new ChatFilter();
        }
    }
}
