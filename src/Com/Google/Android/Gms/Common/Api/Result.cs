using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Base for API results; each carries a communication status.
    /// </summary>
    public interface Result
    {
        /**
       * Returns a communication status code for this result.
       * @return the communication status
       * @see CommonStatusCodes
       */
        Status getStatus();
    }
}
