/*
 * Hands the result of an asynchronous RespondToWantItNowPost call to its completion handler. The
 * raw result array is stored privately, and the AsyncCompletedEventArgs base records the error,
 * the cancel flag and the caller's token.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class RespondToWantItNowPostCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal RespondToWantItNowPostCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public RespondToWantItNowPostResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Only element 0 is read. The cast throws InvalidCastException unless that element
                // holds a RespondToWantItNowPostResponseType or null.
                return (RespondToWantItNowPostResponseType)this.results[0];
            }
        }
    }
}
