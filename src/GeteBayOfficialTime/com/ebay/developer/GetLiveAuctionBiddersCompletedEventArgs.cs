/*
 * Hands the outcome of an asynchronous GetLiveAuctionBidders call to completion handlers. The base
 * class holds the error, cancellation and user state, and Result unwraps the typed response.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetLiveAuctionBiddersCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Raw results of the call; only element 0, the response, is read.
        /// </summary>
        private object[] results;

        internal GetLiveAuctionBiddersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public GetLiveAuctionBiddersResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // Index 0 must hold a GetLiveAuctionBiddersResponseType, or the cast throws
                // InvalidCastException; a null entry yields null.
                return (GetLiveAuctionBiddersResponseType)this.results[0];
            }
        }
    }
}
