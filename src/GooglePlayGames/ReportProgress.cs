namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Delegate for reporting progress (incremental or VERY incremental achievements)
    /// </summary>
    internal delegate void ReportProgress(
        string id,
        double progress,
        Action<bool> callback);
}
