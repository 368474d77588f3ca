namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Web.Services.Description;
    using System.CodeDom.Compiler;
    using System;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [WebServiceBindingAttribute(Name="ASMFileSoap", Namespace="http://tempuri.org/")]
    public class ASMFile : SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RetrieveContentsOperationCompleted;
        
        /// <remarks/>
        public event RetrieveContentsCompletedEventHandler RetrieveContentsCompleted;
        
        /// <remarks/>
        public ASMFile() {
            this.Url = "http://localhost/ASM/ASMFile.asmx";
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/RetrieveContents", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string RetrieveContents(string token, int file_id) {
            object[] results = this.Invoke("RetrieveContents", new object[] {
                        token,
                        file_id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetrieveContents(string token, int file_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveContents", new object[] {
                        token,
                        file_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndRetrieveContents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveContentsAsync(string token, int file_id) {
            this.RetrieveContentsAsync(token, file_id, null);
        }
        
        /// <remarks/>
        public void RetrieveContentsAsync(string token, int file_id, object userState) {
            if ((this.RetrieveContentsOperationCompleted == null)) {
                this.RetrieveContentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveContentsOperationCompleted);
            }
            this.InvokeAsync("RetrieveContents", new object[] {
                        token,
                        file_id}, this.RetrieveContentsOperationCompleted, userState);
        }
        
        private void OnRetrieveContentsOperationCompleted(object arg) {
            if ((this.RetrieveContentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveContentsCompleted(this, new RetrieveContentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
