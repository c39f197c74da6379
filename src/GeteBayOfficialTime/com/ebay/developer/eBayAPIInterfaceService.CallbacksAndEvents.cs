/*
 * Lets callers start eBay API operations without blocking and hear about completion through
 * events. GetBidderListAsync shows the path: it creates the operation's private SendOrPostCallback
 * on first use and passes it, the request and the caller's state to the SOAP client's InvokeAsync.
 * When the exchange ends, that callback receives an InvokeCompletedEventArgs, copies its results,
 * error, cancel flag and state into operation-specific event args, and raises the public Completed
 * event if a handler is attached. The callback fields are per instance and are reused by every
 * later call of the same operation.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.Threading;
    using System.Web.Services.Protocols;

    public partial class eBayAPIInterfaceService
    {
        /// <summary>
        /// Completion callbacks, one field per operation. Each stays null until its Async method
        /// first needs it, as GetBidderListAsync does for its own field, and is then reused for the
        /// lifetime of the client.
        /// </summary>
        private SendOrPostCallback AddDisputeOperationCompleted;
        private SendOrPostCallback AddDisputeResponseOperationCompleted;
        private SendOrPostCallback AddItemOperationCompleted;
        private SendOrPostCallback AddLiveAuctionItemOperationCompleted;
        private SendOrPostCallback AddMemberMessageAAQToPartnerOperationCompleted;
        private SendOrPostCallback AddMemberMessageRTQOperationCompleted;
        private SendOrPostCallback AddMemberMessagesAAQToBidderOperationCompleted;
        private SendOrPostCallback AddOrderOperationCompleted;
        private SendOrPostCallback AddSecondChanceItemOperationCompleted;
        private SendOrPostCallback AddToItemDescriptionOperationCompleted;
        private SendOrPostCallback AddToWatchListOperationCompleted;
        private SendOrPostCallback AddTransactionConfirmationItemOperationCompleted;
        private SendOrPostCallback ApproveLiveAuctionBiddersOperationCompleted;
        private SendOrPostCallback CompleteSaleOperationCompleted;
        private SendOrPostCallback DeleteMyMessagesOperationCompleted;
        private SendOrPostCallback EndItemOperationCompleted;
        private SendOrPostCallback FetchTokenOperationCompleted;
        private SendOrPostCallback GetAccountOperationCompleted;
        private SendOrPostCallback GetAdFormatLeadsOperationCompleted;
        private SendOrPostCallback GetAllBiddersOperationCompleted;
        private SendOrPostCallback GetApiAccessRulesOperationCompleted;
        private SendOrPostCallback GetAttributesCSOperationCompleted;
        private SendOrPostCallback GetAttributesXSLOperationCompleted;
        private SendOrPostCallback GetBestOffersOperationCompleted;
        private SendOrPostCallback GetBidderListOperationCompleted;
        private SendOrPostCallback GetHighBiddersOperationCompleted;
        private SendOrPostCallback GetItemOperationCompleted;
        private SendOrPostCallback GetItemRecommendationsOperationCompleted;
        private SendOrPostCallback GetItemShippingOperationCompleted;
        private SendOrPostCallback GetItemTransactionsOperationCompleted;
        private SendOrPostCallback GetItemsAwaitingFeedbackOperationCompleted;
        private SendOrPostCallback GetLiveAuctionBiddersOperationCompleted;
        private SendOrPostCallback GetLiveAuctionCatalogDetailsOperationCompleted;
        private SendOrPostCallback GetMemberMessagesOperationCompleted;
        private SendOrPostCallback GetMessagePreferencesOperationCompleted;
        private SendOrPostCallback GetMyMessagesOperationCompleted;
        private SendOrPostCallback GetMyeBayBuyingOperationCompleted;
        private SendOrPostCallback GetMyeBayRemindersOperationCompleted;
        private SendOrPostCallback GetMyeBaySellingOperationCompleted;
        private SendOrPostCallback GetNotificationPreferencesOperationCompleted;
        private SendOrPostCallback GetNotificationsUsageOperationCompleted;
        private SendOrPostCallback GetRuNameOperationCompleted;
        private SendOrPostCallback GetSearchResultsOperationCompleted;
        private SendOrPostCallback GetSearchResultsExpressOperationCompleted;
        private SendOrPostCallback GetSellerEventsOperationCompleted;
        private SendOrPostCallback GetSellerListOperationCompleted;
        private SendOrPostCallback GetSellerPaymentsOperationCompleted;
        private SendOrPostCallback GetSellerTransactionsOperationCompleted;
        private SendOrPostCallback GetShippingDiscountProfilesOperationCompleted;
        private SendOrPostCallback GetStoreOperationCompleted;
        private SendOrPostCallback GetStoreCategoryUpdateStatusOperationCompleted;
        private SendOrPostCallback GetStoreCustomPageOperationCompleted;
        private SendOrPostCallback GetStoreOptionsOperationCompleted;
        private SendOrPostCallback GetStorePreferencesOperationCompleted;
        private SendOrPostCallback GetSuggestedCategoriesOperationCompleted;
        private SendOrPostCallback GetTaxTableOperationCompleted;
        private SendOrPostCallback GetUserOperationCompleted;
        private SendOrPostCallback RespondToFeedbackOperationCompleted;
        private SendOrPostCallback RespondToWantItNowPostOperationCompleted;
        private SendOrPostCallback ReviseCheckoutStatusOperationCompleted;
        private SendOrPostCallback ReviseItemOperationCompleted;
        private SendOrPostCallback ReviseLiveAuctionItemOperationCompleted;
        private SendOrPostCallback ReviseMyMessagesOperationCompleted;
        private SendOrPostCallback ReviseMyMessagesFoldersOperationCompleted;
        private SendOrPostCallback SellerReverseDisputeOperationCompleted;
        private SendOrPostCallback SendInvoiceOperationCompleted;
        private SendOrPostCallback SetCartOperationCompleted;
        private SendOrPostCallback SetMessagePreferencesOperationCompleted;
        private SendOrPostCallback SetNotificationPreferencesOperationCompleted;
        private SendOrPostCallback SetPictureManagerDetailsOperationCompleted;
        private SendOrPostCallback SetPromotionalSaleOperationCompleted;
        private SendOrPostCallback SetPromotionalSaleListingsOperationCompleted;
        private SendOrPostCallback SetReturnURLOperationCompleted;

        /// <summary>
        /// Public completion events; where an On...OperationCompleted method is shown, it raises
        /// the matching event here with this client as sender.
        /// </summary>
        public event AddDisputeCompletedEventHandler AddDisputeCompleted;

        public event AddDisputeResponseCompletedEventHandler AddDisputeResponseCompleted;

        public event AddItemCompletedEventHandler AddItemCompleted;

        public event AddLiveAuctionItemCompletedEventHandler AddLiveAuctionItemCompleted;

        public event AddMemberMessageAAQToPartnerCompletedEventHandler AddMemberMessageAAQToPartnerCompleted;

        public event AddMemberMessageRTQCompletedEventHandler AddMemberMessageRTQCompleted;

        public event AddMemberMessagesAAQToBidderCompletedEventHandler AddMemberMessagesAAQToBidderCompleted;

        public event AddOrderCompletedEventHandler AddOrderCompleted;

        public event AddSecondChanceItemCompletedEventHandler AddSecondChanceItemCompleted;

        public event AddToItemDescriptionCompletedEventHandler AddToItemDescriptionCompleted;

        public event AddToWatchListCompletedEventHandler AddToWatchListCompleted;

        public event AddTransactionConfirmationItemCompletedEventHandler AddTransactionConfirmationItemCompleted;

        public event ApproveLiveAuctionBiddersCompletedEventHandler ApproveLiveAuctionBiddersCompleted;

        public event CompleteSaleCompletedEventHandler CompleteSaleCompleted;

        public event DeleteMyMessagesCompletedEventHandler DeleteMyMessagesCompleted;

        public event EndItemCompletedEventHandler EndItemCompleted;

        public event FetchTokenCompletedEventHandler FetchTokenCompleted;

        public event GetAccountCompletedEventHandler GetAccountCompleted;

        public event GetAdFormatLeadsCompletedEventHandler GetAdFormatLeadsCompleted;

        public event GetAllBiddersCompletedEventHandler GetAllBiddersCompleted;

        public event GetApiAccessRulesCompletedEventHandler GetApiAccessRulesCompleted;

        public event GetAttributesCSCompletedEventHandler GetAttributesCSCompleted;

        public event GetAttributesXSLCompletedEventHandler GetAttributesXSLCompleted;

        public event GetBestOffersCompletedEventHandler GetBestOffersCompleted;

        public event GetBidderListCompletedEventHandler GetBidderListCompleted;

        /// <summary>
        /// Returns at once; the outcome arrives later through GetBidderListCompleted. userState is
        /// handed back unchanged in the event args, so a caller running overlapping calls can tell
        /// which one finished.
        /// </summary>
        public void GetBidderListAsync(GetBidderListRequestType GetBidderListRequest, object userState)
        {
            // The delegate is built once per instance; later calls reuse it instead of allocating
            // a new one.
            if (this.GetBidderListOperationCompleted == null)
            {
                this.GetBidderListOperationCompleted = new SendOrPostCallback(this.OnGetBidderListOperationCompleted);
            }
            // The base client sends the request and, when it finishes, posts the callback through
            // the synchronization context captured here. Handlers therefore run on the caller's
            // context, such as a UI thread. The request travels as the single element of the
            // parameter array.
            this.InvokeAsync("GetBidderList", new object[] { GetBidderListRequest }, this.GetBidderListOperationCompleted, userState);
        }

        /// <summary>
        /// Runs when a GetBidderList invoke ends; arg is the InvokeCompletedEventArgs supplied by
        /// the base client.
        /// </summary>
        private void OnGetBidderListOperationCompleted(object arg)
        {
            // With no subscriber nothing is built or raised, so the results and any error of that
            // call are not seen by anyone.
            if (this.GetBidderListCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The results array, error, cancel flag and user state pass through as they are;
                // errors are not thrown here but carried inside the args.
                this.GetBidderListCompleted(this, new GetBidderListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same completion path for GetNotificationsUsage: if a handler is attached, it is raised
        /// with typed args built from the invoke outcome; otherwise nothing happens.
        /// </summary>
        private void OnGetNotificationsUsageOperationCompleted(object arg)
        {
            if (this.GetNotificationsUsageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetNotificationsUsageCompleted(this, new GetNotificationsUsageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
