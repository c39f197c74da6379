namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetItemCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetItemCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetItemResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GetItemResponseType)this.results[0];
            }
        }
    }
}
