/*
 * Hands the result of an asynchronous GetStoreCustomPage call to the completion handler. The
 * untyped result array is kept privately, and the base class holds the error, the cancellation
 * state and the user token.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetStoreCustomPageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetStoreCustomPageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetStoreCustomPageResponseType Result
        {
            get
            {
                // The base call throws InvalidOperationException if the call was cancelled, or a
                // TargetInvocationException that wraps Error if the call failed.
                this.RaiseExceptionIfNecessary();
                return (GetStoreCustomPageResponseType)this.results[0];
            }
        }
    }
}
