/*
 * Client-side SOAP proxy calls for a set of remote operations, each offered as a blocking method
 * plus an event-based asynchronous pair. The blocking method sends its single request object as
 * the bare SOAP body through the inherited Invoke and casts the first deserialized result to the
 * typed response. Each asynchronous overload creates its operation's SendOrPostCallback on first
 * use, starts the call through InvokeAsync, and a private handler turns the library's
 * InvokeCompletedEventArgs into the operation's own completed-event arguments. Every operation
 * sends the RequesterCredentials SOAP header and accepts it back, and Invoke and InvokeAsync find
 * each operation's SOAP metadata by the string name they are given.
 */
namespace GeteBayOfficialTime.com.ebay.developer {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class eBayAPIInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Convenience overload that forwards with a null user state, so the completion event
        /// reports UserState as null and cannot tell concurrent AddSecondChanceItem calls apart by
        /// their state.
        /// </summary>
        public void AddSecondChanceItemAsync(AddSecondChanceItemRequestType AddSecondChanceItemRequest) {
            this.AddSecondChanceItemAsync(AddSecondChanceItemRequest, null);
        }
        
        /// <summary>
        /// Starts the call without blocking. The outcome arrives later through the
        /// AddSecondChanceItemCompleted event, which carries back the userState given here so the
        /// caller can match it to this request.
        /// </summary>
        public void AddSecondChanceItemAsync(AddSecondChanceItemRequestType AddSecondChanceItemRequest, object userState) {
            // The callback delegate is built on the first call and kept in the field, so later
            // calls reuse that one delegate rather than allocating a new one for each request.
            if ((this.AddSecondChanceItemOperationCompleted == null)) {
                this.AddSecondChanceItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddSecondChanceItemOperationCompleted);
            }
            // The name string must match the proxy method that carries this operation's SOAP
            // attributes, because the library looks up the serialization metadata by that name.
            // The request is the only element of the parameter array.
            this.InvokeAsync("AddSecondChanceItem", new object[] {
                        AddSecondChanceItemRequest}, this.AddSecondChanceItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the asynchronous call ends, whether it succeeded, faulted or was cancelled.
        /// Its argument is whatever InvokeAsync passed to the callback.
        /// </summary>
        private void OnAddSecondChanceItemOperationCompleted(object arg) {
            // If no handler is subscribed, the result is dropped and no event is raised.
            if ((this.AddSecondChanceItemCompleted != null)) {
                // This cast relies on InvokeAsync giving this callback its
                // InvokeCompletedEventArgs. Any other argument type would throw here.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied unchanged into the typed
                // arguments. On this path a SOAP fault or transport error reaches subscribers
                // through Error rather than as a thrown exception.
                this.AddSecondChanceItemCompleted(this, new AddSecondChanceItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The response is read from the AddToItemDescriptionResponse element in the
        /// base-components namespace. The header attribute sends the RequesterCredentials member in
        /// the request and accepts a header of that name in the reply. Bare style puts the request
        /// object directly in the SOAP body, and the SOAPAction is empty.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("AddToItemDescriptionResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public AddToItemDescriptionResponseType AddToItemDescription([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddToItemDescriptionRequestType AddToItemDescriptionRequest) {
            // Blocks the calling thread until the reply arrives. A SOAP fault is thrown by Invoke
            // as an exception, so the cast below never runs in that case.
            object[] results = this.Invoke("AddToItemDescription", new object[] {
                        AddToItemDescriptionRequest});
            // In bare style the single response element is the only result, so index 0 holds it.
            // The cast throws if the deserialized object is of another type.
            return ((AddToItemDescriptionResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state, like the other single-argument asynchronous overloads.
        /// </summary>
        public void AddToItemDescriptionAsync(AddToItemDescriptionRequestType AddToItemDescriptionRequest) {
            this.AddToItemDescriptionAsync(AddToItemDescriptionRequest, null);
        }
        
        /// <summary>
        /// Non-blocking form of AddToItemDescription. The result is raised through
        /// AddToItemDescriptionCompleted together with the userState passed here.
        /// </summary>
        public void AddToItemDescriptionAsync(AddToItemDescriptionRequestType AddToItemDescriptionRequest, object userState) {
            // Creates the completion delegate once and caches it, so every later
            // AddToItemDescription call shares it.
            if ((this.AddToItemDescriptionOperationCompleted == null)) {
                this.AddToItemDescriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToItemDescriptionOperationCompleted);
            }
            // The string "AddToItemDescription" ties this call to the attributed blocking method
            // above. Renaming that method without changing this string would break the lookup.
            this.InvokeAsync("AddToItemDescription", new object[] {
                        AddToItemDescriptionRequest}, this.AddToItemDescriptionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for AddToItemDescription. It raises the typed event only when a
        /// subscriber exists.
        /// </summary>
        private void OnAddToItemDescriptionOperationCompleted(object arg) {
            if ((this.AddToItemDescriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion data in AddToItemDescriptionCompletedEventArgs, passing
                // any error or cancellation on to the subscriber unchanged.
                this.AddToItemDescriptionCompleted(this, new AddToItemDescriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same SOAP shape as the other operations, but the return value is bound to the
        /// AddToWatchListResponse element, and the RequesterCredentials header travels in both
        /// directions.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("AddToWatchListResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public AddToWatchListResponseType AddToWatchList([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddToWatchListRequestType AddToWatchListRequest) {
            // Synchronous round trip for AddToWatchList. The request becomes the SOAP body as it
            // is, with no wrapper element.
            object[] results = this.Invoke("AddToWatchList", new object[] {
                        AddToWatchListRequest});
            // Takes the single deserialized response element and casts it to
            // AddToWatchListResponseType.
            return ((AddToWatchListResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null user state: the completed event will not identify which of several pending
        /// AddToWatchList calls finished.
        /// </summary>
        public void AddToWatchListAsync(AddToWatchListRequestType AddToWatchListRequest) {
            this.AddToWatchListAsync(AddToWatchListRequest, null);
        }
        
        /// <summary>
        /// Begins AddToWatchList in the background. AddToWatchListCompleted reports the outcome
        /// with this userState.
        /// </summary>
        public void AddToWatchListAsync(AddToWatchListRequestType AddToWatchListRequest, object userState) {
            // The cached delegate is created only when the field is still null, which happens on
            // the first asynchronous call.
            if ((this.AddToWatchListOperationCompleted == null)) {
                this.AddToWatchListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddToWatchListOperationCompleted);
            }
            // The operation name and the single request element are handed to InvokeAsync together
            // with the cached callback.
            this.InvokeAsync("AddToWatchList", new object[] {
                        AddToWatchListRequest}, this.AddToWatchListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the library's completion data into the AddToWatchList event, and skips raising
        /// the event when nobody listens.
        /// </summary>
        private void OnAddToWatchListOperationCompleted(object arg) {
            if ((this.AddToWatchListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A failed or cancelled call still raises the event, with Error or Cancelled set
                // in the arguments.
                this.AddToWatchListCompleted(this, new AddToWatchListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binds the reply to AddTransactionConfirmationItemResponse and carries
        /// RequesterCredentials as a header both ways, in the same bare literal style as the other
        /// operations.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("AddTransactionConfirmationItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public AddTransactionConfirmationItemResponseType AddTransactionConfirmationItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddTransactionConfirmationItemRequestType AddTransactionConfirmationItemRequest) {
            // Blocking call. Faults and transport failures come back from Invoke as exceptions
            // instead of as a response object.
            object[] results = this.Invoke("AddTransactionConfirmationItem", new object[] {
                        AddTransactionConfirmationItemRequest});
            // The first and only result is the response element, cast to its typed class.
            return ((AddTransactionConfirmationItemResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the state-taking overload with null.
        /// </summary>
        public void AddTransactionConfirmationItemAsync(AddTransactionConfirmationItemRequestType AddTransactionConfirmationItemRequest) {
            this.AddTransactionConfirmationItemAsync(AddTransactionConfirmationItemRequest, null);
        }
        
        /// <summary>
        /// Asynchronous AddTransactionConfirmationItem. The completion is delivered through the
        /// callback to the AddTransactionConfirmationItemCompleted event.
        /// </summary>
        public void AddTransactionConfirmationItemAsync(AddTransactionConfirmationItemRequestType AddTransactionConfirmationItemRequest, object userState) {
            // Lazily builds the shared callback for this operation.
            if ((this.AddTransactionConfirmationItemOperationCompleted == null)) {
                this.AddTransactionConfirmationItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTransactionConfirmationItemOperationCompleted);
            }
            // The name passed here must stay equal to the blocking method's name, because that is
            // how the operation's SOAP metadata is found.
            this.InvokeAsync("AddTransactionConfirmationItem", new object[] {
                        AddTransactionConfirmationItemRequest}, this.AddTransactionConfirmationItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback target for AddTransactionConfirmationItem completions.
        /// </summary>
        private void OnAddTransactionConfirmationItemOperationCompleted(object arg) {
            if ((this.AddTransactionConfirmationItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds the typed event arguments from the raw Results array, the error, the
                // cancellation flag and the caller's state.
                this.AddTransactionConfirmationItemCompleted(this, new AddTransactionConfirmationItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is ApproveLiveAuctionBiddersResponse. The header and body rules match
        /// the other operations in this class.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("ApproveLiveAuctionBiddersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public ApproveLiveAuctionBiddersResponseType ApproveLiveAuctionBidders([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ApproveLiveAuctionBiddersRequestType ApproveLiveAuctionBiddersRequest) {
            // Sends ApproveLiveAuctionBidders and waits for the deserialized reply.
            object[] results = this.Invoke("ApproveLiveAuctionBidders", new object[] {
                        ApproveLiveAuctionBiddersRequest});
            // Index 0 is the only result in bare style, and it is cast to the typed response.
            return ((ApproveLiveAuctionBiddersResponseType)(results[0]));
        }
        
        /// <summary>
        /// Overload without user state, which passes null.
        /// </summary>
        public void ApproveLiveAuctionBiddersAsync(ApproveLiveAuctionBiddersRequestType ApproveLiveAuctionBiddersRequest) {
            this.ApproveLiveAuctionBiddersAsync(ApproveLiveAuctionBiddersRequest, null);
        }
        
        /// <summary>
        /// Starts ApproveLiveAuctionBidders asynchronously. The userState comes back in
        /// ApproveLiveAuctionBiddersCompleted.
        /// </summary>
        public void ApproveLiveAuctionBiddersAsync(ApproveLiveAuctionBiddersRequestType ApproveLiveAuctionBiddersRequest, object userState) {
            // Creates the completion delegate only once per proxy instance.
            if ((this.ApproveLiveAuctionBiddersOperationCompleted == null)) {
                this.ApproveLiveAuctionBiddersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnApproveLiveAuctionBiddersOperationCompleted);
            }
            // The request array holds the single request object, matching the one parameter of the
            // blocking method.
            this.InvokeAsync("ApproveLiveAuctionBidders", new object[] {
                        ApproveLiveAuctionBiddersRequest}, this.ApproveLiveAuctionBiddersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises ApproveLiveAuctionBiddersCompleted when the call ends, but only if a handler is
        /// attached.
        /// </summary>
        private void OnApproveLiveAuctionBiddersOperationCompleted(object arg) {
            if ((this.ApproveLiveAuctionBiddersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results on unchanged, so the typed arguments can expose the response read
                // from it.
                this.ApproveLiveAuctionBiddersCompleted(this, new ApproveLiveAuctionBiddersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// CompleteSale follows the same pattern: the reply element is CompleteSaleResponse, the
        /// RequesterCredentials header goes both ways, and the body is bare literal.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("CompleteSaleResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public CompleteSaleResponseType CompleteSale([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] CompleteSaleRequestType CompleteSaleRequest) {
            // Synchronous CompleteSale round trip. A fault is thrown rather than returned.
            object[] results = this.Invoke("CompleteSale", new object[] {
                        CompleteSaleRequest});
            // Casts the lone deserialized element to CompleteSaleResponseType.
            return ((CompleteSaleResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state shortcut for CompleteSaleAsync.
        /// </summary>
        public void CompleteSaleAsync(CompleteSaleRequestType CompleteSaleRequest) {
            this.CompleteSaleAsync(CompleteSaleRequest, null);
        }
        
        /// <summary>
        /// Non-blocking CompleteSale. The outcome and the given userState arrive through
        /// CompleteSaleCompleted.
        /// </summary>
        public void CompleteSaleAsync(CompleteSaleRequestType CompleteSaleRequest, object userState) {
            // The delegate is cached after its first creation.
            if ((this.CompleteSaleOperationCompleted == null)) {
                this.CompleteSaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompleteSaleOperationCompleted);
            }
            // Hands the operation name, the request and the cached callback to InvokeAsync.
            this.InvokeAsync("CompleteSale", new object[] {
                        CompleteSaleRequest}, this.CompleteSaleOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for CompleteSale.
        /// </summary>
        private void OnCompleteSaleOperationCompleted(object arg) {
            if ((this.CompleteSaleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Errors and cancellation pass straight through to the subscriber inside
                // CompleteSaleCompletedEventArgs.
                this.CompleteSaleCompleted(this, new CompleteSaleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply is bound to DeleteMyMessagesResponse, and the request is sent bare with the
        /// credentials header in both directions.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("DeleteMyMessagesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public DeleteMyMessagesResponseType DeleteMyMessages([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] DeleteMyMessagesRequestType DeleteMyMessagesRequest) {
            // Blocks until DeleteMyMessages returns, or throws if the service faults.
            object[] results = this.Invoke("DeleteMyMessages", new object[] {
                        DeleteMyMessagesRequest});
            // The single response element is cast to its typed class.
            return ((DeleteMyMessagesResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null state.
        /// </summary>
        public void DeleteMyMessagesAsync(DeleteMyMessagesRequestType DeleteMyMessagesRequest) {
            this.DeleteMyMessagesAsync(DeleteMyMessagesRequest, null);
        }
        
        /// <summary>
        /// Asynchronous DeleteMyMessages. Completion is raised through DeleteMyMessagesCompleted
        /// with this userState.
        /// </summary>
        public void DeleteMyMessagesAsync(DeleteMyMessagesRequestType DeleteMyMessagesRequest, object userState) {
            // Creates the shared callback on first use.
            if ((this.DeleteMyMessagesOperationCompleted == null)) {
                this.DeleteMyMessagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteMyMessagesOperationCompleted);
            }
            // The name must match the blocking DeleteMyMessages method for the metadata lookup to
            // succeed.
            this.InvokeAsync("DeleteMyMessages", new object[] {
                        DeleteMyMessagesRequest}, this.DeleteMyMessagesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Turns the raw completion into the DeleteMyMessages event, and does nothing when there
        /// are no subscribers.
        /// </summary>
        private void OnDeleteMyMessagesOperationCompleted(object arg) {
            if ((this.DeleteMyMessagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies all four completion values unchanged into the typed arguments.
                this.DeleteMyMessagesCompleted(this, new DeleteMyMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// EndItem's reply element is EndItemResponse. The header and parameter style are the same
        /// as for the other operations.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("EndItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public EndItemResponseType EndItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] EndItemRequestType EndItemRequest) {
            // Synchronous EndItem request carrying the credentials header.
            object[] results = this.Invoke("EndItem", new object[] {
                        EndItemRequest});
            // Casts the first result to EndItemResponseType.
            return ((EndItemResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void EndItemAsync(EndItemRequestType EndItemRequest) {
            this.EndItemAsync(EndItemRequest, null);
        }
        
        /// <summary>
        /// Starts EndItem without blocking. EndItemCompleted reports the result with this
        /// userState.
        /// </summary>
        public void EndItemAsync(EndItemRequestType EndItemRequest, object userState) {
            // The delegate is built once and reused.
            if ((this.EndItemOperationCompleted == null)) {
                this.EndItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEndItemOperationCompleted);
            }
            // Starts the call with the cached callback, so completion runs
            // OnEndItemOperationCompleted.
            this.InvokeAsync("EndItem", new object[] {
                        EndItemRequest}, this.EndItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handler that raises EndItemCompleted.
        /// </summary>
        private void OnEndItemOperationCompleted(object arg) {
            if ((this.EndItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A cancelled or failed call still produces event arguments, with Cancelled or
                // Error set.
                this.EndItemCompleted(this, new EndItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// FetchToken reads FetchTokenResponse and, like every operation here, sends
        /// RequesterCredentials and accepts it back.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("FetchTokenResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public FetchTokenResponseType FetchToken([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] FetchTokenRequestType FetchTokenRequest) {
            // Blocking FetchToken call. Service faults surface as exceptions.
            object[] results = this.Invoke("FetchToken", new object[] {
                        FetchTokenRequest});
            // The single result is cast to FetchTokenResponseType.
            return ((FetchTokenResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void FetchTokenAsync(FetchTokenRequestType FetchTokenRequest) {
            this.FetchTokenAsync(FetchTokenRequest, null);
        }
        
        /// <summary>
        /// Asynchronous FetchToken. The result arrives through FetchTokenCompleted.
        /// </summary>
        public void FetchTokenAsync(FetchTokenRequestType FetchTokenRequest, object userState) {
            // The callback delegate is created lazily and then cached.
            if ((this.FetchTokenOperationCompleted == null)) {
                this.FetchTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFetchTokenOperationCompleted);
            }
            // The operation name string must equal the blocking method's name.
            this.InvokeAsync("FetchToken", new object[] {
                        FetchTokenRequest}, this.FetchTokenOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for FetchToken. It raises the event only when a handler exists.
        /// </summary>
        private void OnFetchTokenOperationCompleted(object arg) {
            if ((this.FetchTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps Results, Error, Cancelled and UserState for FetchTokenCompleted
                // subscribers.
                this.FetchTokenCompleted(this, new FetchTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetAccountResponse, sent bare and literal with the credentials
        /// header going both ways.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetAccountResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetAccountResponseType GetAccount([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetAccountRequestType GetAccountRequest) {
            // Synchronous GetAccount round trip.
            object[] results = this.Invoke("GetAccount", new object[] {
                        GetAccountRequest});
            // Casts index 0, the only result, to GetAccountResponseType.
            return ((GetAccountResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state overload of GetAccountAsync.
        /// </summary>
        public void GetAccountAsync(GetAccountRequestType GetAccountRequest) {
            this.GetAccountAsync(GetAccountRequest, null);
        }
        
        /// <summary>
        /// Non-blocking GetAccount. GetAccountCompleted delivers the outcome together with
        /// userState.
        /// </summary>
        public void GetAccountAsync(GetAccountRequestType GetAccountRequest, object userState) {
            // Builds the callback once per proxy instance.
            if ((this.GetAccountOperationCompleted == null)) {
                this.GetAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAccountOperationCompleted);
            }
            // Starts the call, keyed by the operation name that matches the blocking method.
            this.InvokeAsync("GetAccount", new object[] {
                        GetAccountRequest}, this.GetAccountOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetAccountCompleted when the call ends and a subscriber is present.
        /// </summary>
        private void OnGetAccountOperationCompleted(object arg) {
            if ((this.GetAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes any fault on through Error instead of throwing.
                this.GetAccountCompleted(this, new GetAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetAdFormatLeads binds its reply to GetAdFormatLeadsResponse, with the same header and
        /// body rules as the others.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetAdFormatLeadsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetAdFormatLeadsResponseType GetAdFormatLeads([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetAdFormatLeadsRequestType GetAdFormatLeadsRequest) {
            // Blocks for the GetAdFormatLeads reply.
            object[] results = this.Invoke("GetAdFormatLeads", new object[] {
                        GetAdFormatLeadsRequest});
            // The lone response element is cast to its typed class.
            return ((GetAdFormatLeadsResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null state.
        /// </summary>
        public void GetAdFormatLeadsAsync(GetAdFormatLeadsRequestType GetAdFormatLeadsRequest) {
            this.GetAdFormatLeadsAsync(GetAdFormatLeadsRequest, null);
        }
        
        /// <summary>
        /// Asynchronous GetAdFormatLeads, completed through GetAdFormatLeadsCompleted.
        /// </summary>
        public void GetAdFormatLeadsAsync(GetAdFormatLeadsRequestType GetAdFormatLeadsRequest, object userState) {
            // Creates the shared delegate on the first call.
            if ((this.GetAdFormatLeadsOperationCompleted == null)) {
                this.GetAdFormatLeadsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAdFormatLeadsOperationCompleted);
            }
            // The request is the only element of the argument array.
            this.InvokeAsync("GetAdFormatLeads", new object[] {
                        GetAdFormatLeadsRequest}, this.GetAdFormatLeadsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAdFormatLeads.
        /// </summary>
        private void OnGetAdFormatLeadsOperationCompleted(object arg) {
            if ((this.GetAdFormatLeadsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the completion values into GetAdFormatLeadsCompletedEventArgs.
                this.GetAdFormatLeadsCompleted(this, new GetAdFormatLeadsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetAllBiddersResponse. The credentials header travels both ways,
        /// and the request is the bare body.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetAllBiddersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetAllBiddersResponseType GetAllBidders([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetAllBiddersRequestType GetAllBiddersRequest) {
            // Synchronous GetAllBidders call. Faults are thrown.
            object[] results = this.Invoke("GetAllBidders", new object[] {
                        GetAllBiddersRequest});
            // Casts the single result to GetAllBiddersResponseType.
            return ((GetAllBiddersResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void GetAllBiddersAsync(GetAllBiddersRequestType GetAllBiddersRequest) {
            this.GetAllBiddersAsync(GetAllBiddersRequest, null);
        }
        
        /// <summary>
        /// Starts GetAllBidders asynchronously. The userState returns in GetAllBiddersCompleted.
        /// </summary>
        public void GetAllBiddersAsync(GetAllBiddersRequestType GetAllBiddersRequest, object userState) {
            // The cached delegate avoids creating a new callback for each request.
            if ((this.GetAllBiddersOperationCompleted == null)) {
                this.GetAllBiddersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllBiddersOperationCompleted);
            }
            // The operation name must stay in step with the blocking method.
            this.InvokeAsync("GetAllBidders", new object[] {
                        GetAllBiddersRequest}, this.GetAllBiddersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetAllBiddersCompleted if anyone is subscribed.
        /// </summary>
        private void OnGetAllBiddersOperationCompleted(object arg) {
            if ((this.GetAllBiddersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Errors and cancellation are passed on without being thrown.
                this.GetAllBiddersCompleted(this, new GetAllBiddersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetApiAccessRules reads GetApiAccessRulesResponse, using the same SOAP header and bare
        /// literal body.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetApiAccessRulesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetApiAccessRulesResponseType GetApiAccessRules([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetApiAccessRulesRequestType GetApiAccessRulesRequest) {
            // Blocking GetApiAccessRules request.
            object[] results = this.Invoke("GetApiAccessRules", new object[] {
                        GetApiAccessRulesRequest});
            // Index 0 holds the only response element.
            return ((GetApiAccessRulesResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null state.
        /// </summary>
        public void GetApiAccessRulesAsync(GetApiAccessRulesRequestType GetApiAccessRulesRequest) {
            this.GetApiAccessRulesAsync(GetApiAccessRulesRequest, null);
        }
        
        /// <summary>
        /// Asynchronous GetApiAccessRules, reported through GetApiAccessRulesCompleted.
        /// </summary>
        public void GetApiAccessRulesAsync(GetApiAccessRulesRequestType GetApiAccessRulesRequest, object userState) {
            // Lazy, one-time creation of the completion delegate.
            if ((this.GetApiAccessRulesOperationCompleted == null)) {
                this.GetApiAccessRulesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApiAccessRulesOperationCompleted);
            }
            // Hands the name, the request and the cached callback to InvokeAsync.
            this.InvokeAsync("GetApiAccessRules", new object[] {
                        GetApiAccessRulesRequest}, this.GetApiAccessRulesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetApiAccessRules.
        /// </summary>
        private void OnGetApiAccessRulesOperationCompleted(object arg) {
            if ((this.GetApiAccessRulesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds the typed arguments from the four raw completion values.
                this.GetApiAccessRulesCompleted(this, new GetApiAccessRulesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply is bound to GetAttributesCSResponse. The header and style are the same as for
        /// the other operations.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetAttributesCSResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetAttributesCSResponseType GetAttributesCS([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetAttributesCSRequestType GetAttributesCSRequest) {
            // Synchronous GetAttributesCS call. A fault becomes an exception.
            object[] results = this.Invoke("GetAttributesCS", new object[] {
                        GetAttributesCSRequest});
            // Casts the lone result to its response type.
            return ((GetAttributesCSResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void GetAttributesCSAsync(GetAttributesCSRequestType GetAttributesCSRequest) {
            this.GetAttributesCSAsync(GetAttributesCSRequest, null);
        }
        
        /// <summary>
        /// Non-blocking GetAttributesCS. The result comes through GetAttributesCSCompleted.
        /// </summary>
        public void GetAttributesCSAsync(GetAttributesCSRequestType GetAttributesCSRequest, object userState) {
            // The delegate is built on first use only.
            if ((this.GetAttributesCSOperationCompleted == null)) {
                this.GetAttributesCSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributesCSOperationCompleted);
            }
            // The name must match the attributed blocking GetAttributesCS method.
            this.InvokeAsync("GetAttributesCS", new object[] {
                        GetAttributesCSRequest}, this.GetAttributesCSOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetAttributesCSCompleted when a handler is attached.
        /// </summary>
        private void OnGetAttributesCSOperationCompleted(object arg) {
            if ((this.GetAttributesCSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results, Error, Cancelled and UserState into the typed arguments
                // unchanged.
                this.GetAttributesCSCompleted(this, new GetAttributesCSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetAttributesXSL reads GetAttributesXSLResponse and carries the credentials header in
        /// both directions.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetAttributesXSLResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetAttributesXSLResponseType GetAttributesXSL([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetAttributesXSLRequestType GetAttributesXSLRequest) {
            // Blocks for the GetAttributesXSL reply.
            object[] results = this.Invoke("GetAttributesXSL", new object[] {
                        GetAttributesXSLRequest});
            // The single result is cast to GetAttributesXSLResponseType.
            return ((GetAttributesXSLResponseType)(results[0]));
        }
        
        /// <summary>
        /// Forwards with null state.
        /// </summary>
        public void GetAttributesXSLAsync(GetAttributesXSLRequestType GetAttributesXSLRequest) {
            this.GetAttributesXSLAsync(GetAttributesXSLRequest, null);
        }
        
        /// <summary>
        /// Asynchronous GetAttributesXSL, completed through GetAttributesXSLCompleted with this
        /// userState.
        /// </summary>
        public void GetAttributesXSLAsync(GetAttributesXSLRequestType GetAttributesXSLRequest, object userState) {
            // Caches the callback after creating it once.
            if ((this.GetAttributesXSLOperationCompleted == null)) {
                this.GetAttributesXSLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAttributesXSLOperationCompleted);
            }
            // Starts the call under the operation's method name.
            this.InvokeAsync("GetAttributesXSL", new object[] {
                        GetAttributesXSLRequest}, this.GetAttributesXSLOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for GetAttributesXSL.
        /// </summary>
        private void OnGetAttributesXSLOperationCompleted(object arg) {
            if ((this.GetAttributesXSLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A fault or cancellation reaches subscribers inside the event arguments.
                this.GetAttributesXSLCompleted(this, new GetAttributesXSLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The reply element is GetBestOffersResponse, in the same bare literal form with the
        /// RequesterCredentials header.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetBestOffersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetBestOffersResponseType GetBestOffers([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetBestOffersRequestType GetBestOffersRequest) {
            // Synchronous GetBestOffers round trip.
            object[] results = this.Invoke("GetBestOffers", new object[] {
                        GetBestOffersRequest});
            // Casts index 0 to GetBestOffersResponseType.
            return ((GetBestOffersResponseType)(results[0]));
        }
        
        /// <summary>
        /// Null-state overload.
        /// </summary>
        public void GetBestOffersAsync(GetBestOffersRequestType GetBestOffersRequest) {
            this.GetBestOffersAsync(GetBestOffersRequest, null);
        }
        
        /// <summary>
        /// Starts GetBestOffers without blocking. The outcome arrives through
        /// GetBestOffersCompleted.
        /// </summary>
        public void GetBestOffersAsync(GetBestOffersRequestType GetBestOffersRequest, object userState) {
            // One-time creation of the shared callback.
            if ((this.GetBestOffersOperationCompleted == null)) {
                this.GetBestOffersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBestOffersOperationCompleted);
            }
            // The name string must equal the blocking method's name.
            this.InvokeAsync("GetBestOffers", new object[] {
                        GetBestOffersRequest}, this.GetBestOffersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetBestOffersCompleted only when subscribed.
        /// </summary>
        private void OnGetBestOffersOperationCompleted(object arg) {
            if ((this.GetBestOffersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion values for subscribers.
                this.GetBestOffersCompleted(this, new GetBestOffersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// GetBidderList binds its reply to GetBidderListResponse, with the credentials header
        /// going both ways and a bare request body.
        /// </summary>
        [return: System.Xml.Serialization.XmlElementAttribute("GetBidderListResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public GetBidderListResponseType GetBidderList([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] GetBidderListRequestType GetBidderListRequest) {
            // Blocking GetBidderList call. Service faults are thrown as exceptions.
            object[] results = this.Invoke("GetBidderList", new object[] {
                        GetBidderListRequest});
            // The lone response element is cast to GetBidderListResponseType.
            return ((GetBidderListResponseType)(results[0]));
        }
        
        /// <summary>
        /// Starts GetBidderList asynchronously with a null user state, so its completion cannot be
        /// told apart from other pending GetBidderList calls by state.
        /// </summary>
        public void GetBidderListAsync(GetBidderListRequestType GetBidderListRequest) {
            this.GetBidderListAsync(GetBidderListRequest, null);
        }
    }
}
