namespace GeteBayOfficialTime.com.ebay.developer {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Diagnostics;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="eBayAPISoapBinding", Namespace="urn:ebay:apis:eBLBaseComponents")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractResponseType))]
    public partial class eBayAPIInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public void RespondToFeedbackAsync(RespondToFeedbackRequestType RespondToFeedbackRequest, object userState) {
            if ((this.RespondToFeedbackOperationCompleted == null)) {
                this.RespondToFeedbackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRespondToFeedbackOperationCompleted);
            }
            this.InvokeAsync("RespondToFeedback", new object[] {
                        RespondToFeedbackRequest}, this.RespondToFeedbackOperationCompleted, userState);
        }
        
        private void OnRespondToFeedbackOperationCompleted(object arg) {
            if ((this.RespondToFeedbackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RespondToFeedbackCompleted(this, new RespondToFeedbackCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("RespondToWantItNowPostResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public RespondToWantItNowPostResponseType RespondToWantItNowPost([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] RespondToWantItNowPostRequestType RespondToWantItNowPostRequest) {
            object[] results = this.Invoke("RespondToWantItNowPost", new object[] {
                        RespondToWantItNowPostRequest});
            return ((RespondToWantItNowPostResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void RespondToWantItNowPostAsync(RespondToWantItNowPostRequestType RespondToWantItNowPostRequest) {
            this.RespondToWantItNowPostAsync(RespondToWantItNowPostRequest, null);
        }
        
        /// <remarks/>
        public void RespondToWantItNowPostAsync(RespondToWantItNowPostRequestType RespondToWantItNowPostRequest, object userState) {
            if ((this.RespondToWantItNowPostOperationCompleted == null)) {
                this.RespondToWantItNowPostOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRespondToWantItNowPostOperationCompleted);
            }
            this.InvokeAsync("RespondToWantItNowPost", new object[] {
                        RespondToWantItNowPostRequest}, this.RespondToWantItNowPostOperationCompleted, userState);
        }
        
        private void OnRespondToWantItNowPostOperationCompleted(object arg) {
            if ((this.RespondToWantItNowPostCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RespondToWantItNowPostCompleted(this, new RespondToWantItNowPostCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReviseCheckoutStatusResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public ReviseCheckoutStatusResponseType ReviseCheckoutStatus([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ReviseCheckoutStatusRequestType ReviseCheckoutStatusRequest) {
            object[] results = this.Invoke("ReviseCheckoutStatus", new object[] {
                        ReviseCheckoutStatusRequest});
            return ((ReviseCheckoutStatusResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void ReviseCheckoutStatusAsync(ReviseCheckoutStatusRequestType ReviseCheckoutStatusRequest) {
            this.ReviseCheckoutStatusAsync(ReviseCheckoutStatusRequest, null);
        }
        
        /// <remarks/>
        public void ReviseCheckoutStatusAsync(ReviseCheckoutStatusRequestType ReviseCheckoutStatusRequest, object userState) {
            if ((this.ReviseCheckoutStatusOperationCompleted == null)) {
                this.ReviseCheckoutStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviseCheckoutStatusOperationCompleted);
            }
            this.InvokeAsync("ReviseCheckoutStatus", new object[] {
                        ReviseCheckoutStatusRequest}, this.ReviseCheckoutStatusOperationCompleted, userState);
        }
        
        private void OnReviseCheckoutStatusOperationCompleted(object arg) {
            if ((this.ReviseCheckoutStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReviseCheckoutStatusCompleted(this, new ReviseCheckoutStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReviseItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public ReviseItemResponseType ReviseItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ReviseItemRequestType ReviseItemRequest) {
            object[] results = this.Invoke("ReviseItem", new object[] {
                        ReviseItemRequest});
            return ((ReviseItemResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void ReviseItemAsync(ReviseItemRequestType ReviseItemRequest) {
            this.ReviseItemAsync(ReviseItemRequest, null);
        }
        
        /// <remarks/>
        public void ReviseItemAsync(ReviseItemRequestType ReviseItemRequest, object userState) {
            if ((this.ReviseItemOperationCompleted == null)) {
                this.ReviseItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviseItemOperationCompleted);
            }
            this.InvokeAsync("ReviseItem", new object[] {
                        ReviseItemRequest}, this.ReviseItemOperationCompleted, userState);
        }
        
        private void OnReviseItemOperationCompleted(object arg) {
            if ((this.ReviseItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReviseItemCompleted(this, new ReviseItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReviseLiveAuctionItemResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public ReviseLiveAuctionItemResponseType ReviseLiveAuctionItem([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ReviseLiveAuctionItemRequestType ReviseLiveAuctionItemRequest) {
            object[] results = this.Invoke("ReviseLiveAuctionItem", new object[] {
                        ReviseLiveAuctionItemRequest});
            return ((ReviseLiveAuctionItemResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void ReviseLiveAuctionItemAsync(ReviseLiveAuctionItemRequestType ReviseLiveAuctionItemRequest) {
            this.ReviseLiveAuctionItemAsync(ReviseLiveAuctionItemRequest, null);
        }
        
        /// <remarks/>
        public void ReviseLiveAuctionItemAsync(ReviseLiveAuctionItemRequestType ReviseLiveAuctionItemRequest, object userState) {
            if ((this.ReviseLiveAuctionItemOperationCompleted == null)) {
                this.ReviseLiveAuctionItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviseLiveAuctionItemOperationCompleted);
            }
            this.InvokeAsync("ReviseLiveAuctionItem", new object[] {
                        ReviseLiveAuctionItemRequest}, this.ReviseLiveAuctionItemOperationCompleted, userState);
        }
        
        private void OnReviseLiveAuctionItemOperationCompleted(object arg) {
            if ((this.ReviseLiveAuctionItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReviseLiveAuctionItemCompleted(this, new ReviseLiveAuctionItemCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReviseMyMessagesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public ReviseMyMessagesResponseType ReviseMyMessages([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ReviseMyMessagesRequestType ReviseMyMessagesRequest) {
            object[] results = this.Invoke("ReviseMyMessages", new object[] {
                        ReviseMyMessagesRequest});
            return ((ReviseMyMessagesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void ReviseMyMessagesAsync(ReviseMyMessagesRequestType ReviseMyMessagesRequest) {
            this.ReviseMyMessagesAsync(ReviseMyMessagesRequest, null);
        }
        
        /// <remarks/>
        public void ReviseMyMessagesAsync(ReviseMyMessagesRequestType ReviseMyMessagesRequest, object userState) {
            if ((this.ReviseMyMessagesOperationCompleted == null)) {
                this.ReviseMyMessagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviseMyMessagesOperationCompleted);
            }
            this.InvokeAsync("ReviseMyMessages", new object[] {
                        ReviseMyMessagesRequest}, this.ReviseMyMessagesOperationCompleted, userState);
        }
        
        private void OnReviseMyMessagesOperationCompleted(object arg) {
            if ((this.ReviseMyMessagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReviseMyMessagesCompleted(this, new ReviseMyMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReviseMyMessagesFoldersResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public ReviseMyMessagesFoldersResponseType ReviseMyMessagesFolders([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] ReviseMyMessagesFoldersRequestType ReviseMyMessagesFoldersRequest) {
            object[] results = this.Invoke("ReviseMyMessagesFolders", new object[] {
                        ReviseMyMessagesFoldersRequest});
            return ((ReviseMyMessagesFoldersResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void ReviseMyMessagesFoldersAsync(ReviseMyMessagesFoldersRequestType ReviseMyMessagesFoldersRequest) {
            this.ReviseMyMessagesFoldersAsync(ReviseMyMessagesFoldersRequest, null);
        }
        
        /// <remarks/>
        public void ReviseMyMessagesFoldersAsync(ReviseMyMessagesFoldersRequestType ReviseMyMessagesFoldersRequest, object userState) {
            if ((this.ReviseMyMessagesFoldersOperationCompleted == null)) {
                this.ReviseMyMessagesFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReviseMyMessagesFoldersOperationCompleted);
            }
            this.InvokeAsync("ReviseMyMessagesFolders", new object[] {
                        ReviseMyMessagesFoldersRequest}, this.ReviseMyMessagesFoldersOperationCompleted, userState);
        }
        
        private void OnReviseMyMessagesFoldersOperationCompleted(object arg) {
            if ((this.ReviseMyMessagesFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReviseMyMessagesFoldersCompleted(this, new ReviseMyMessagesFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SellerReverseDisputeResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SellerReverseDisputeResponseType SellerReverseDispute([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SellerReverseDisputeRequestType SellerReverseDisputeRequest) {
            object[] results = this.Invoke("SellerReverseDispute", new object[] {
                        SellerReverseDisputeRequest});
            return ((SellerReverseDisputeResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SellerReverseDisputeAsync(SellerReverseDisputeRequestType SellerReverseDisputeRequest) {
            this.SellerReverseDisputeAsync(SellerReverseDisputeRequest, null);
        }
        
        /// <remarks/>
        public void SellerReverseDisputeAsync(SellerReverseDisputeRequestType SellerReverseDisputeRequest, object userState) {
            if ((this.SellerReverseDisputeOperationCompleted == null)) {
                this.SellerReverseDisputeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSellerReverseDisputeOperationCompleted);
            }
            this.InvokeAsync("SellerReverseDispute", new object[] {
                        SellerReverseDisputeRequest}, this.SellerReverseDisputeOperationCompleted, userState);
        }
        
        private void OnSellerReverseDisputeOperationCompleted(object arg) {
            if ((this.SellerReverseDisputeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SellerReverseDisputeCompleted(this, new SellerReverseDisputeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SendInvoiceResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SendInvoiceResponseType SendInvoice([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SendInvoiceRequestType SendInvoiceRequest) {
            object[] results = this.Invoke("SendInvoice", new object[] {
                        SendInvoiceRequest});
            return ((SendInvoiceResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SendInvoiceAsync(SendInvoiceRequestType SendInvoiceRequest) {
            this.SendInvoiceAsync(SendInvoiceRequest, null);
        }
        
        /// <remarks/>
        public void SendInvoiceAsync(SendInvoiceRequestType SendInvoiceRequest, object userState) {
            if ((this.SendInvoiceOperationCompleted == null)) {
                this.SendInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendInvoiceOperationCompleted);
            }
            this.InvokeAsync("SendInvoice", new object[] {
                        SendInvoiceRequest}, this.SendInvoiceOperationCompleted, userState);
        }
        
        private void OnSendInvoiceOperationCompleted(object arg) {
            if ((this.SendInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendInvoiceCompleted(this, new SendInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetCartResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetCartResponseType SetCart([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetCartRequestType SetCartRequest) {
            object[] results = this.Invoke("SetCart", new object[] {
                        SetCartRequest});
            return ((SetCartResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetCartAsync(SetCartRequestType SetCartRequest) {
            this.SetCartAsync(SetCartRequest, null);
        }
        
        /// <remarks/>
        public void SetCartAsync(SetCartRequestType SetCartRequest, object userState) {
            if ((this.SetCartOperationCompleted == null)) {
                this.SetCartOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetCartOperationCompleted);
            }
            this.InvokeAsync("SetCart", new object[] {
                        SetCartRequest}, this.SetCartOperationCompleted, userState);
        }
        
        private void OnSetCartOperationCompleted(object arg) {
            if ((this.SetCartCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetCartCompleted(this, new SetCartCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetMessagePreferencesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetMessagePreferencesResponseType SetMessagePreferences([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetMessagePreferencesRequestType SetMessagePreferencesRequest) {
            object[] results = this.Invoke("SetMessagePreferences", new object[] {
                        SetMessagePreferencesRequest});
            return ((SetMessagePreferencesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetMessagePreferencesAsync(SetMessagePreferencesRequestType SetMessagePreferencesRequest) {
            this.SetMessagePreferencesAsync(SetMessagePreferencesRequest, null);
        }
        
        /// <remarks/>
        public void SetMessagePreferencesAsync(SetMessagePreferencesRequestType SetMessagePreferencesRequest, object userState) {
            if ((this.SetMessagePreferencesOperationCompleted == null)) {
                this.SetMessagePreferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetMessagePreferencesOperationCompleted);
            }
            this.InvokeAsync("SetMessagePreferences", new object[] {
                        SetMessagePreferencesRequest}, this.SetMessagePreferencesOperationCompleted, userState);
        }
        
        private void OnSetMessagePreferencesOperationCompleted(object arg) {
            if ((this.SetMessagePreferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetMessagePreferencesCompleted(this, new SetMessagePreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetNotificationPreferencesResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetNotificationPreferencesResponseType SetNotificationPreferences([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetNotificationPreferencesRequestType SetNotificationPreferencesRequest) {
            object[] results = this.Invoke("SetNotificationPreferences", new object[] {
                        SetNotificationPreferencesRequest});
            return ((SetNotificationPreferencesResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetNotificationPreferencesAsync(SetNotificationPreferencesRequestType SetNotificationPreferencesRequest) {
            this.SetNotificationPreferencesAsync(SetNotificationPreferencesRequest, null);
        }
        
        /// <remarks/>
        public void SetNotificationPreferencesAsync(SetNotificationPreferencesRequestType SetNotificationPreferencesRequest, object userState) {
            if ((this.SetNotificationPreferencesOperationCompleted == null)) {
                this.SetNotificationPreferencesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetNotificationPreferencesOperationCompleted);
            }
            this.InvokeAsync("SetNotificationPreferences", new object[] {
                        SetNotificationPreferencesRequest}, this.SetNotificationPreferencesOperationCompleted, userState);
        }
        
        private void OnSetNotificationPreferencesOperationCompleted(object arg) {
            if ((this.SetNotificationPreferencesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetNotificationPreferencesCompleted(this, new SetNotificationPreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetPictureManagerDetailsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetPictureManagerDetailsResponseType SetPictureManagerDetails([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetPictureManagerDetailsRequestType SetPictureManagerDetailsRequest) {
            object[] results = this.Invoke("SetPictureManagerDetails", new object[] {
                        SetPictureManagerDetailsRequest});
            return ((SetPictureManagerDetailsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetPictureManagerDetailsAsync(SetPictureManagerDetailsRequestType SetPictureManagerDetailsRequest) {
            this.SetPictureManagerDetailsAsync(SetPictureManagerDetailsRequest, null);
        }
        
        /// <remarks/>
        public void SetPictureManagerDetailsAsync(SetPictureManagerDetailsRequestType SetPictureManagerDetailsRequest, object userState) {
            if ((this.SetPictureManagerDetailsOperationCompleted == null)) {
                this.SetPictureManagerDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetPictureManagerDetailsOperationCompleted);
            }
            this.InvokeAsync("SetPictureManagerDetails", new object[] {
                        SetPictureManagerDetailsRequest}, this.SetPictureManagerDetailsOperationCompleted, userState);
        }
        
        private void OnSetPictureManagerDetailsOperationCompleted(object arg) {
            if ((this.SetPictureManagerDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetPictureManagerDetailsCompleted(this, new SetPictureManagerDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetPromotionalSaleResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetPromotionalSaleResponseType SetPromotionalSale([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetPromotionalSaleRequestType SetPromotionalSaleRequest) {
            object[] results = this.Invoke("SetPromotionalSale", new object[] {
                        SetPromotionalSaleRequest});
            return ((SetPromotionalSaleResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetPromotionalSaleAsync(SetPromotionalSaleRequestType SetPromotionalSaleRequest) {
            this.SetPromotionalSaleAsync(SetPromotionalSaleRequest, null);
        }
        
        /// <remarks/>
        public void SetPromotionalSaleAsync(SetPromotionalSaleRequestType SetPromotionalSaleRequest, object userState) {
            if ((this.SetPromotionalSaleOperationCompleted == null)) {
                this.SetPromotionalSaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetPromotionalSaleOperationCompleted);
            }
            this.InvokeAsync("SetPromotionalSale", new object[] {
                        SetPromotionalSaleRequest}, this.SetPromotionalSaleOperationCompleted, userState);
        }
        
        private void OnSetPromotionalSaleOperationCompleted(object arg) {
            if ((this.SetPromotionalSaleCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetPromotionalSaleCompleted(this, new SetPromotionalSaleCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetPromotionalSaleListingsResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetPromotionalSaleListingsResponseType SetPromotionalSaleListings([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetPromotionalSaleListingsRequestType SetPromotionalSaleListingsRequest) {
            object[] results = this.Invoke("SetPromotionalSaleListings", new object[] {
                        SetPromotionalSaleListingsRequest});
            return ((SetPromotionalSaleListingsResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetPromotionalSaleListingsAsync(SetPromotionalSaleListingsRequestType SetPromotionalSaleListingsRequest) {
            this.SetPromotionalSaleListingsAsync(SetPromotionalSaleListingsRequest, null);
        }
        
        /// <remarks/>
        public void SetPromotionalSaleListingsAsync(SetPromotionalSaleListingsRequestType SetPromotionalSaleListingsRequest, object userState) {
            if ((this.SetPromotionalSaleListingsOperationCompleted == null)) {
                this.SetPromotionalSaleListingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetPromotionalSaleListingsOperationCompleted);
            }
            this.InvokeAsync("SetPromotionalSaleListings", new object[] {
                        SetPromotionalSaleListingsRequest}, this.SetPromotionalSaleListingsOperationCompleted, userState);
        }
        
        private void OnSetPromotionalSaleListingsOperationCompleted(object arg) {
            if ((this.SetPromotionalSaleListingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetPromotionalSaleListingsCompleted(this, new SetPromotionalSaleListingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("SetReturnURLResponse", Namespace="urn:ebay:apis:eBLBaseComponents")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("RequesterCredentials", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public SetReturnURLResponseType SetReturnURL([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")] SetReturnURLRequestType SetReturnURLRequest) {
            object[] results = this.Invoke("SetReturnURL", new object[] {
                        SetReturnURLRequest});
            return ((SetReturnURLResponseType)(results[0]));
        }
        
        /// <remarks/>
        public void SetReturnURLAsync(SetReturnURLRequestType SetReturnURLRequest) {
            this.SetReturnURLAsync(SetReturnURLRequest, null);
        }
        
        /// <remarks/>
        public void SetReturnURLAsync(SetReturnURLRequestType SetReturnURLRequest, object userState) {
            if ((this.SetReturnURLOperationCompleted == null)) {
                this.SetReturnURLOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetReturnURLOperationCompleted);
            }
            this.InvokeAsync("SetReturnURL", new object[] {
                        SetReturnURLRequest}, this.SetReturnURLOperationCompleted, userState);
        }
        
        private void OnSetReturnURLOperationCompleted(object arg) {
            if ((this.SetReturnURLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetReturnURLCompleted(this, new SetReturnURLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
