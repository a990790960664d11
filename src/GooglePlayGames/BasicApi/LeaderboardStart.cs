namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard start.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// The top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// The player centered score.
        /// </summary>
        PlayerCentered = 2
    }
}
