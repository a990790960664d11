namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Events client.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events asynchronously.
        /// </summary>
        /// <param name="source">The source (cache or network) from which to fetch
        /// the events.</param>
        /// <param name="callback">The callback to invoke when the events have been fetched.
        /// If the response status in the callback is not valid, the list of events
        /// will be null.
        /// </param>
        void FetchAllEvents(DataSource source,
                            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches a specific event by id asynchronously.
        /// </summary>
        /// <param name="source">The source (cache or network) from which to fetch
        /// the event.</param>
        /// <param name="eventId">The event to retrieve.</param>
        /// <param name="callback">The callback to invoke when the event has been
        /// fetched. If the response status in the callback is not valid, the event
        /// will be null.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event's progress.
        /// </summary>
        /// <param name="eventId">The event to increment.</param>
        /// <param name="stepsToIncrement">The amount to increment by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    } // interface IEventsClient
} // namespace GooglePlayGames.BasicApi.Events
