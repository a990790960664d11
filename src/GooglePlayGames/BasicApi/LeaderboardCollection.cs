namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Public Leaderboard
        /// </summary>
        Public = 1,

        /// <summary>
        /// Social Leaderboard
        /// </summary>
        Social = 2
    }
}
