/*
 * Event arguments for a finished asynchronous FetchToken call, which pair the results array with
 * the error, the cancelled flag and the user state passed to the base class.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members, and DesignerCategory("code")
    /// opens the class as code instead of in a designer.
    /// </summary>
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class FetchTokenCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal FetchTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The response of the call; reading it rethrows the error the call ended with.
        /// </summary>
        public FetchTokenResponseType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (FetchTokenResponseType)this.results[0];
            }
        }
    }
}
