/*
 * Lets a completion handler read the GetAllBiddersResponseType of an asynchronous GetAllBidders
 * call, or learn why the call produced none.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetAllBiddersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// exception, cancelled and userState go straight to AsyncCompletedEventArgs, which exposes
        /// them as Error, Cancelled and UserState without checking the results array.
        /// </summary>
        internal GetAllBiddersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetAllBiddersResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (GetAllBiddersResponseType)this.results[0];
            }
        }
    }
}
