/*
 * Declares completion events on a partial SOAP client class for the eBay API interface service.
 * The class derives from System.Web.Services.Protocols.SoapHttpClientProtocol, so its
 * SOAP-over-HTTP transport comes from that base class. There is one event for each remote
 * operation, from category and item lookups through store, user and feedback queries to
 * IssueRefund, LeaveFeedback and PlaceOffer. Each event is a field-like event typed by its own
 * handler delegate. Callers therefore subscribe per operation and hear only about that operation's
 * completions.
 */
namespace GeteBayOfficialTime.com.ebay.developer {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class eBayAPIInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// As a field-like event, its backing delegate is null until the first handler is added
        /// with +=. Each handler added is combined into a multicast delegate, so adding the same
        /// handler twice makes it run twice for one completion.
        /// </summary>
        public event GetCategoriesCompletedEventHandler GetCategoriesCompleted;
        
        /// <summary>
        /// Removing a handler with -= drops only the last matching occurrence. Removing a handler
        /// that was never added leaves the subscriber list unchanged.
        /// </summary>
        public event GetCategory2CSCompletedEventHandler GetCategory2CSCompleted;
        
        public event GetCategoryFeaturesCompletedEventHandler GetCategoryFeaturesCompleted;
        
        public event GetCategoryListingsCompletedEventHandler GetCategoryListingsCompleted;
        
        public event GetCategoryMappingsCompletedEventHandler GetCategoryMappingsCompleted;
        
        public event GetCategorySpecificsCompletedEventHandler GetCategorySpecificsCompleted;
        
        public event GetChallengeTokenCompletedEventHandler GetChallengeTokenCompleted;
        
        public event GetCharitiesCompletedEventHandler GetCharitiesCompleted;
        
        public event GetContextualKeywordsCompletedEventHandler GetContextualKeywordsCompleted;
        
        public event GetCrossPromotionsCompletedEventHandler GetCrossPromotionsCompleted;
        
        public event GetDescriptionTemplatesCompletedEventHandler GetDescriptionTemplatesCompleted;
        
        public event GetDisputeCompletedEventHandler GetDisputeCompleted;
        
        public event GetExpressWishListCompletedEventHandler GetExpressWishListCompleted;
        
        public event GetFeedbackCompletedEventHandler GetFeedbackCompleted;
        
        public event GetHighBiddersCompletedEventHandler GetHighBiddersCompleted;
        
        /// <summary>
        /// Handlers for different operations are independent. A subscriber to GetItemCompleted is
        /// not called when another operation, such as GetItemTransactions, completes, even though
        /// the names share a prefix.
        /// </summary>
        public event GetItemCompletedEventHandler GetItemCompleted;
        
        public event GetItemRecommendationsCompletedEventHandler GetItemRecommendationsCompleted;
        
        public event GetItemShippingCompletedEventHandler GetItemShippingCompleted;
        
        public event GetItemTransactionsCompletedEventHandler GetItemTransactionsCompleted;
        
        public event GetItemsAwaitingFeedbackCompletedEventHandler GetItemsAwaitingFeedbackCompleted;
        
        public event GetLiveAuctionBiddersCompletedEventHandler GetLiveAuctionBiddersCompleted;
        
        public event GetLiveAuctionCatalogDetailsCompletedEventHandler GetLiveAuctionCatalogDetailsCompleted;
        
        public event GetMemberMessagesCompletedEventHandler GetMemberMessagesCompleted;
        
        public event GetMessagePreferencesCompletedEventHandler GetMessagePreferencesCompleted;
        
        public event GetMyMessagesCompletedEventHandler GetMyMessagesCompleted;
        
        public event GetMyeBayBuyingCompletedEventHandler GetMyeBayBuyingCompleted;
        
        public event GetMyeBayRemindersCompletedEventHandler GetMyeBayRemindersCompleted;
        
        public event GetMyeBaySellingCompletedEventHandler GetMyeBaySellingCompleted;
        
        public event GetNotificationPreferencesCompletedEventHandler GetNotificationPreferencesCompleted;
        
        public event GetNotificationsUsageCompletedEventHandler GetNotificationsUsageCompleted;
        
        public event GetOrderTransactionsCompletedEventHandler GetOrderTransactionsCompleted;
        
        public event GetOrdersCompletedEventHandler GetOrdersCompleted;
        
        public event GetPictureManagerDetailsCompletedEventHandler GetPictureManagerDetailsCompleted;
        
        public event GetPictureManagerOptionsCompletedEventHandler GetPictureManagerOptionsCompleted;
        
        public event GetPopularKeywordsCompletedEventHandler GetPopularKeywordsCompleted;
        
        public event GetProductFamilyMembersCompletedEventHandler GetProductFamilyMembersCompleted;
        
        public event GetProductFinderCompletedEventHandler GetProductFinderCompleted;
        
        public event GetProductFinderXSLCompletedEventHandler GetProductFinderXSLCompleted;
        
        public event GetProductSearchPageCompletedEventHandler GetProductSearchPageCompleted;
        
        public event GetProductSearchResultsCompletedEventHandler GetProductSearchResultsCompleted;
        
        public event GetProductSellingPagesCompletedEventHandler GetProductSellingPagesCompleted;
        
        public event GetProductsCompletedEventHandler GetProductsCompleted;
        
        public event GetPromotionRulesCompletedEventHandler GetPromotionRulesCompleted;
        
        public event GetPromotionalSaleDetailsCompletedEventHandler GetPromotionalSaleDetailsCompleted;
        
        public event GetReturnURLCompletedEventHandler GetReturnURLCompleted;
        
        public event GetRuNameCompletedEventHandler GetRuNameCompleted;
        
        public event GetSearchResultsCompletedEventHandler GetSearchResultsCompleted;
        
        public event GetSearchResultsExpressCompletedEventHandler GetSearchResultsExpressCompleted;
        
        public event GetSellerEventsCompletedEventHandler GetSellerEventsCompleted;
        
        public event GetSellerListCompletedEventHandler GetSellerListCompleted;
        
        public event GetSellerPaymentsCompletedEventHandler GetSellerPaymentsCompleted;
        
        public event GetSellerTransactionsCompletedEventHandler GetSellerTransactionsCompleted;
        
        public event GetShippingDiscountProfilesCompletedEventHandler GetShippingDiscountProfilesCompleted;
        
        public event GetStoreCompletedEventHandler GetStoreCompleted;
        
        public event GetStoreCategoryUpdateStatusCompletedEventHandler GetStoreCategoryUpdateStatusCompleted;
        
        public event GetStoreCustomPageCompletedEventHandler GetStoreCustomPageCompleted;
        
        public event GetStoreOptionsCompletedEventHandler GetStoreOptionsCompleted;
        
        public event GetStorePreferencesCompletedEventHandler GetStorePreferencesCompleted;
        
        public event GetSuggestedCategoriesCompletedEventHandler GetSuggestedCategoriesCompleted;
        
        public event GetTaxTableCompletedEventHandler GetTaxTableCompleted;
        
        public event GetUserCompletedEventHandler GetUserCompleted;
        
        public event GetUserContactDetailsCompletedEventHandler GetUserContactDetailsCompleted;
        
        public event GetUserDisputesCompletedEventHandler GetUserDisputesCompleted;
        
        public event GetUserPreferencesCompletedEventHandler GetUserPreferencesCompleted;
        
        public event GetVeROReasonCodeDetailsCompletedEventHandler GetVeROReasonCodeDetailsCompleted;
        
        public event GetVeROReportStatusCompletedEventHandler GetVeROReportStatusCompleted;
        
        public event GetWantItNowPostCompletedEventHandler GetWantItNowPostCompleted;
        
        public event GetWantItNowSearchResultsCompletedEventHandler GetWantItNowSearchResultsCompleted;
        
        /// <summary>
        /// The declarations follow ordinal order of the operation names. That is why
        /// GeteBayDetailsCompleted and GeteBayOfficialTimeCompleted come after
        /// GetWantItNowSearchResultsCompleted: the lowercase e (0x65) sorts above the uppercase W
        /// (0x57).
        /// </summary>
        public event GeteBayDetailsCompletedEventHandler GeteBayDetailsCompleted;
        
        /// <summary>
        /// This is the completion event for the operation the enclosing namespace is named after.
        /// Its handler type, GeteBayOfficialTimeCompletedEventHandler, is distinct from every other
        /// event's handler type, so a handler written for another operation cannot be attached
        /// here.
        /// </summary>
        public event GeteBayOfficialTimeCompletedEventHandler GeteBayOfficialTimeCompleted;
        
        public event IssueRefundCompletedEventHandler IssueRefundCompleted;
        
        public event LeaveFeedbackCompletedEventHandler LeaveFeedbackCompleted;
        
        /// <summary>
        /// Like every event in this class, PlaceOfferCompleted is a public instance event. Each
        /// eBayAPIInterfaceService object therefore keeps its own subscriber list, and handlers
        /// attached to one client object are not notified for calls made through another.
        /// </summary>
        public event PlaceOfferCompletedEventHandler PlaceOfferCompleted;
    }
}
