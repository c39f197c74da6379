/*
 * Delivers the GetAccountResponseType from an asynchronous GetAccount call. The base class records
 * whether the call failed, whether it was cancelled, and which userState it carried.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetAccountCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetAccountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetAccountResponseType Result
        {
            get
            {
                // Error is checked before Cancelled, so a call that both failed and was cancelled
                // reports the failure.
                this.RaiseExceptionIfNecessary();
                return (GetAccountResponseType)this.results[0];
            }
        }
    }
}
