namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Settings of the device rather than of one account: volumes and one-time flags.
    /// </summary>
    public class SystemSettings
    {
        /// <summary>
        /// Volume of combat and ship sounds, 0 to 1; at or near 0 those sounds are not raised.
        /// </summary>
        public float CombatSound { get; set; }

        /// <summary>
        /// Volume of interface and chat sounds, 0 to 1; at or near 0 those sounds are not raised.
        /// </summary>
        public float UiSound { get; set; }

        /// <summary>
        /// Flash the screen when the player's own ship is attacked.
        /// </summary>
        public bool CombatFlash { get; set; }

        /// <summary>
        /// Open the tutorial page at the next login; cleared once it has been shown.
        /// </summary>
        public bool ShowTutorial { get; set; }

        /// <summary>
        /// Keep the login password in the account; when off an empty password is stored.
        /// </summary>
        public bool RememberPassword { get; set; }

        public SystemSettings()
        {
            CombatSound = 1;
            UiSound = 1;
            CombatFlash = true;
            ShowTutorial = true;
            RememberPassword = true;
        }
    }
}
