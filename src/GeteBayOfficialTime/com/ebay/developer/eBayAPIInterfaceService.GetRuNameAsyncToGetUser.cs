/*
 * Wraps a series of SOAP operations on a partial web service client, each built the same way: a
 * synchronous method that sends one request object through the inherited Invoke and casts the
 * first result, two Async overloads that start the same call through InvokeAsync, and a private
 * handler that turns the completion into a typed Completed event. Each operation's async path
 * keeps one SendOrPostCallback field, created on the first async call and reused after that.
 * Control runs from an Async method into InvokeAsync, which later calls the cached callback with
 * an InvokeCompletedEventArgs. The handler copies that object's results, error, cancellation flag
 * and user state into the operation's own event-args type and raises the matching event. Every
 * synchronous method carries a SoapHeader for RequesterCredentials in both directions, so that
 * member should be set before a call and may be replaced by the header in the response.
 */
using System.Threading;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace GeteBayOfficialTime.com.ebay.developer
{
    public partial class eBayAPIInterfaceService
    {
        /// <summary>
        /// Starts a GetRuName call and returns without waiting for the reply. userState is passed
        /// unchanged into the completion event's UserState, so a caller running several calls at
        /// once can tell their completions apart. The result arrives only through
        /// GetRuNameCompleted, by way of OnGetRuNameOperationCompleted.
        /// </summary>
        public void GetRuNameAsync(GetRuNameRequestType GetRuNameRequest, object userState)
        {
            // The callback delegate is built only on the first async call and stored in the field,
            // so later calls reuse that instance instead of allocating a new one per request.
            if (this.GetRuNameOperationCompleted == null)
            {
                // The delegate points at the private handler below, and InvokeAsync later calls it
                // with an InvokeCompletedEventArgs as its object argument.
                this.GetRuNameOperationCompleted = new SendOrPostCallback(this.OnGetRuNameOperationCompleted);
            }
            // The string names the SOAP method whose metadata Invoke and InvokeAsync look up on
            // this class, so renaming a method without updating its string breaks the lookup. The
            // request goes in a one-element array because each operation takes exactly one bare
            // parameter.
            this.InvokeAsync("GetRuName", new object[] { GetRuNameRequest }, this.GetRuNameOperationCompleted, userState);
        }

        private void OnGetRuNameOperationCompleted(object arg)
        {
            // When GetRuNameCompleted is null the completion is dropped. The response, and any error it carried,
            // is then never surfaced, so no exception escapes from here.
            if (this.GetRuNameCompleted != null)
            {
                // This cast expects the completion args that InvokeAsync supplies. Any other
                // object passed here throws InvalidCastException.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The whole Results array is passed on, not just its first element. Error and
                // Cancelled are copied as they are, so a failed call still raises the event, with
                // the failure reported in the args instead of being thrown.
                this.GetRuNameCompleted(this, new GetRuNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// SoapHeader binds the RequesterCredentials member: with InOut it is written into the
        /// request header and, when the response carries that header, read back into the same
        /// member. Literal use with Bare style makes the request object itself the body element
        /// instead of wrapping it in an element named after the operation.
        /// </summary>
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetSearchResultsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSearchResultsResponseType GetSearchResults([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSearchResultsRequestType GetSearchResultsRequest)
        {
            // Invoke blocks the calling thread until the reply is parsed. A SOAP fault or a
            // transport failure comes out of this line as an exception, not as a returned value.
            object[] results = this.Invoke("GetSearchResults", new object[] { GetSearchResultsRequest });
            // Invoke returns an array whose first slot holds the deserialized return value. The
            // cast throws InvalidCastException if that slot holds a different type.
            return (GetSearchResultsResponseType)results[0];
        }

        /// <summary>
        /// Convenience overload that passes null as userState, so the completion event carries no
        /// caller token.
        /// </summary>
        public void GetSearchResultsAsync(GetSearchResultsRequestType GetSearchResultsRequest)
        {
            this.GetSearchResultsAsync(GetSearchResultsRequest, null);
        }

        /// <summary>
        /// Follows the same lazy-callback pattern as GetRuNameAsync, using this operation's own
        /// field.
        /// </summary>
        public void GetSearchResultsAsync(GetSearchResultsRequestType GetSearchResultsRequest, object userState)
        {
            // The null check and assignment must come before InvokeAsync, because InvokeAsync
            // receives the field's current value. If the order were reversed, the first call would
            // hand it a null callback.
            if (this.GetSearchResultsOperationCompleted == null)
            {
                this.GetSearchResultsOperationCompleted = new SendOrPostCallback(this.OnGetSearchResultsOperationCompleted);
            }
            // The operation name here must agree with the one passed to Invoke in
            // GetSearchResults, because both calls resolve the same method metadata by that
            // string.
            this.InvokeAsync("GetSearchResults", new object[] { GetSearchResultsRequest }, this.GetSearchResultsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSearchResults. When GetSearchResultsCompleted is null the outcome is discarded, including any
        /// error.
        /// </summary>
        private void OnGetSearchResultsOperationCompleted(object arg)
        {
            // The subscriber check comes before the cast, so with no subscriber the argument is
            // never inspected.
            if (this.GetSearchResultsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The event is raised with this client as sender. A failed or cancelled call also
                // reaches this point, so subscribers should look at Error and Cancelled before
                // using the result.
                this.GetSearchResultsCompleted(this, new GetSearchResultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The parameter's XmlElement sets only a namespace, so the request element takes its name
        /// from the parameter, GetSearchResultsExpressRequest. The return XmlElement names the
        /// response element that the serializer reads from the body.
        /// </summary>
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetSearchResultsExpressResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSearchResultsExpressResponseType GetSearchResultsExpress([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSearchResultsExpressRequestType GetSearchResultsExpressRequest)
        {
            // Synchronous counterpart of GetSearchResultsExpressAsync. It holds the calling thread
            // for the whole round trip.
            object[] results = this.Invoke("GetSearchResultsExpress", new object[] { GetSearchResultsExpressRequest });
            return (GetSearchResultsExpressResponseType)results[0];
        }

        public void GetSearchResultsExpressAsync(GetSearchResultsExpressRequestType GetSearchResultsExpressRequest)
        {
            // Delegates to the two-argument overload with a null token, so the one-argument
            // overload keeps no setup of its own.
            this.GetSearchResultsExpressAsync(GetSearchResultsExpressRequest, null);
        }

        public void GetSearchResultsExpressAsync(GetSearchResultsExpressRequestType GetSearchResultsExpressRequest, object userState)
        {
            // The callback for this operation is created once per client instance and then reused
            // by every later GetSearchResultsExpressAsync call.
            if (this.GetSearchResultsExpressOperationCompleted == null)
            {
                this.GetSearchResultsExpressOperationCompleted = new SendOrPostCallback(this.OnGetSearchResultsExpressOperationCompleted);
            }
            this.InvokeAsync("GetSearchResultsExpress", new object[] { GetSearchResultsExpressRequest }, this.GetSearchResultsExpressOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSearchResultsExpress. When GetSearchResultsExpressCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSearchResultsExpressOperationCompleted(object arg)
        {
            if (this.GetSearchResultsExpressCompleted != null)
            {
                // Results, Error, Cancelled and UserState are forwarded in this order to the typed
                // args constructor.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetSearchResultsExpressCompleted(this, new GetSearchResultsExpressCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The attribute order here differs from GetSearchResults, but C# gives attribute order no
        /// meaning, so the SOAP binding is the same.
        /// </summary>
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetSellerEventsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSellerEventsResponseType GetSellerEvents([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSellerEventsRequestType GetSellerEventsRequest)
        {
            // Any change the response header makes to RequesterCredentials is visible once this
            // call returns, before the result is cast.
            object[] results = this.Invoke("GetSellerEvents", new object[] { GetSellerEventsRequest });
            return (GetSellerEventsResponseType)results[0];
        }

        public void GetSellerEventsAsync(GetSellerEventsRequestType GetSellerEventsRequest)
        {
            this.GetSellerEventsAsync(GetSellerEventsRequest, null);
        }

        /// <summary>
        /// Example: GetSellerEventsAsync(a) and then GetSellerEventsAsync(b, "x") create the
        /// callback on the first call and reuse it on the second. Each completion raises
        /// GetSellerEventsCompleted once, the first with UserState null and the second with "x".
        /// </summary>
        public void GetSellerEventsAsync(GetSellerEventsRequestType GetSellerEventsRequest, object userState)
        {
            if (this.GetSellerEventsOperationCompleted == null)
            {
                this.GetSellerEventsOperationCompleted = new SendOrPostCallback(this.OnGetSellerEventsOperationCompleted);
            }
            this.InvokeAsync("GetSellerEvents", new object[] { GetSellerEventsRequest }, this.GetSellerEventsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSellerEvents. When GetSellerEventsCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSellerEventsOperationCompleted(object arg)
        {
            if (this.GetSellerEventsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The sender is the client instance, so a handler shared across operations can use
                // the args type to tell them apart.
                this.GetSellerEventsCompleted(this, new GetSellerEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetSellerListResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSellerListResponseType GetSellerList([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSellerListRequestType GetSellerListRequest)
        {
            // The request travels as the only element of the parameter array, matching the Bare
            // parameter style declared above.
            object[] results = this.Invoke("GetSellerList", new object[] { GetSellerListRequest });
            return (GetSellerListResponseType)results[0];
        }

        public void GetSellerListAsync(GetSellerListRequestType GetSellerListRequest)
        {
            // With a null userState, subscribers of GetSellerListCompleted cannot tell overlapping
            // calls apart by UserState.
            this.GetSellerListAsync(GetSellerListRequest, null);
        }

        public void GetSellerListAsync(GetSellerListRequestType GetSellerListRequest, object userState)
        {
            // The check and assignment run before InvokeAsync so that even the first call passes a
            // real callback.
            if (this.GetSellerListOperationCompleted == null)
            {
                this.GetSellerListOperationCompleted = new SendOrPostCallback(this.OnGetSellerListOperationCompleted);
            }
            this.InvokeAsync("GetSellerList", new object[] { GetSellerListRequest }, this.GetSellerListOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSellerList. When GetSellerListCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSellerListOperationCompleted(object arg)
        {
            if (this.GetSellerListCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Cancelled is copied through unchanged, so a cancelled request still raises this
                // event with its flag set.
                this.GetSellerListCompleted(this, new GetSellerListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetSellerPaymentsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSellerPaymentsResponseType GetSellerPayments([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSellerPaymentsRequestType GetSellerPaymentsRequest)
        {
            // Exceptions from the exchange, such as a SOAP fault, propagate straight to the caller
            // of GetSellerPayments.
            object[] results = this.Invoke("GetSellerPayments", new object[] { GetSellerPaymentsRequest });
            return (GetSellerPaymentsResponseType)results[0];
        }

        public void GetSellerPaymentsAsync(GetSellerPaymentsRequestType GetSellerPaymentsRequest)
        {
            this.GetSellerPaymentsAsync(GetSellerPaymentsRequest, null);
        }

        /// <summary>
        /// Nothing is sent until InvokeAsync runs. The setup before it only makes sure the
        /// completion has a handler to call.
        /// </summary>
        public void GetSellerPaymentsAsync(GetSellerPaymentsRequestType GetSellerPaymentsRequest, object userState)
        {
            if (this.GetSellerPaymentsOperationCompleted == null)
            {
                this.GetSellerPaymentsOperationCompleted = new SendOrPostCallback(this.OnGetSellerPaymentsOperationCompleted);
            }
            this.InvokeAsync("GetSellerPayments", new object[] { GetSellerPaymentsRequest }, this.GetSellerPaymentsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSellerPayments. When GetSellerPaymentsCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSellerPaymentsOperationCompleted(object arg)
        {
            if (this.GetSellerPaymentsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The error from the async call reaches subscribers only through these args and is
                // never rethrown here.
                this.GetSellerPaymentsCompleted(this, new GetSellerPaymentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetSellerTransactionsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSellerTransactionsResponseType GetSellerTransactions([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSellerTransactionsRequestType GetSellerTransactionsRequest)
        {
            // The same request and response pattern as the other synchronous operations, differing
            // only in the name string and the types.
            object[] results = this.Invoke("GetSellerTransactions", new object[] { GetSellerTransactionsRequest });
            // The cast succeeds only when the deserialized first result is a
            // GetSellerTransactionsResponseType or null.
            return (GetSellerTransactionsResponseType)results[0];
        }

        public void GetSellerTransactionsAsync(GetSellerTransactionsRequestType GetSellerTransactionsRequest)
        {
            this.GetSellerTransactionsAsync(GetSellerTransactionsRequest, null);
        }

        public void GetSellerTransactionsAsync(GetSellerTransactionsRequestType GetSellerTransactionsRequest, object userState)
        {
            if (this.GetSellerTransactionsOperationCompleted == null)
            {
                this.GetSellerTransactionsOperationCompleted = new SendOrPostCallback(this.OnGetSellerTransactionsOperationCompleted);
            }
            // The callback field is read after the possible assignment above, so it is never null
            // at this point on any call.
            this.InvokeAsync("GetSellerTransactions", new object[] { GetSellerTransactionsRequest }, this.GetSellerTransactionsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSellerTransactions. When GetSellerTransactionsCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSellerTransactionsOperationCompleted(object arg)
        {
            if (this.GetSellerTransactionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The completion is turned into a typed event only when at least one subscriber is
                // attached.
                this.GetSellerTransactionsCompleted(this, new GetSellerTransactionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetShippingDiscountProfilesResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetShippingDiscountProfilesResponseType GetShippingDiscountProfiles([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetShippingDiscountProfilesRequestType GetShippingDiscountProfilesRequest)
        {
            // The name string, the method name and the response element name all use
            // GetShippingDiscountProfiles. Changing one without the others breaks serialization or
            // the method lookup.
            object[] results = this.Invoke("GetShippingDiscountProfiles", new object[] { GetShippingDiscountProfilesRequest });
            return (GetShippingDiscountProfilesResponseType)results[0];
        }

        public void GetShippingDiscountProfilesAsync(GetShippingDiscountProfilesRequestType GetShippingDiscountProfilesRequest)
        {
            this.GetShippingDiscountProfilesAsync(GetShippingDiscountProfilesRequest, null);
        }

        /// <summary>
        /// Keeps the caller's userState so the completion can be matched to this particular
        /// request.
        /// </summary>
        public void GetShippingDiscountProfilesAsync(GetShippingDiscountProfilesRequestType GetShippingDiscountProfilesRequest, object userState)
        {
            if (this.GetShippingDiscountProfilesOperationCompleted == null)
            {
                this.GetShippingDiscountProfilesOperationCompleted = new SendOrPostCallback(this.OnGetShippingDiscountProfilesOperationCompleted);
            }
            this.InvokeAsync("GetShippingDiscountProfiles", new object[] { GetShippingDiscountProfilesRequest }, this.GetShippingDiscountProfilesOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetShippingDiscountProfiles. When GetShippingDiscountProfilesCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetShippingDiscountProfilesOperationCompleted(object arg)
        {
            if (this.GetShippingDiscountProfilesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The typed args object is built fresh for each completion, so subscribers never
                // share args between calls.
                this.GetShippingDiscountProfilesCompleted(this, new GetShippingDiscountProfilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetStoreResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetStoreResponseType GetStore([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetStoreRequestType GetStoreRequest)
        {
            // Blocks until GetStore returns. Use GetStoreAsync to keep the calling thread free.
            object[] results = this.Invoke("GetStore", new object[] { GetStoreRequest });
            return (GetStoreResponseType)results[0];
        }

        public void GetStoreAsync(GetStoreRequestType GetStoreRequest)
        {
            this.GetStoreAsync(GetStoreRequest, null);
        }

        /// <summary>
        /// Each call posts a separate request. Two calls in a row raise GetStoreCompleted twice,
        /// once for each request, in whatever order the replies finish.
        /// </summary>
        public void GetStoreAsync(GetStoreRequestType GetStoreRequest, object userState)
        {
            if (this.GetStoreOperationCompleted == null)
            {
                this.GetStoreOperationCompleted = new SendOrPostCallback(this.OnGetStoreOperationCompleted);
            }
            this.InvokeAsync("GetStore", new object[] { GetStoreRequest }, this.GetStoreOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetStore. When GetStoreCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetStoreOperationCompleted(object arg)
        {
            if (this.GetStoreCompleted != null)
            {
                // The arg object comes from InvokeAsync's own completion path, which is why the
                // direct cast is used.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStoreCompleted(this, new GetStoreCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetStoreCategoryUpdateStatusResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetStoreCategoryUpdateStatusResponseType GetStoreCategoryUpdateStatus([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetStoreCategoryUpdateStatusRequestType GetStoreCategoryUpdateStatusRequest)
        {
            // Invoke serializes the request according to the Literal, Bare binding declared above
            // and returns the parsed body as an object array.
            object[] results = this.Invoke("GetStoreCategoryUpdateStatus", new object[] { GetStoreCategoryUpdateStatusRequest });
            return (GetStoreCategoryUpdateStatusResponseType)results[0];
        }

        public void GetStoreCategoryUpdateStatusAsync(GetStoreCategoryUpdateStatusRequestType GetStoreCategoryUpdateStatusRequest)
        {
            this.GetStoreCategoryUpdateStatusAsync(GetStoreCategoryUpdateStatusRequest, null);
        }

        public void GetStoreCategoryUpdateStatusAsync(GetStoreCategoryUpdateStatusRequestType GetStoreCategoryUpdateStatusRequest, object userState)
        {
            if (this.GetStoreCategoryUpdateStatusOperationCompleted == null)
            {
                this.GetStoreCategoryUpdateStatusOperationCompleted = new SendOrPostCallback(this.OnGetStoreCategoryUpdateStatusOperationCompleted);
            }
            // InvokeAsync returns at once, and the completion later runs through the cached
            // callback.
            this.InvokeAsync("GetStoreCategoryUpdateStatus", new object[] { GetStoreCategoryUpdateStatusRequest }, this.GetStoreCategoryUpdateStatusOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetStoreCategoryUpdateStatus. When GetStoreCategoryUpdateStatusCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetStoreCategoryUpdateStatusOperationCompleted(object arg)
        {
            if (this.GetStoreCategoryUpdateStatusCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Raises GetStoreCategoryUpdateStatusCompleted with the copied completion data.
                // The check above guarantees the delegate is not null here.
                this.GetStoreCategoryUpdateStatusCompleted(this, new GetStoreCategoryUpdateStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetStoreCustomPageResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetStoreCustomPageResponseType GetStoreCustomPage([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetStoreCustomPageRequestType GetStoreCustomPageRequest)
        {
            // Sends RequesterCredentials as a header on this call, because the method carries the
            // InOut SoapHeader attribute.
            object[] results = this.Invoke("GetStoreCustomPage", new object[] { GetStoreCustomPageRequest });
            return (GetStoreCustomPageResponseType)results[0];
        }

        public void GetStoreCustomPageAsync(GetStoreCustomPageRequestType GetStoreCustomPageRequest)
        {
            this.GetStoreCustomPageAsync(GetStoreCustomPageRequest, null);
        }

        public void GetStoreCustomPageAsync(GetStoreCustomPageRequestType GetStoreCustomPageRequest, object userState)
        {
            // The field stays null until the first async call on this client, and the first call
            // creates the callback.
            if (this.GetStoreCustomPageOperationCompleted == null)
            {
                this.GetStoreCustomPageOperationCompleted = new SendOrPostCallback(this.OnGetStoreCustomPageOperationCompleted);
            }
            this.InvokeAsync("GetStoreCustomPage", new object[] { GetStoreCustomPageRequest }, this.GetStoreCustomPageOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetStoreCustomPage. When GetStoreCustomPageCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetStoreCustomPageOperationCompleted(object arg)
        {
            if (this.GetStoreCustomPageCompleted != null)
            {
                // The cast is done only after a subscriber is confirmed, so an unhandled
                // completion costs nothing beyond the check.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStoreCustomPageCompleted(this, new GetStoreCustomPageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetStoreOptionsResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetStoreOptionsResponseType GetStoreOptions([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetStoreOptionsRequestType GetStoreOptionsRequest)
        {
            object[] results = this.Invoke("GetStoreOptions", new object[] { GetStoreOptionsRequest });
            // Returns the first and only result of GetStoreOptions after casting it to its
            // response type.
            return (GetStoreOptionsResponseType)results[0];
        }

        public void GetStoreOptionsAsync(GetStoreOptionsRequestType GetStoreOptionsRequest)
        {
            this.GetStoreOptionsAsync(GetStoreOptionsRequest, null);
        }

        /// <summary>
        /// Goes through the same setup, call and completion steps as the other two-argument Async
        /// overloads.
        /// </summary>
        public void GetStoreOptionsAsync(GetStoreOptionsRequestType GetStoreOptionsRequest, object userState)
        {
            if (this.GetStoreOptionsOperationCompleted == null)
            {
                this.GetStoreOptionsOperationCompleted = new SendOrPostCallback(this.OnGetStoreOptionsOperationCompleted);
            }
            this.InvokeAsync("GetStoreOptions", new object[] { GetStoreOptionsRequest }, this.GetStoreOptionsOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetStoreOptions. When GetStoreOptionsCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetStoreOptionsOperationCompleted(object arg)
        {
            if (this.GetStoreOptionsCompleted != null)
            {
                // The InvokeCompletedEventArgs supplies all four values passed to the typed args
                // below.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetStoreOptionsCompleted(this, new GetStoreOptionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetStorePreferencesResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetStorePreferencesResponseType GetStorePreferences([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetStorePreferencesRequestType GetStorePreferencesRequest)
        {
            // The request element takes its namespace from the parameter's XmlElement attribute,
            // because the Bare style sends the parameter as the body element.
            object[] results = this.Invoke("GetStorePreferences", new object[] { GetStorePreferencesRequest });
            return (GetStorePreferencesResponseType)results[0];
        }

        public void GetStorePreferencesAsync(GetStorePreferencesRequestType GetStorePreferencesRequest)
        {
            this.GetStorePreferencesAsync(GetStorePreferencesRequest, null);
        }

        public void GetStorePreferencesAsync(GetStorePreferencesRequestType GetStorePreferencesRequest, object userState)
        {
            // The callback is created once here and reused by every later GetStorePreferencesAsync
            // call on the same client.
            if (this.GetStorePreferencesOperationCompleted == null)
            {
                this.GetStorePreferencesOperationCompleted = new SendOrPostCallback(this.OnGetStorePreferencesOperationCompleted);
            }
            this.InvokeAsync("GetStorePreferences", new object[] { GetStorePreferencesRequest }, this.GetStorePreferencesOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetStorePreferences. When GetStorePreferencesCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetStorePreferencesOperationCompleted(object arg)
        {
            if (this.GetStorePreferencesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // A failure is delivered through Error in the typed args and is not thrown to the
                // subscriber.
                this.GetStorePreferencesCompleted(this, new GetStorePreferencesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetSuggestedCategoriesResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetSuggestedCategoriesResponseType GetSuggestedCategories([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetSuggestedCategoriesRequestType GetSuggestedCategoriesRequest)
        {
            // The response must deserialize as GetSuggestedCategoriesResponse. Otherwise the cast
            // on the next line fails.
            object[] results = this.Invoke("GetSuggestedCategories", new object[] { GetSuggestedCategoriesRequest });
            return (GetSuggestedCategoriesResponseType)results[0];
        }

        public void GetSuggestedCategoriesAsync(GetSuggestedCategoriesRequestType GetSuggestedCategoriesRequest)
        {
            this.GetSuggestedCategoriesAsync(GetSuggestedCategoriesRequest, null);
        }

        /// <summary>
        /// userState only passes through to the completion and does not affect the request that is
        /// sent.
        /// </summary>
        public void GetSuggestedCategoriesAsync(GetSuggestedCategoriesRequestType GetSuggestedCategoriesRequest, object userState)
        {
            if (this.GetSuggestedCategoriesOperationCompleted == null)
            {
                this.GetSuggestedCategoriesOperationCompleted = new SendOrPostCallback(this.OnGetSuggestedCategoriesOperationCompleted);
            }
            this.InvokeAsync("GetSuggestedCategories", new object[] { GetSuggestedCategoriesRequest }, this.GetSuggestedCategoriesOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetSuggestedCategories. When GetSuggestedCategoriesCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetSuggestedCategoriesOperationCompleted(object arg)
        {
            if (this.GetSuggestedCategoriesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // All four completion values are copied as they are into
                // GetSuggestedCategoriesCompletedEventArgs.
                this.GetSuggestedCategoriesCompleted(this, new GetSuggestedCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [return: XmlElement("GetTaxTableResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetTaxTableResponseType GetTaxTable([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetTaxTableRequestType GetTaxTableRequest)
        {
            // Blocks for the whole call. The response header may update RequesterCredentials
            // before this returns.
            object[] results = this.Invoke("GetTaxTable", new object[] { GetTaxTableRequest });
            return (GetTaxTableResponseType)results[0];
        }

        public void GetTaxTableAsync(GetTaxTableRequestType GetTaxTableRequest)
        {
            this.GetTaxTableAsync(GetTaxTableRequest, null);
        }

        /// <summary>
        /// Before InvokeAsync runs, the callback is created if needed, so the completion always has
        /// a target.
        /// </summary>
        public void GetTaxTableAsync(GetTaxTableRequestType GetTaxTableRequest, object userState)
        {
            if (this.GetTaxTableOperationCompleted == null)
            {
                this.GetTaxTableOperationCompleted = new SendOrPostCallback(this.OnGetTaxTableOperationCompleted);
            }
            this.InvokeAsync("GetTaxTable", new object[] { GetTaxTableRequest }, this.GetTaxTableOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetTaxTable. When GetTaxTableCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetTaxTableOperationCompleted(object arg)
        {
            if (this.GetTaxTableCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The event fires only for subscribers attached at the moment the completion runs,
                // because the check above reads the event at that time.
                this.GetTaxTableCompleted(this, new GetTaxTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Same binding as the other operations: literal bare body, RequesterCredentials header
        /// sent and read back, and a response element named after the operation.
        /// </summary>
        [SoapHeader("RequesterCredentials", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("GetUserResponse", Namespace = "urn:ebay:apis:eBLBaseComponents")]
        public GetUserResponseType GetUser([XmlElement(Namespace = "urn:ebay:apis:eBLBaseComponents")] GetUserRequestType GetUserRequest)
        {
            // GetUser blocks until the reply is parsed, and exceptions from the exchange reach the
            // caller unchanged.
            object[] results = this.Invoke("GetUser", new object[] { GetUserRequest });
            return (GetUserResponseType)results[0];
        }

        public void GetUserAsync(GetUserRequestType GetUserRequest)
        {
            // Calls the two-argument overload with null, so GetUserCompleted later reports a null
            // UserState.
            this.GetUserAsync(GetUserRequest, null);
        }

        /// <summary>
        /// Starts GetUser without blocking. The result, error or cancellation flag arrives only
        /// through GetUserCompleted.
        /// </summary>
        public void GetUserAsync(GetUserRequestType GetUserRequest, object userState)
        {
            if (this.GetUserOperationCompleted == null)
            {
                this.GetUserOperationCompleted = new SendOrPostCallback(this.OnGetUserOperationCompleted);
            }
            this.InvokeAsync("GetUser", new object[] { GetUserRequest }, this.GetUserOperationCompleted, userState);
        }

        /// <summary>
        /// Completion for GetUser. When GetUserCompleted is null the outcome is discarded.
        /// </summary>
        private void OnGetUserOperationCompleted(object arg)
        {
            if (this.GetUserCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Raises GetUserCompleted with this client as sender and the copied completion
                // data as args.
                this.GetUserCompleted(this, new GetUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
