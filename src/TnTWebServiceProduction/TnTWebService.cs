namespace TnTWebServiceProduction {

    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TTWSBinding", Namespace="http://neptune.alliedexpress.com.au/ttws-ejb")]
    public class TnTWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback cancelJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback cancelPendingJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback chargeJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback dispatchPendingJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getAccountDefaultsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getChargedJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getDispatchedJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getIntranetJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getJobAsXMLOperationCompleted;
        
        private System.Threading.SendOrPostCallback getJobDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback getPendingJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback hideJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback savePendingJobOperationCompleted;
        
        private System.Threading.SendOrPostCallback setNoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback validateBookingOperationCompleted;
        
        private System.Threading.SendOrPostCallback validateClientOperationCompleted;
        
        public TnTWebService() {
            string urlSetting = System.Configuration.ConfigurationManager.AppSettings["TnTWebServiceUrl"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://neptune.alliedexpress.com.au:8080/ttws-ejb/TTWS";
            }
        }
        
        public event cancelJobCompletedEventHandler cancelJobCompleted;
        
        public event cancelPendingJobCompletedEventHandler cancelPendingJobCompleted;
        
        public event chargeJobsCompletedEventHandler chargeJobsCompleted;
        
        public event dispatchPendingJobsCompletedEventHandler dispatchPendingJobsCompleted;
        
        public event getAccountDefaultsCompletedEventHandler getAccountDefaultsCompleted;
        
        public event getChargedJobsCompletedEventHandler getChargedJobsCompleted;
        
        public event getDispatchedJobsCompletedEventHandler getDispatchedJobsCompleted;
        
        public event getIntranetJobsCompletedEventHandler getIntranetJobsCompleted;
        
        public event getJobAsXMLCompletedEventHandler getJobAsXMLCompleted;
        
        public event getJobDetailsCompletedEventHandler getJobDetailsCompleted;
        
        public event getPendingJobsCompletedEventHandler getPendingJobsCompleted;
        
        public event hideJobsCompletedEventHandler hideJobsCompleted;
        
        public event savePendingJobCompletedEventHandler savePendingJobCompleted;
        
        public event setNoteCompletedEventHandler setNoteCompleted;
        
        public event validateBookingCompletedEventHandler validateBookingCompleted;
        
        public event validateClientCompletedEventHandler validateClientCompleted;
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void cancelJob(string String_1, int int_2, string String_3, string String_4) {
            this.Invoke("cancelJob", new object[] {
                        String_1,
                        int_2,
                        String_3,
                        String_4});
        }
        
        public System.IAsyncResult BegincancelJob(string String_1, int int_2, string String_3, string String_4, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("cancelJob", new object[] {
                        String_1,
                        int_2,
                        String_3,
                        String_4}, callback, asyncState);
        }
        
        public void EndcancelJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void cancelJobAsync(string String_1, int int_2, string String_3, string String_4) {
            this.cancelJobAsync(String_1, int_2, String_3, String_4, null);
        }
        
        public void cancelJobAsync(string String_1, int int_2, string String_3, string String_4, object userState) {
            if ((this.cancelJobOperationCompleted == null)) {
                this.cancelJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelJobOperationCompleted);
            }
            this.InvokeAsync("cancelJob", new object[] {
                        String_1,
                        int_2,
                        String_3,
                        String_4}, this.cancelJobOperationCompleted, userState);
        }
        
        private void OncancelJobOperationCompleted(object arg) {
            if ((this.cancelJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void cancelPendingJob(string String_1, int int_2) {
            this.Invoke("cancelPendingJob", new object[] {
                        String_1,
                        int_2});
        }
        
        public System.IAsyncResult BegincancelPendingJob(string String_1, int int_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("cancelPendingJob", new object[] {
                        String_1,
                        int_2}, callback, asyncState);
        }
        
        public void EndcancelPendingJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void cancelPendingJobAsync(string String_1, int int_2) {
            this.cancelPendingJobAsync(String_1, int_2, null);
        }
        
        public void cancelPendingJobAsync(string String_1, int int_2, object userState) {
            if ((this.cancelPendingJobOperationCompleted == null)) {
                this.cancelPendingJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OncancelPendingJobOperationCompleted);
            }
            this.InvokeAsync("cancelPendingJob", new object[] {
                        String_1,
                        int_2}, this.cancelPendingJobOperationCompleted, userState);
        }
        
        private void OncancelPendingJobOperationCompleted(object arg) {
            if ((this.cancelPendingJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelPendingJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void chargeJobs(string String_1, [System.Xml.Serialization.XmlArrayItemAttribute("jobIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] int[] JobIds_2) {
            this.Invoke("chargeJobs", new object[] {
                        String_1,
                        JobIds_2});
        }
        
        public System.IAsyncResult BeginchargeJobs(string String_1, int[] JobIds_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("chargeJobs", new object[] {
                        String_1,
                        JobIds_2}, callback, asyncState);
        }
        
        public void EndchargeJobs(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void chargeJobsAsync(string String_1, int[] JobIds_2) {
            this.chargeJobsAsync(String_1, JobIds_2, null);
        }
        
        public void chargeJobsAsync(string String_1, int[] JobIds_2, object userState) {
            if ((this.chargeJobsOperationCompleted == null)) {
                this.chargeJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnchargeJobsOperationCompleted);
            }
            this.InvokeAsync("chargeJobs", new object[] {
                        String_1,
                        JobIds_2}, this.chargeJobsOperationCompleted, userState);
        }
        
        private void OnchargeJobsOperationCompleted(object arg) {
            if ((this.chargeJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.chargeJobsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        public Job[] dispatchPendingJobs(string String_1, [System.Xml.Serialization.XmlArrayItemAttribute("jobIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] int[] JobIds_2) {
            object[] results = this.Invoke("dispatchPendingJobs", new object[] {
                        String_1,
                        JobIds_2});
            return ((Job[])(results[0]));
        }
        
        public System.IAsyncResult BegindispatchPendingJobs(string String_1, int[] JobIds_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("dispatchPendingJobs", new object[] {
                        String_1,
                        JobIds_2}, callback, asyncState);
        }
        
        public Job[] EnddispatchPendingJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job[])(results[0]));
        }
        
        public void dispatchPendingJobsAsync(string String_1, int[] JobIds_2) {
            this.dispatchPendingJobsAsync(String_1, JobIds_2, null);
        }
        
        public void dispatchPendingJobsAsync(string String_1, int[] JobIds_2, object userState) {
            if ((this.dispatchPendingJobsOperationCompleted == null)) {
                this.dispatchPendingJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OndispatchPendingJobsOperationCompleted);
            }
            this.InvokeAsync("dispatchPendingJobs", new object[] {
                        String_1,
                        JobIds_2}, this.dispatchPendingJobsOperationCompleted, userState);
        }
        
        private void OndispatchPendingJobsOperationCompleted(object arg) {
            if ((this.dispatchPendingJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dispatchPendingJobsCompleted(this, new dispatchPendingJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public Account getAccountDefaults(string String_1, string String_2, string String_3, string String_4) {
            object[] results = this.Invoke("getAccountDefaults", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4});
            return ((Account)(results[0]));
        }
        
        public System.IAsyncResult BegingetAccountDefaults(string String_1, string String_2, string String_3, string String_4, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getAccountDefaults", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4}, callback, asyncState);
        }
        
        public Account EndgetAccountDefaults(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Account)(results[0]));
        }
        
        public void getAccountDefaultsAsync(string String_1, string String_2, string String_3, string String_4) {
            this.getAccountDefaultsAsync(String_1, String_2, String_3, String_4, null);
        }
        
        public void getAccountDefaultsAsync(string String_1, string String_2, string String_3, string String_4, object userState) {
            if ((this.getAccountDefaultsOperationCompleted == null)) {
                this.getAccountDefaultsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetAccountDefaultsOperationCompleted);
            }
            this.InvokeAsync("getAccountDefaults", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4}, this.getAccountDefaultsOperationCompleted, userState);
        }
        
        private void OngetAccountDefaultsOperationCompleted(object arg) {
            if ((this.getAccountDefaultsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getAccountDefaultsCompleted(this, new getAccountDefaultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Job[] getChargedJobs(string String_1, Account Account_2) {
            object[] results = this.Invoke("getChargedJobs", new object[] {
                        String_1,
                        Account_2});
            return ((Job[])(results[0]));
        }
        
        public System.IAsyncResult BegingetChargedJobs(string String_1, Account Account_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getChargedJobs", new object[] {
                        String_1,
                        Account_2}, callback, asyncState);
        }
        
        public Job[] EndgetChargedJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job[])(results[0]));
        }
        
        public void getChargedJobsAsync(string String_1, Account Account_2) {
            this.getChargedJobsAsync(String_1, Account_2, null);
        }
        
        public void getChargedJobsAsync(string String_1, Account Account_2, object userState) {
            if ((this.getChargedJobsOperationCompleted == null)) {
                this.getChargedJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetChargedJobsOperationCompleted);
            }
            this.InvokeAsync("getChargedJobs", new object[] {
                        String_1,
                        Account_2}, this.getChargedJobsOperationCompleted, userState);
        }
        
        private void OngetChargedJobsOperationCompleted(object arg) {
            if ((this.getChargedJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getChargedJobsCompleted(this, new getChargedJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        public Job[] getDispatchedJobs(string String_1, Account Account_2) {
            object[] results = this.Invoke("getDispatchedJobs", new object[] {
                        String_1,
                        Account_2});
            return ((Job[])(results[0]));
        }
        
        public System.IAsyncResult BegingetDispatchedJobs(string String_1, Account Account_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDispatchedJobs", new object[] {
                        String_1,
                        Account_2}, callback, asyncState);
        }
        
        public Job[] EndgetDispatchedJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job[])(results[0]));
        }
        
        public void getDispatchedJobsAsync(string String_1, Account Account_2) {
            this.getDispatchedJobsAsync(String_1, Account_2, null);
        }
        
        public void getDispatchedJobsAsync(string String_1, Account Account_2, object userState) {
            if ((this.getDispatchedJobsOperationCompleted == null)) {
                this.getDispatchedJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDispatchedJobsOperationCompleted);
            }
            this.InvokeAsync("getDispatchedJobs", new object[] {
                        String_1,
                        Account_2}, this.getDispatchedJobsOperationCompleted, userState);
        }
        
        private void OngetDispatchedJobsOperationCompleted(object arg) {
            if ((this.getDispatchedJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getDispatchedJobsCompleted(this, new getDispatchedJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Job[] getIntranetJobs(string String_1, string String_2, string String_3, string String_4, string String_5) {
            object[] results = this.Invoke("getIntranetJobs", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5});
            return ((Job[])(results[0]));
        }
        
        public System.IAsyncResult BegingetIntranetJobs(string String_1, string String_2, string String_3, string String_4, string String_5, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getIntranetJobs", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5}, callback, asyncState);
        }
        
        public Job[] EndgetIntranetJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job[])(results[0]));
        }
        
        public void getIntranetJobsAsync(string String_1, string String_2, string String_3, string String_4, string String_5) {
            this.getIntranetJobsAsync(String_1, String_2, String_3, String_4, String_5, null);
        }
        
        public void getIntranetJobsAsync(string String_1, string String_2, string String_3, string String_4, string String_5, object userState) {
            if ((this.getIntranetJobsOperationCompleted == null)) {
                this.getIntranetJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetIntranetJobsOperationCompleted);
            }
            this.InvokeAsync("getIntranetJobs", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5}, this.getIntranetJobsOperationCompleted, userState);
        }
        
        private void OngetIntranetJobsOperationCompleted(object arg) {
            if ((this.getIntranetJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getIntranetJobsCompleted(this, new getIntranetJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public string getJobAsXML(string String_1, string String_2, string String_3, string String_4) {
            object[] results = this.Invoke("getJobAsXML", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BegingetJobAsXML(string String_1, string String_2, string String_3, string String_4, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getJobAsXML", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4}, callback, asyncState);
        }
        
        public string EndgetJobAsXML(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void getJobAsXMLAsync(string String_1, string String_2, string String_3, string String_4) {
            this.getJobAsXMLAsync(String_1, String_2, String_3, String_4, null);
        }
        
        public void getJobAsXMLAsync(string String_1, string String_2, string String_3, string String_4, object userState) {
            if ((this.getJobAsXMLOperationCompleted == null)) {
                this.getJobAsXMLOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetJobAsXMLOperationCompleted);
            }
            this.InvokeAsync("getJobAsXML", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4}, this.getJobAsXMLOperationCompleted, userState);
        }
        
        private void OngetJobAsXMLOperationCompleted(object arg) {
            if ((this.getJobAsXMLCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getJobAsXMLCompleted(this, new getJobAsXMLCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public Job getJobDetails(string String_1, string String_2, string String_3, string String_4, string String_5) {
            object[] results = this.Invoke("getJobDetails", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5});
            return ((Job)(results[0]));
        }
        
        public System.IAsyncResult BegingetJobDetails(string String_1, string String_2, string String_3, string String_4, string String_5, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getJobDetails", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5}, callback, asyncState);
        }
        
        public Job EndgetJobDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job)(results[0]));
        }
        
        public void getJobDetailsAsync(string String_1, string String_2, string String_3, string String_4, string String_5) {
            this.getJobDetailsAsync(String_1, String_2, String_3, String_4, String_5, null);
        }
        
        public void getJobDetailsAsync(string String_1, string String_2, string String_3, string String_4, string String_5, object userState) {
            if ((this.getJobDetailsOperationCompleted == null)) {
                this.getJobDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetJobDetailsOperationCompleted);
            }
            this.InvokeAsync("getJobDetails", new object[] {
                        String_1,
                        String_2,
                        String_3,
                        String_4,
                        String_5}, this.getJobDetailsOperationCompleted, userState);
        }
        
        private void OngetJobDetailsOperationCompleted(object arg) {
            if ((this.getJobDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getJobDetailsCompleted(this, new getJobDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Job[] getPendingJobs(string String_1, Account Account_2) {
            object[] results = this.Invoke("getPendingJobs", new object[] {
                        String_1,
                        Account_2});
            return ((Job[])(results[0]));
        }
        
        public System.IAsyncResult BegingetPendingJobs(string String_1, Account Account_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPendingJobs", new object[] {
                        String_1,
                        Account_2}, callback, asyncState);
        }
        
        public Job[] EndgetPendingJobs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job[])(results[0]));
        }
        
        public void getPendingJobsAsync(string String_1, Account Account_2) {
            this.getPendingJobsAsync(String_1, Account_2, null);
        }
        
        public void getPendingJobsAsync(string String_1, Account Account_2, object userState) {
            if ((this.getPendingJobsOperationCompleted == null)) {
                this.getPendingJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPendingJobsOperationCompleted);
            }
            this.InvokeAsync("getPendingJobs", new object[] {
                        String_1,
                        Account_2}, this.getPendingJobsOperationCompleted, userState);
        }
        
        private void OngetPendingJobsOperationCompleted(object arg) {
            if ((this.getPendingJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPendingJobsCompleted(this, new getPendingJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void hideJobs(string String_1, [System.Xml.Serialization.XmlArrayItemAttribute("jobIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] int[] JobIds_2) {
            this.Invoke("hideJobs", new object[] {
                        String_1,
                        JobIds_2});
        }
        
        public System.IAsyncResult BeginhideJobs(string String_1, int[] JobIds_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("hideJobs", new object[] {
                        String_1,
                        JobIds_2}, callback, asyncState);
        }
        
        public void EndhideJobs(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void hideJobsAsync(string String_1, int[] JobIds_2) {
            this.hideJobsAsync(String_1, JobIds_2, null);
        }
        
        public void hideJobsAsync(string String_1, int[] JobIds_2, object userState) {
            if ((this.hideJobsOperationCompleted == null)) {
                this.hideJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnhideJobsOperationCompleted);
            }
            this.InvokeAsync("hideJobs", new object[] {
                        String_1,
                        JobIds_2}, this.hideJobsOperationCompleted, userState);
        }
        
        private void OnhideJobsOperationCompleted(object arg) {
            if ((this.hideJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.hideJobsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void savePendingJob(string String_1, Job Job_2) {
            this.Invoke("savePendingJob", new object[] {
                        String_1,
                        Job_2});
        }
        
        public System.IAsyncResult BeginsavePendingJob(string String_1, Job Job_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("savePendingJob", new object[] {
                        String_1,
                        Job_2}, callback, asyncState);
        }
        
        public void EndsavePendingJob(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void savePendingJobAsync(string String_1, Job Job_2) {
            this.savePendingJobAsync(String_1, Job_2, null);
        }
        
        public void savePendingJobAsync(string String_1, Job Job_2, object userState) {
            if ((this.savePendingJobOperationCompleted == null)) {
                this.savePendingJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsavePendingJobOperationCompleted);
            }
            this.InvokeAsync("savePendingJob", new object[] {
                        String_1,
                        Job_2}, this.savePendingJobOperationCompleted, userState);
        }
        
        private void OnsavePendingJobOperationCompleted(object arg) {
            if ((this.savePendingJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.savePendingJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        public void setNote(string String_1, Note Note_2) {
            this.Invoke("setNote", new object[] {
                        String_1,
                        Note_2});
        }
        
        public System.IAsyncResult BeginsetNote(string String_1, Note Note_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("setNote", new object[] {
                        String_1,
                        Note_2}, callback, asyncState);
        }
        
        public void EndsetNote(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void setNoteAsync(string String_1, Note Note_2) {
            this.setNoteAsync(String_1, Note_2, null);
        }
        
        public void setNoteAsync(string String_1, Note Note_2, object userState) {
            if ((this.setNoteOperationCompleted == null)) {
                this.setNoteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetNoteOperationCompleted);
            }
            this.InvokeAsync("setNote", new object[] {
                        String_1,
                        Note_2}, this.setNoteOperationCompleted, userState);
        }
        
        private void OnsetNoteOperationCompleted(object arg) {
            if ((this.setNoteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.setNoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public Job validateBooking(string String_1, Job Job_2) {
            object[] results = this.Invoke("validateBooking", new object[] {
                        String_1,
                        Job_2});
            return ((Job)(results[0]));
        }
        
        public System.IAsyncResult BeginvalidateBooking(string String_1, Job Job_2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("validateBooking", new object[] {
                        String_1,
                        Job_2}, callback, asyncState);
        }
        
        public Job EndvalidateBooking(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Job)(results[0]));
        }
        
        public void validateBookingAsync(string String_1, Job Job_2) {
            this.validateBookingAsync(String_1, Job_2, null);
        }
        
        public void validateBookingAsync(string String_1, Job Job_2, object userState) {
            if ((this.validateBookingOperationCompleted == null)) {
                this.validateBookingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnvalidateBookingOperationCompleted);
            }
            this.InvokeAsync("validateBooking", new object[] {
                        String_1,
                        Job_2}, this.validateBookingOperationCompleted, userState);
        }
        
        private void OnvalidateBookingOperationCompleted(object arg) {
            if ((this.validateBookingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.validateBookingCompleted(this, new validateBookingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", ResponseNamespace="http://neptune.alliedexpress.com.au/ttws-ejb", Use=System.Web.Services.Description.SoapBindingUse.Literal)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public Client validateClient(string String_1) {
            object[] results = this.Invoke("validateClient", new object[] {
                        String_1});
            return ((Client)(results[0]));
        }
        
        public System.IAsyncResult BeginvalidateClient(string String_1, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("validateClient", new object[] {
                        String_1}, callback, asyncState);
        }
        
        public Client EndvalidateClient(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Client)(results[0]));
        }
        
        public void validateClientAsync(string String_1) {
            this.validateClientAsync(String_1, null);
        }
        
        public void validateClientAsync(string String_1, object userState) {
            if ((this.validateClientOperationCompleted == null)) {
                this.validateClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnvalidateClientOperationCompleted);
            }
            this.InvokeAsync("validateClient", new object[] {
                        String_1}, this.validateClientOperationCompleted, userState);
        }
        
        private void OnvalidateClientOperationCompleted(object arg) {
            if ((this.validateClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.validateClientCompleted(this, new validateClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
