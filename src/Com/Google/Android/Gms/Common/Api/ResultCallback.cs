using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// R is bound to Result, so every delivered value exposes getStatus().
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /**
       * Receives the result from a call to {@link PendingResult#await} or {@link
       * PendingResult#setResultCallback}. Removes the reference to this {@link ResultCallback}.
       * @param result The result object for this call.
       */
        void onResult(R result);
    }
}
