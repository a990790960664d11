namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an individual event in the EventsUI.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The item is hidden from the player on game clients.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The item is shown to the player on game clients by default.
        /// </summary>
        Revealed = 2
    } // enum EventVisibility
} // namespace GooglePlayGames.BasicApi.Events
