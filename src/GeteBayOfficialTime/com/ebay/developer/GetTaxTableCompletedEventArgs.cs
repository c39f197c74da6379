/*
 * OnGetTaxTableOperationCompleted creates these arguments when an asynchronous GetTaxTable call
 * finishes, and only when GetTaxTableCompleted has a handler attached.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetTaxTableCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetTaxTableCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            // Holds the Results array from InvokeCompletedEventArgs as it arrived. The array is
            // only cast when Result is read.
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetTaxTableResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GetTaxTableResponseType)this.results[0];
            }
        }
    }
}
