namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMLockSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMLock : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadWithFilterOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReleaseOperationCompleted;
        
        /// <remarks/>
        public ASMLock() {
            this.Url = "http://localhost/ASM/ASMLock.asmx";
        }
        
        /// <remarks/>
        public event ReadWithFilterCompletedEventHandler ReadWithFilterCompleted;
        
        /// <remarks/>
        public event ReleaseCompletedEventHandler ReleaseCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadWithFilter", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Lock[] ReadWithFilter(string token, string item, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> item_id, string login, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> acquired_after, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> still_locked) {
            object[] results = this.Invoke("ReadWithFilter", new object[] {
                        token,
                        item,
                        item_id,
                        login,
                        acquired_after,
                        still_locked});
            return ((Lock[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadWithFilter(string token, string item, System.Nullable<int> item_id, string login, System.Nullable<System.DateTime> acquired_after, System.Nullable<bool> still_locked, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadWithFilter", new object[] {
                        token,
                        item,
                        item_id,
                        login,
                        acquired_after,
                        still_locked}, callback, asyncState);
        }
        
        /// <remarks/>
        public Lock[] EndReadWithFilter(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Lock[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadWithFilterAsync(string token, string item, System.Nullable<int> item_id, string login, System.Nullable<System.DateTime> acquired_after, System.Nullable<bool> still_locked) {
            this.ReadWithFilterAsync(token, item, item_id, login, acquired_after, still_locked, null);
        }
        
        /// <remarks/>
        public void ReadWithFilterAsync(string token, string item, System.Nullable<int> item_id, string login, System.Nullable<System.DateTime> acquired_after, System.Nullable<bool> still_locked, object userState) {
            if ((this.ReadWithFilterOperationCompleted == null)) {
                this.ReadWithFilterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadWithFilterOperationCompleted);
            }
            this.InvokeAsync("ReadWithFilter", new object[] {
                        token,
                        item,
                        item_id,
                        login,
                        acquired_after,
                        still_locked}, this.ReadWithFilterOperationCompleted, userState);
        }
        
        private void OnReadWithFilterOperationCompleted(object arg) {
            if ((this.ReadWithFilterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadWithFilterCompleted(this, new ReadWithFilterCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Release", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Release(string token, int[] ids) {
            this.Invoke("Release", new object[] {
                        token,
                        ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRelease(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Release", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndRelease(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ReleaseAsync(string token, int[] ids) {
            this.ReleaseAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void ReleaseAsync(string token, int[] ids, object userState) {
            if ((this.ReleaseOperationCompleted == null)) {
                this.ReleaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReleaseOperationCompleted);
            }
            this.InvokeAsync("Release", new object[] {
                        token,
                        ids}, this.ReleaseOperationCompleted, userState);
        }
        
        private void OnReleaseOperationCompleted(object arg) {
            if ((this.ReleaseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReleaseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
