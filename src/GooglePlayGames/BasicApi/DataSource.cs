namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from cache or go to network if not found.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read from network only.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
