namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUserCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetUserResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GetUserResponseType)this.results[0];
            }
        }
    }
}
