/*
 * Holds the outcome of one asynchronous AddToItemDescription call; the base class keeps the error,
 * cancellation flag and user state, and Result unwraps the response.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class AddToItemDescriptionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal AddToItemDescriptionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public AddToItemDescriptionResponseType Result
        {
            get
            {
                // Throws InvalidOperationException if the call was cancelled, or
                // TargetInvocationException wrapping Error if it failed.
                this.RaiseExceptionIfNecessary();
                // The response is expected as the first element of results.
                return (AddToItemDescriptionResponseType)this.results[0];
            }
        }
    }
}
