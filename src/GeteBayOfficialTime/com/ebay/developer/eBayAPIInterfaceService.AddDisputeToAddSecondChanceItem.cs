/*
 * A SOAP client, through the SoapHttpClientProtocol base class, sends eBay API requests and gets
 * typed responses back, either blocking or through event-based asynchronous calls. Each operation
 * follows the same pattern: a synchronous method passes its request object to Invoke under the
 * operation's name and casts the first result. A pair of Async overloads starts the same call
 * without blocking. A private completion handler turns the base class's InvokeCompletedEventArgs
 * into a typed Completed event. The callback delegate for each operation is created on first use
 * and kept in an instance field, so later calls reuse it.
 */
namespace GeteBayOfficialTime.com.ebay.developer {
    public partial class eBayAPIInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Each Completed event reports the outcome of one call started through the matching Async
        /// method. A handler has to be attached before the response arrives, because the completion
        /// handler checks for subscribers only when it runs.
        /// </summary>
        public event RelistItemCompletedEventHandler RelistItemCompleted;
        
        public event RemoveFromWatchListCompletedEventHandler RemoveFromWatchListCompleted;
        
        public event RespondToBestOfferCompletedEventHandler RespondToBestOfferCompleted;
        
        public event RespondToFeedbackCompletedEventHandler RespondToFeedbackCompleted;
        
        /// <summary>
        /// Handlers get the sender, which is this client instance, and a typed args object whose
        /// fields come from the base class's InvokeCompletedEventArgs.
        /// </summary>
        public event RespondToWantItNowPostCompletedEventHandler RespondToWantItNowPostCompleted;
        
        public event ReviseCheckoutStatusCompletedEventHandler ReviseCheckoutStatusCompleted;
        
        public event ReviseItemCompletedEventHandler ReviseItemCompleted;
        
        public event ReviseLiveAuctionItemCompletedEventHandler ReviseLiveAuctionItemCompleted;
        
        public event ReviseMyMessagesCompletedEventHandler ReviseMyMessagesCompleted;
        
        public event ReviseMyMessagesFoldersCompletedEventHandler ReviseMyMessagesFoldersCompleted;
        
        public event SellerReverseDisputeCompletedEventHandler SellerReverseDisputeCompleted;
        
        public event SendInvoiceCompletedEventHandler SendInvoiceCompleted;
        
        /// <summary>
        /// Each event is a separate delegate field on this instance. Subscribing to one operation's
        /// event has no effect on any other operation's completion.
        /// </summary>
        public event SetCartCompletedEventHandler SetCartCompleted;
        
        public event SetMessagePreferencesCompletedEventHandler SetMessagePreferencesCompleted;
        
        public event SetNotificationPreferencesCompletedEventHandler SetNotificationPreferencesCompleted;
        
        public event SetPictureManagerDetailsCompletedEventHandler SetPictureManagerDetailsCompleted;
        
        public event SetPromotionalSaleCompletedEventHandler SetPromotionalSaleCompleted;
        
        public event SetPromotionalSaleListingsCompletedEventHandler SetPromotionalSaleListingsCompleted;
        
        public event SetReturnURLCompletedEventHandler SetReturnURLCompleted;
        
        public event SetShippingDiscountProfilesCompletedEventHandler SetShippingDiscountProfilesCompleted;
        
        public event SetStoreCompletedEventHandler SetStoreCompleted;
        
        public event SetStoreCategoriesCompletedEventHandler SetStoreCategoriesCompleted;
        
        public event SetStoreCustomPageCompletedEventHandler SetStoreCustomPageCompleted;
        
        public event SetStorePreferencesCompletedEventHandler SetStorePreferencesCompleted;
        
        /// <summary>
        /// A handler attached to one of these events runs for every completion of that operation on
        /// this client instance. Callers that start several calls can tell them apart by the
        /// userState value they passed in.
        /// </summary>
        public event SetTaxTableCompletedEventHandler SetTaxTableCompleted;
        
        public event SetUserNotesCompletedEventHandler SetUserNotesCompleted;
        
        public event SetUserPreferencesCompletedEventHandler SetUserPreferencesCompleted;
        
        public event UploadSiteHostedPicturesCompletedEventHandler UploadSiteHostedPicturesCompleted;
        
        public event ValidateChallengeInputCompletedEventHandler ValidateChallengeInputCompleted;
        
        public event ValidateTestUserRegistrationCompletedEventHandler ValidateTestUserRegistrationCompleted;
        
        public event VeROReportItemsCompletedEventHandler VeROReportItemsCompleted;
        
        public event VerifyAddItemCompletedEventHandler VerifyAddItemCompleted;
        
        /// <summary>
        /// The event list ends here; the operation methods below raise only the events named in
        /// their own completion handlers.
        /// </summary>
        public event VerifyAddSecondChanceItemCompletedEventHandler VerifyAddSecondChanceItemCompleted;
        
        /// <summary>
        /// The InOut header attribute serializes the member named RequesterCredentials into the
        /// request envelope and reads the same header back from the response. Literal use with Bare
        /// parameters makes the request object itself the body element, with no wrapper element.
        /// The empty string is the SOAPAction value.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddDisputeResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddDisputeResponseType AddDispute([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddDisputeRequestType AddDisputeRequest) {
            // Blocks until the server answers. A SOAP fault from the server surfaces as a
            // SoapException thrown from Invoke, so callers must catch it here; no response object
            // is returned in that case.
            object[] results = this.Invoke("AddDispute", new object[] {
                        AddDisputeRequest});
            // With Bare style there is exactly one return element, so the deserialized response is
            // the only entry in the results array and is cast back to its declared type.
            return ((AddDisputeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddDisputeAsync(AddDisputeRequestType AddDisputeRequest) {
            // Convenience overload that passes a null userState, so completion handlers cannot
            // tell two such calls apart by their state object.
            this.AddDisputeAsync(AddDisputeRequest, null);
        }
        
        /// <remarks/>
        public void AddDisputeAsync(AddDisputeRequestType AddDisputeRequest, object userState) {
            // The delegate is built once and stored. Every later AddDispute async call hands the
            // same instance to InvokeAsync, instead of allocating a new delegate each time.
            if ((this.AddDisputeOperationCompleted == null)) {
                this.AddDisputeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDisputeOperationCompleted);
            }
            // Returns at once. The base class sends the request in the background and, when it
            // finishes, posts OnAddDisputeOperationCompleted through the SynchronizationContext
            // captured at this call, so a UI caller's handler runs on its own thread.
            this.InvokeAsync("AddDispute", new object[] {
                        AddDisputeRequest}, this.AddDisputeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the base class's completion data as a plain object, because SendOrPostCallback
        /// takes a single object parameter.
        /// </summary>
        private void OnAddDisputeOperationCompleted(object arg) {
            // With no subscriber the outcome is discarded, including any error, so a caller that
            // needs failures reported must subscribe first.
            if ((this.AddDisputeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through unchanged. On a
                // fault, Error is set and the typed args carry no usable response.
                this.AddDisputeCompleted(this, new AddDisputeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding as AddDispute. Only the operation name and the request and response element
        /// names differ, and the response element name here ends in ResponseResponse because the
        /// operation itself is named AddDisputeResponse.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddDisputeResponseResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddDisputeResponseResponseType AddDisputeResponse([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddDisputeResponseRequestType AddDisputeResponseRequest) {
            // The string must match the SOAP operation name exactly, since Invoke uses it to find
            // this method's serialization metadata.
            object[] results = this.Invoke("AddDisputeResponse", new object[] {
                        AddDisputeResponseRequest});
            // Cast of the single Bare return element, as in AddDispute.
            return ((AddDisputeResponseResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddDisputeResponseAsync(AddDisputeResponseRequestType AddDisputeResponseRequest) {
            // Null userState overload; it delegates to the two-argument form below.
            this.AddDisputeResponseAsync(AddDisputeResponseRequest, null);
        }
        
        /// <remarks/>
        public void AddDisputeResponseAsync(AddDisputeResponseRequestType AddDisputeResponseRequest, object userState) {
            // Lazily created and then reused, so this field stays null until the first
            // asynchronous AddDisputeResponse call.
            if ((this.AddDisputeResponseOperationCompleted == null)) {
                this.AddDisputeResponseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDisputeResponseOperationCompleted);
            }
            // Non-blocking start. Completion is delivered through
            // OnAddDisputeResponseOperationCompleted on the context captured here.
            this.InvokeAsync("AddDisputeResponse", new object[] {
                        AddDisputeResponseRequest}, this.AddDisputeResponseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback bound to the AddDisputeResponse operation only; other operations use
        /// their own fields and handlers.
        /// </summary>
        private void OnAddDisputeResponseOperationCompleted(object arg) {
            // Raised only if handlers are attached; otherwise the result and any exception are
            // dropped.
            if ((this.AddDisputeResponseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDisputeResponseCompleted(this, new AddDisputeResponseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for AddItem: the RequesterCredentials header goes out and comes back, and the
        /// request object is sent as the bare body element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddItemResponseType AddItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddItemRequestType AddItemRequest) {
            // Blocking call. For example, one AddItemRequest goes in as a one-element array and
            // one deserialized response comes back as a one-element array.
            object[] results = this.Invoke("AddItem", new object[] {
                        AddItemRequest});
            // The element at index 0 is the AddItemResponse body, cast to its type.
            return ((AddItemResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddItemAsync(AddItemRequestType AddItemRequest) {
            // Forwards with a null state object.
            this.AddItemAsync(AddItemRequest, null);
        }
        
        /// <remarks/>
        public void AddItemAsync(AddItemRequestType AddItemRequest, object userState) {
            // The first asynchronous AddItem call creates the callback; later calls skip this
            // branch.
            if ((this.AddItemOperationCompleted == null)) {
                this.AddItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddItemOperationCompleted);
            }
            // Sends in the background; the caller continues at once and learns the result only
            // through AddItemCompleted.
            this.InvokeAsync("AddItem", new object[] {
                        AddItemRequest}, this.AddItemOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured context once the AddItem response or error is available.
        /// </summary>
        private void OnAddItemOperationCompleted(object arg) {
            if ((this.AddItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the base results into AddItem's typed args and raises the event with this
                // client as sender.
                this.AddItemCompleted(this, new AddItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Binding for AddLiveAuctionItem, with the same header, literal use and bare parameters as
        /// the other operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddLiveAuctionItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddLiveAuctionItemResponseType AddLiveAuctionItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddLiveAuctionItemRequestType AddLiveAuctionItemRequest) {
            // Blocking; a server fault is thrown as a SoapException rather than returned.
            object[] results = this.Invoke("AddLiveAuctionItem", new object[] {
                        AddLiveAuctionItemRequest});
            // Single bare return element, cast to AddLiveAuctionItemResponseType.
            return ((AddLiveAuctionItemResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddLiveAuctionItemAsync(AddLiveAuctionItemRequestType AddLiveAuctionItemRequest) {
            // Null userState overload.
            this.AddLiveAuctionItemAsync(AddLiveAuctionItemRequest, null);
        }
        
        /// <remarks/>
        public void AddLiveAuctionItemAsync(AddLiveAuctionItemRequestType AddLiveAuctionItemRequest, object userState) {
            // The callback is made once per client instance and then reused for all later calls to
            // this operation.
            if ((this.AddLiveAuctionItemOperationCompleted == null)) {
                this.AddLiveAuctionItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddLiveAuctionItemOperationCompleted);
            }
            // Asynchronous start; completion goes to OnAddLiveAuctionItemOperationCompleted.
            this.InvokeAsync("AddLiveAuctionItem", new object[] {
                        AddLiveAuctionItemRequest}, this.AddLiveAuctionItemOperationCompleted, userState);
        }
        
        private void OnAddLiveAuctionItemOperationCompleted(object arg) {
            // Skips raising when nothing is subscribed, so unobserved errors vanish.
            if ((this.AddLiveAuctionItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddLiveAuctionItemCompleted(this, new AddLiveAuctionItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// AddMemberMessageAAQToPartner binding; the response element is named after the operation
        /// with a Response suffix.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddMemberMessageAAQToPartnerResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddMemberMessageAAQToPartnerResponseType AddMemberMessageAAQToPartner([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddMemberMessageAAQToPartnerRequestType AddMemberMessageAAQToPartnerRequest) {
            // Operation name string and request wrapped in a one-element argument array for
            // Invoke.
            object[] results = this.Invoke("AddMemberMessageAAQToPartner", new object[] {
                        AddMemberMessageAAQToPartnerRequest});
            // Casts the sole returned element.
            return ((AddMemberMessageAAQToPartnerResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddMemberMessageAAQToPartnerAsync(AddMemberMessageAAQToPartnerRequestType AddMemberMessageAAQToPartnerRequest) {
            // Passes a null state to the full overload.
            this.AddMemberMessageAAQToPartnerAsync(AddMemberMessageAAQToPartnerRequest, null);
        }
        
        /// <remarks/>
        public void AddMemberMessageAAQToPartnerAsync(AddMemberMessageAAQToPartnerRequestType AddMemberMessageAAQToPartnerRequest, object userState) {
            // Lazy one-time creation of this operation's completion delegate.
            if ((this.AddMemberMessageAAQToPartnerOperationCompleted == null)) {
                this.AddMemberMessageAAQToPartnerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddMemberMessageAAQToPartnerOperationCompleted);
            }
            // Does not wait for the response; results arrive through
            // AddMemberMessageAAQToPartnerCompleted.
            this.InvokeAsync("AddMemberMessageAAQToPartner", new object[] {
                        AddMemberMessageAAQToPartnerRequest}, this.AddMemberMessageAAQToPartnerOperationCompleted, userState);
        }
        
        private void OnAddMemberMessageAAQToPartnerOperationCompleted(object arg) {
            // Null check before raising, because an event with no handlers is a null delegate and
            // invoking it would throw.
            if ((this.AddMemberMessageAAQToPartnerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddMemberMessageAAQToPartnerCompleted(this, new AddMemberMessageAAQToPartnerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// AddMemberMessageRTQ binding, with the header sent and received and the body bare.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddMemberMessageRTQResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddMemberMessageRTQResponseType AddMemberMessageRTQ([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddMemberMessageRTQRequestType AddMemberMessageRTQRequest) {
            // Synchronous call under the name AddMemberMessageRTQ; it blocks the calling thread
            // until the reply or a fault arrives.
            object[] results = this.Invoke("AddMemberMessageRTQ", new object[] {
                        AddMemberMessageRTQRequest});
            return ((AddMemberMessageRTQResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddMemberMessageRTQAsync(AddMemberMessageRTQRequestType AddMemberMessageRTQRequest) {
            // Forwards with userState set to null.
            this.AddMemberMessageRTQAsync(AddMemberMessageRTQRequest, null);
        }
        
        /// <remarks/>
        public void AddMemberMessageRTQAsync(AddMemberMessageRTQRequestType AddMemberMessageRTQRequest, object userState) {
            // Builds the completion delegate only on the first asynchronous call of this
            // operation.
            if ((this.AddMemberMessageRTQOperationCompleted == null)) {
                this.AddMemberMessageRTQOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddMemberMessageRTQOperationCompleted);
            }
            this.InvokeAsync("AddMemberMessageRTQ", new object[] {
                        AddMemberMessageRTQRequest}, this.AddMemberMessageRTQOperationCompleted, userState);
        }
        
        private void OnAddMemberMessageRTQOperationCompleted(object arg) {
            // The outcome is discarded if no handler is attached.
            if ((this.AddMemberMessageRTQCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddMemberMessageRTQCompleted(this, new AddMemberMessageRTQCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// AddMemberMessagesAAQToBidder binding; attribute order does not matter to the base class.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddMemberMessagesAAQToBidderResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddMemberMessagesAAQToBidderResponseType AddMemberMessagesAAQToBidder([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddMemberMessagesAAQToBidderRequestType AddMemberMessagesAAQToBidderRequest) {
            // Blocking invoke; faults are thrown as SoapException.
            object[] results = this.Invoke("AddMemberMessagesAAQToBidder", new object[] {
                        AddMemberMessagesAAQToBidderRequest});
            return ((AddMemberMessagesAAQToBidderResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddMemberMessagesAAQToBidderAsync(AddMemberMessagesAAQToBidderRequestType AddMemberMessagesAAQToBidderRequest) {
            // Null state overload.
            this.AddMemberMessagesAAQToBidderAsync(AddMemberMessagesAAQToBidderRequest, null);
        }
        
        /// <remarks/>
        public void AddMemberMessagesAAQToBidderAsync(AddMemberMessagesAAQToBidderRequestType AddMemberMessagesAAQToBidderRequest, object userState) {
            // First-use creation of the completion delegate, which is then kept.
            if ((this.AddMemberMessagesAAQToBidderOperationCompleted == null)) {
                this.AddMemberMessagesAAQToBidderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddMemberMessagesAAQToBidderOperationCompleted);
            }
            // Background send; the result is delivered through
            // AddMemberMessagesAAQToBidderCompleted on the captured context.
            this.InvokeAsync("AddMemberMessagesAAQToBidder", new object[] {
                        AddMemberMessagesAAQToBidderRequest}, this.AddMemberMessagesAAQToBidderOperationCompleted, userState);
        }
        
        private void OnAddMemberMessagesAAQToBidderOperationCompleted(object arg) {
            if ((this.AddMemberMessagesAAQToBidderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds typed args from the four base-class fields and raises the event.
                this.AddMemberMessagesAAQToBidderCompleted(this, new AddMemberMessagesAAQToBidderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// AddOrder binding, with the same header and bare literal body.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddOrderResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddOrderResponseType AddOrder([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddOrderRequestType AddOrderRequest) {
            // One request in, one response out; a server fault is thrown instead of returned.
            object[] results = this.Invoke("AddOrder", new object[] {
                        AddOrderRequest});
            return ((AddOrderResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void AddOrderAsync(AddOrderRequestType AddOrderRequest) {
            // Forwards with a null state object.
            this.AddOrderAsync(AddOrderRequest, null);
        }
        
        /// <remarks/>
        public void AddOrderAsync(AddOrderRequestType AddOrderRequest, object userState) {
            // Lazily created once, then reused by every asynchronous AddOrder call.
            if ((this.AddOrderOperationCompleted == null)) {
                this.AddOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddOrderOperationCompleted);
            }
            // Non-blocking; completion goes to OnAddOrderOperationCompleted.
            this.InvokeAsync("AddOrder", new object[] {
                        AddOrderRequest}, this.AddOrderOperationCompleted, userState);
        }
        
        private void OnAddOrderOperationCompleted(object arg) {
            // Raised only when subscribed, so an AddOrder error with no handler goes unseen.
            if ((this.AddOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddOrderCompleted(this, new AddOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// AddSecondChanceItem binding; the RequesterCredentials header is written to the request
        /// and updated from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [return: System.Xml.Serialization.XmlElementAttribute("AddSecondChanceItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        public AddSecondChanceItemResponseType AddSecondChanceItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] AddSecondChanceItemRequestType AddSecondChanceItemRequest) {
            // Blocking call under the operation name AddSecondChanceItem.
            object[] results = this.Invoke("AddSecondChanceItem", new object[] {
                        AddSecondChanceItemRequest});
            // Returns the only element of the results array, cast to
            // AddSecondChanceItemResponseType.
            return ((AddSecondChanceItemResponseType)(results[0]));
        }
    }
}
