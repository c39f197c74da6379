namespace GeteBayOfficialTime.com.ebay.developer {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    public partial class eBayAPIInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Queues GetHighBidders and returns at once. The response arrives only through
        /// GetHighBiddersCompleted.
        /// </summary>
        public void GetHighBiddersAsync(GetHighBiddersRequestType GetHighBiddersRequest, object userState) {
            // The first async GetHighBidders call builds the callback, and later calls reuse it.
            if ((this.GetHighBiddersOperationCompleted == null)) {
                this.GetHighBiddersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetHighBiddersOperationCompleted);
            }
            // The operation name must match the synchronous method of the same name, because
            // InvokeAsync resolves the SOAP metadata by that name.
            this.InvokeAsync("GetHighBidders", new object[] {
                        GetHighBiddersRequest}, this.GetHighBiddersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the context captured at the InvokeAsync call, so when a UI context was present,
        /// handlers may touch its objects directly.
        /// </summary>
        private void OnGetHighBiddersOperationCompleted(object arg) {
            if ((this.GetHighBiddersCompleted != null)) {
                // InvokeAsync always passes this type, so the cast cannot fail. On failure Error
                // is set and Results may not hold a response.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetHighBiddersCompleted(this, new GetHighBiddersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply body must be a GetItemResponse element in the eBL namespace. Changing the name
        /// or namespace stops the response from deserializing.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetItemResponseType GetItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetItemRequestType GetItemRequest) {
            // Invoke returns the return value first, followed by any out parameters. There are
            // none here, so the array has one element.
            object[] results = this.Invoke("GetItem", new object[] {
                        GetItemRequest});
            return ((GetItemResponseType)(results[0]));
        }
        
        /// <summary>
        /// Overload with no user state. The completion args then carry a null UserState, so
        /// handlers cannot tell overlapping GetItem calls apart.
        /// </summary>
        public void GetItemAsync(GetItemRequestType GetItemRequest) {
            this.GetItemAsync(GetItemRequest, null);
        }
        
        public void GetItemAsync(GetItemRequestType GetItemRequest, object userState) {
            // The GetItem callback is created once and shared by every later async GetItem call.
            if ((this.GetItemOperationCompleted == null)) {
                this.GetItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemOperationCompleted);
            }
            // The name string must equal the GetItem method name for InvokeAsync to find the
            // operation.
            this.InvokeAsync("GetItem", new object[] {
                        GetItemRequest}, this.GetItemOperationCompleted, userState);
        }
        
        private void OnGetItemOperationCompleted(object arg) {
            // Without a GetItemCompleted subscriber, the response and any error are dropped.
            if ((this.GetItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemCompleted(this, new GetItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetItemRecommendationsResponse in the eBL namespace, and the
        /// credentials header is exchanged in both directions.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetItemRecommendationsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetItemRecommendationsResponseType GetItemRecommendations([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetItemRecommendationsRequestType GetItemRecommendationsRequest) {
            object[] results = this.Invoke("GetItemRecommendations", new object[] {
                        GetItemRecommendationsRequest});
            return ((GetItemRecommendationsResponseType)(results[0]));
        }
        
        /// <summary>
        /// Passes null user state, so completions from concurrent calls are indistinguishable.
        /// </summary>
        public void GetItemRecommendationsAsync(GetItemRecommendationsRequestType GetItemRecommendationsRequest) {
            this.GetItemRecommendationsAsync(GetItemRecommendationsRequest, null);
        }
        
        public void GetItemRecommendationsAsync(GetItemRecommendationsRequestType GetItemRecommendationsRequest, object userState) {
            if ((this.GetItemRecommendationsOperationCompleted == null)) {
                this.GetItemRecommendationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemRecommendationsOperationCompleted);
            }
            // The string must match the GetItemRecommendations method name, or InvokeAsync cannot
            // resolve the operation.
            this.InvokeAsync("GetItemRecommendations", new object[] {
                        GetItemRecommendationsRequest}, this.GetItemRecommendationsOperationCompleted, userState);
        }
        
        private void OnGetItemRecommendationsOperationCompleted(object arg) {
            // If nothing is subscribed, GetItemRecommendations completions are silently discarded.
            if ((this.GetItemRecommendationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemRecommendationsCompleted(this, new GetItemRecommendationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Bare literal binding: the GetItemShippingRequest element is the SOAP body, and the
        /// GetItemShippingResponse element is expected back.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetItemShippingResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetItemShippingResponseType GetItemShipping([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetItemShippingRequestType GetItemShippingRequest) {
            object[] results = this.Invoke("GetItemShipping", new object[] {
                        GetItemShippingRequest});
            // Index 0 is the single return value, cast to the declared response type.
            return ((GetItemShippingResponseType)(results[0]));
        }
        
        public void GetItemShippingAsync(GetItemShippingRequestType GetItemShippingRequest) {
            this.GetItemShippingAsync(GetItemShippingRequest, null);
        }
        
        public void GetItemShippingAsync(GetItemShippingRequestType GetItemShippingRequest, object userState) {
            // One GetItemShipping callback is built on the first async call and then reused.
            if ((this.GetItemShippingOperationCompleted == null)) {
                this.GetItemShippingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemShippingOperationCompleted);
            }
            this.InvokeAsync("GetItemShipping", new object[] {
                        GetItemShippingRequest}, this.GetItemShippingOperationCompleted, userState);
        }
        
        private void OnGetItemShippingOperationCompleted(object arg) {
            // Handlers run on the caller's captured context, and only when at least one is
            // attached.
            if ((this.GetItemShippingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemShippingCompleted(this, new GetItemShippingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The response element name and namespace must match the server reply for
        /// GetItemTransactions to deserialize.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetItemTransactionsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetItemTransactionsResponseType GetItemTransactions([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetItemTransactionsRequestType GetItemTransactionsRequest) {
            object[] results = this.Invoke("GetItemTransactions", new object[] {
                        GetItemTransactionsRequest});
            return ((GetItemTransactionsResponseType)(results[0]));
        }
        
        public void GetItemTransactionsAsync(GetItemTransactionsRequestType GetItemTransactionsRequest) {
            this.GetItemTransactionsAsync(GetItemTransactionsRequest, null);
        }
        
        public void GetItemTransactionsAsync(GetItemTransactionsRequestType GetItemTransactionsRequest, object userState) {
            if ((this.GetItemTransactionsOperationCompleted == null)) {
                this.GetItemTransactionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemTransactionsOperationCompleted);
            }
            // The operation name is looked up at run time, so renaming the sync method without
            // this string breaks the async path.
            this.InvokeAsync("GetItemTransactions", new object[] {
                        GetItemTransactionsRequest}, this.GetItemTransactionsOperationCompleted, userState);
        }
        
        private void OnGetItemTransactionsOperationCompleted(object arg) {
            if ((this.GetItemTransactionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemTransactionsCompleted(this, new GetItemTransactionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetItemsAwaitingFeedback uses the same bare literal binding and in-out credentials
        /// header as the other calls.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetItemsAwaitingFeedbackResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetItemsAwaitingFeedbackResponseType GetItemsAwaitingFeedback([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetItemsAwaitingFeedbackRequestType GetItemsAwaitingFeedbackRequest) {
            object[] results = this.Invoke("GetItemsAwaitingFeedback", new object[] {
                        GetItemsAwaitingFeedbackRequest});
            return ((GetItemsAwaitingFeedbackResponseType)(results[0]));
        }
        
        public void GetItemsAwaitingFeedbackAsync(GetItemsAwaitingFeedbackRequestType GetItemsAwaitingFeedbackRequest) {
            this.GetItemsAwaitingFeedbackAsync(GetItemsAwaitingFeedbackRequest, null);
        }
        
        /// <summary>
        /// The user state comes back untouched in the completed args, which lets callers match
        /// replies to requests.
        /// </summary>
        public void GetItemsAwaitingFeedbackAsync(GetItemsAwaitingFeedbackRequestType GetItemsAwaitingFeedbackRequest, object userState) {
            if ((this.GetItemsAwaitingFeedbackOperationCompleted == null)) {
                this.GetItemsAwaitingFeedbackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemsAwaitingFeedbackOperationCompleted);
            }
            this.InvokeAsync("GetItemsAwaitingFeedback", new object[] {
                        GetItemsAwaitingFeedbackRequest}, this.GetItemsAwaitingFeedbackOperationCompleted, userState);
        }
        
        private void OnGetItemsAwaitingFeedbackOperationCompleted(object arg) {
            // No subscriber means no notification, including for errors.
            if ((this.GetItemsAwaitingFeedbackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetItemsAwaitingFeedbackCompleted(this, new GetItemsAwaitingFeedbackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply is expected as GetLiveAuctionBiddersResponse in the eBL namespace.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetLiveAuctionBiddersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetLiveAuctionBiddersResponseType GetLiveAuctionBidders([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetLiveAuctionBiddersRequestType GetLiveAuctionBiddersRequest) {
            object[] results = this.Invoke("GetLiveAuctionBidders", new object[] {
                        GetLiveAuctionBiddersRequest});
            // The cast assumes the single returned object is the declared response type.
            return ((GetLiveAuctionBiddersResponseType)(results[0]));
        }
        
        public void GetLiveAuctionBiddersAsync(GetLiveAuctionBiddersRequestType GetLiveAuctionBiddersRequest) {
            this.GetLiveAuctionBiddersAsync(GetLiveAuctionBiddersRequest, null);
        }
        
        public void GetLiveAuctionBiddersAsync(GetLiveAuctionBiddersRequestType GetLiveAuctionBiddersRequest, object userState) {
            // The callback is cached after the first GetLiveAuctionBidders async call.
            if ((this.GetLiveAuctionBiddersOperationCompleted == null)) {
                this.GetLiveAuctionBiddersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLiveAuctionBiddersOperationCompleted);
            }
            this.InvokeAsync("GetLiveAuctionBidders", new object[] {
                        GetLiveAuctionBiddersRequest}, this.GetLiveAuctionBiddersOperationCompleted, userState);
        }
        
        private void OnGetLiveAuctionBiddersOperationCompleted(object arg) {
            if ((this.GetLiveAuctionBiddersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLiveAuctionBiddersCompleted(this, new GetLiveAuctionBiddersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetLiveAuctionCatalogDetails sends its request object directly as the SOAP body element.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetLiveAuctionCatalogDetailsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetLiveAuctionCatalogDetailsResponseType GetLiveAuctionCatalogDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetLiveAuctionCatalogDetailsRequestType GetLiveAuctionCatalogDetailsRequest) {
            object[] results = this.Invoke("GetLiveAuctionCatalogDetails", new object[] {
                        GetLiveAuctionCatalogDetailsRequest});
            return ((GetLiveAuctionCatalogDetailsResponseType)(results[0]));
        }
        
        public void GetLiveAuctionCatalogDetailsAsync(GetLiveAuctionCatalogDetailsRequestType GetLiveAuctionCatalogDetailsRequest) {
            this.GetLiveAuctionCatalogDetailsAsync(GetLiveAuctionCatalogDetailsRequest, null);
        }
        
        /// <summary>
        /// Returns immediately, and completion is reported through
        /// GetLiveAuctionCatalogDetailsCompleted.
        /// </summary>
        public void GetLiveAuctionCatalogDetailsAsync(GetLiveAuctionCatalogDetailsRequestType GetLiveAuctionCatalogDetailsRequest, object userState) {
            if ((this.GetLiveAuctionCatalogDetailsOperationCompleted == null)) {
                this.GetLiveAuctionCatalogDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLiveAuctionCatalogDetailsOperationCompleted);
            }
            this.InvokeAsync("GetLiveAuctionCatalogDetails", new object[] {
                        GetLiveAuctionCatalogDetailsRequest}, this.GetLiveAuctionCatalogDetailsOperationCompleted, userState);
        }
        
        private void OnGetLiveAuctionCatalogDetailsOperationCompleted(object arg) {
            if ((this.GetLiveAuctionCatalogDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLiveAuctionCatalogDetailsCompleted(this, new GetLiveAuctionCatalogDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The credentials header is written into the request and refreshed from the
        /// GetMemberMessages response.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMemberMessagesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMemberMessagesResponseType GetMemberMessages([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMemberMessagesRequestType GetMemberMessagesRequest) {
            object[] results = this.Invoke("GetMemberMessages", new object[] {
                        GetMemberMessagesRequest});
            return ((GetMemberMessagesResponseType)(results[0]));
        }
        
        public void GetMemberMessagesAsync(GetMemberMessagesRequestType GetMemberMessagesRequest) {
            this.GetMemberMessagesAsync(GetMemberMessagesRequest, null);
        }
        
        public void GetMemberMessagesAsync(GetMemberMessagesRequestType GetMemberMessagesRequest, object userState) {
            if ((this.GetMemberMessagesOperationCompleted == null)) {
                this.GetMemberMessagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMemberMessagesOperationCompleted);
            }
            // Must match the GetMemberMessages method name for operation lookup.
            this.InvokeAsync("GetMemberMessages", new object[] {
                        GetMemberMessagesRequest}, this.GetMemberMessagesOperationCompleted, userState);
        }
        
        private void OnGetMemberMessagesOperationCompleted(object arg) {
            if ((this.GetMemberMessagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMemberMessagesCompleted(this, new GetMemberMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetMessagePreferencesResponse, under the same eBL namespace as the
        /// request element.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMessagePreferencesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMessagePreferencesResponseType GetMessagePreferences([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMessagePreferencesRequestType GetMessagePreferencesRequest) {
            object[] results = this.Invoke("GetMessagePreferences", new object[] {
                        GetMessagePreferencesRequest});
            return ((GetMessagePreferencesResponseType)(results[0]));
        }
        
        /// <summary>
        /// With null user state, handlers cannot correlate overlapping GetMessagePreferences calls.
        /// </summary>
        public void GetMessagePreferencesAsync(GetMessagePreferencesRequestType GetMessagePreferencesRequest) {
            this.GetMessagePreferencesAsync(GetMessagePreferencesRequest, null);
        }
        
        public void GetMessagePreferencesAsync(GetMessagePreferencesRequestType GetMessagePreferencesRequest, object userState) {
            if ((this.GetMessagePreferencesOperationCompleted == null)) {
                this.GetMessagePreferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMessagePreferencesOperationCompleted);
            }
            this.InvokeAsync("GetMessagePreferences", new object[] {
                        GetMessagePreferencesRequest}, this.GetMessagePreferencesOperationCompleted, userState);
        }
        
        private void OnGetMessagePreferencesOperationCompleted(object arg) {
            // The event fires only when handlers are attached, and on the captured context.
            if ((this.GetMessagePreferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMessagePreferencesCompleted(this, new GetMessagePreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetMyMessages uses a bare literal body and an empty SOAPAction header.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMyMessagesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMyMessagesResponseType GetMyMessages([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMyMessagesRequestType GetMyMessagesRequest) {
            object[] results = this.Invoke("GetMyMessages", new object[] {
                        GetMyMessagesRequest});
            return ((GetMyMessagesResponseType)(results[0]));
        }
        
        public void GetMyMessagesAsync(GetMyMessagesRequestType GetMyMessagesRequest) {
            this.GetMyMessagesAsync(GetMyMessagesRequest, null);
        }
        
        public void GetMyMessagesAsync(GetMyMessagesRequestType GetMyMessagesRequest, object userState) {
            if ((this.GetMyMessagesOperationCompleted == null)) {
                this.GetMyMessagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMyMessagesOperationCompleted);
            }
            // The name string ties this async call to the GetMyMessages operation metadata.
            this.InvokeAsync("GetMyMessages", new object[] {
                        GetMyMessagesRequest}, this.GetMyMessagesOperationCompleted, userState);
        }
        
        private void OnGetMyMessagesOperationCompleted(object arg) {
            if ((this.GetMyMessagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMyMessagesCompleted(this, new GetMyMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply must be a GetMyeBayBuyingResponse element, or deserialization fails.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMyeBayBuyingResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMyeBayBuyingResponseType GetMyeBayBuying([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMyeBayBuyingRequestType GetMyeBayBuyingRequest) {
            object[] results = this.Invoke("GetMyeBayBuying", new object[] {
                        GetMyeBayBuyingRequest});
            return ((GetMyeBayBuyingResponseType)(results[0]));
        }
        
        public void GetMyeBayBuyingAsync(GetMyeBayBuyingRequestType GetMyeBayBuyingRequest) {
            this.GetMyeBayBuyingAsync(GetMyeBayBuyingRequest, null);
        }
        
        public void GetMyeBayBuyingAsync(GetMyeBayBuyingRequestType GetMyeBayBuyingRequest, object userState) {
            // The GetMyeBayBuying callback is allocated once per proxy instance.
            if ((this.GetMyeBayBuyingOperationCompleted == null)) {
                this.GetMyeBayBuyingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMyeBayBuyingOperationCompleted);
            }
            this.InvokeAsync("GetMyeBayBuying", new object[] {
                        GetMyeBayBuyingRequest}, this.GetMyeBayBuyingOperationCompleted, userState);
        }
        
        private void OnGetMyeBayBuyingOperationCompleted(object arg) {
            if ((this.GetMyeBayBuyingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMyeBayBuyingCompleted(this, new GetMyeBayBuyingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetMyeBayReminders exchanges the RequesterCredentials header in both directions.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMyeBayRemindersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMyeBayRemindersResponseType GetMyeBayReminders([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMyeBayRemindersRequestType GetMyeBayRemindersRequest) {
            object[] results = this.Invoke("GetMyeBayReminders", new object[] {
                        GetMyeBayRemindersRequest});
            return ((GetMyeBayRemindersResponseType)(results[0]));
        }
        
        public void GetMyeBayRemindersAsync(GetMyeBayRemindersRequestType GetMyeBayRemindersRequest) {
            this.GetMyeBayRemindersAsync(GetMyeBayRemindersRequest, null);
        }
        
        public void GetMyeBayRemindersAsync(GetMyeBayRemindersRequestType GetMyeBayRemindersRequest, object userState) {
            if ((this.GetMyeBayRemindersOperationCompleted == null)) {
                this.GetMyeBayRemindersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMyeBayRemindersOperationCompleted);
            }
            // The operation is resolved by name, so the string must stay in step with the method.
            this.InvokeAsync("GetMyeBayReminders", new object[] {
                        GetMyeBayRemindersRequest}, this.GetMyeBayRemindersOperationCompleted, userState);
        }
        
        private void OnGetMyeBayRemindersOperationCompleted(object arg) {
            if ((this.GetMyeBayRemindersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMyeBayRemindersCompleted(this, new GetMyeBayRemindersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply is expected as GetMyeBaySellingResponse in the eBL namespace.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetMyeBaySellingResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetMyeBaySellingResponseType GetMyeBaySelling([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetMyeBaySellingRequestType GetMyeBaySellingRequest) {
            object[] results = this.Invoke("GetMyeBaySelling", new object[] {
                        GetMyeBaySellingRequest});
            return ((GetMyeBaySellingResponseType)(results[0]));
        }
        
        public void GetMyeBaySellingAsync(GetMyeBaySellingRequestType GetMyeBaySellingRequest) {
            this.GetMyeBaySellingAsync(GetMyeBaySellingRequest, null);
        }
        
        public void GetMyeBaySellingAsync(GetMyeBaySellingRequestType GetMyeBaySellingRequest, object userState) {
            if ((this.GetMyeBaySellingOperationCompleted == null)) {
                this.GetMyeBaySellingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMyeBaySellingOperationCompleted);
            }
            this.InvokeAsync("GetMyeBaySelling", new object[] {
                        GetMyeBaySellingRequest}, this.GetMyeBaySellingOperationCompleted, userState);
        }
        
        private void OnGetMyeBaySellingOperationCompleted(object arg) {
            // Completions without subscribers, errors included, are dropped.
            if ((this.GetMyeBaySellingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMyeBaySellingCompleted(this, new GetMyeBaySellingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetNotificationPreferences uses the same bare literal binding as the other calls.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetNotificationPreferencesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetNotificationPreferencesResponseType GetNotificationPreferences([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetNotificationPreferencesRequestType GetNotificationPreferencesRequest) {
            object[] results = this.Invoke("GetNotificationPreferences", new object[] {
                        GetNotificationPreferencesRequest});
            return ((GetNotificationPreferencesResponseType)(results[0]));
        }
        
        public void GetNotificationPreferencesAsync(GetNotificationPreferencesRequestType GetNotificationPreferencesRequest) {
            this.GetNotificationPreferencesAsync(GetNotificationPreferencesRequest, null);
        }
        
        /// <summary>
        /// The caller's user state is returned unchanged with the completion.
        /// </summary>
        public void GetNotificationPreferencesAsync(GetNotificationPreferencesRequestType GetNotificationPreferencesRequest, object userState) {
            if ((this.GetNotificationPreferencesOperationCompleted == null)) {
                this.GetNotificationPreferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNotificationPreferencesOperationCompleted);
            }
            this.InvokeAsync("GetNotificationPreferences", new object[] {
                        GetNotificationPreferencesRequest}, this.GetNotificationPreferencesOperationCompleted, userState);
        }
        
        private void OnGetNotificationPreferencesOperationCompleted(object arg) {
            if ((this.GetNotificationPreferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNotificationPreferencesCompleted(this, new GetNotificationPreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetNotificationsUsageResponse, and the credentials header goes both
        /// ways.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetNotificationsUsageResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetNotificationsUsageResponseType GetNotificationsUsage([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetNotificationsUsageRequestType GetNotificationsUsageRequest) {
            // Invoke yields a one-element array whose first entry is the response.
            object[] results = this.Invoke("GetNotificationsUsage", new object[] {
                        GetNotificationsUsageRequest});
            return ((GetNotificationsUsageResponseType)(results[0]));
        }
        
        public void GetNotificationsUsageAsync(GetNotificationsUsageRequestType GetNotificationsUsageRequest) {
            this.GetNotificationsUsageAsync(GetNotificationsUsageRequest, null);
        }
        
        /// <summary>
        /// Completion is routed to OnGetNotificationsUsageOperationCompleted, which relays it to
        /// GetNotificationsUsageCompleted.
        /// </summary>
        public void GetNotificationsUsageAsync(GetNotificationsUsageRequestType GetNotificationsUsageRequest, object userState) {
            if ((this.GetNotificationsUsageOperationCompleted == null)) {
                this.GetNotificationsUsageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNotificationsUsageOperationCompleted);
            }
            // Must match the GetNotificationsUsage method name for InvokeAsync to locate the
            // operation.
            this.InvokeAsync("GetNotificationsUsage", new object[] {
                        GetNotificationsUsageRequest}, this.GetNotificationsUsageOperationCompleted, userState);
        }
    }
}
