namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Match delegate.  This delegate is
    /// invoked when a quick match is found.
    /// </summary>
    /// <param name="match">The match.</param>
    /// <param name="shouldAutoLaunch"><c>true</c> if the match is
    /// hinting that the game should auto launch the match</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
