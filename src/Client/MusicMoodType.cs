namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The kind of music the host should play, chosen by GameState.Music.
    /// </summary>
    public enum MusicMoodType
    {
        Login,
        Explore,
        Invasion
    }
}
