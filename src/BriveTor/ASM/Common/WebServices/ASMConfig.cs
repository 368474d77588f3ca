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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMConfigSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMConfig : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetDBIdentifiersOperationCompleted;
        
        /// <remarks/>
        public ASMConfig() {
            this.Url = "http://localhost/ASM/ASMConfig.asmx";
        }
        
        /// <remarks/>
        public event GetDBIdentifiersCompletedEventHandler GetDBIdentifiersCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetDBIdentifiers", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetDBIdentifiers() {
            object[] results = this.Invoke("GetDBIdentifiers", new object[0]);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDBIdentifiers(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDBIdentifiers", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndGetDBIdentifiers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetDBIdentifiersAsync() {
            this.GetDBIdentifiersAsync(null);
        }
        
        /// <remarks/>
        public void GetDBIdentifiersAsync(object userState) {
            if ((this.GetDBIdentifiersOperationCompleted == null)) {
                this.GetDBIdentifiersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDBIdentifiersOperationCompleted);
            }
            this.InvokeAsync("GetDBIdentifiers", new object[0], this.GetDBIdentifiersOperationCompleted, userState);
        }
        
        private void OnGetDBIdentifiersOperationCompleted(object arg) {
            if ((this.GetDBIdentifiersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDBIdentifiersCompleted(this, new GetDBIdentifiersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
