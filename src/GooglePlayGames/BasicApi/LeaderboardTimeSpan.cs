namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Leaderboard time span type: daily.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Leaderboard time span type: weekly.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Leaderboard time span type: all-time.
        /// </summary>
        AllTime = 3
    }
}
