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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMRuleVersionSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMRuleVersion : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RetreiveVersionLogDataTableOperationCompleted;
        
        /// <remarks/>
        public ASMRuleVersion() {
            this.Url = "http://localhost/ASM/ASMRuleVersion.asmx";
        }
        
        /// <remarks/>
        public event RetreiveVersionLogDataTableCompletedEventHandler RetreiveVersionLogDataTableCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RetreiveVersionLogDataTable", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable RetreiveVersionLogDataTable(string token, int rule_id) {
            object[] results = this.Invoke("RetreiveVersionLogDataTable", new object[] {
                        token,
                        rule_id});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetreiveVersionLogDataTable(string token, int rule_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetreiveVersionLogDataTable", new object[] {
                        token,
                        rule_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndRetreiveVersionLogDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void RetreiveVersionLogDataTableAsync(string token, int rule_id) {
            this.RetreiveVersionLogDataTableAsync(token, rule_id, null);
        }
        
        /// <remarks/>
        public void RetreiveVersionLogDataTableAsync(string token, int rule_id, object userState) {
            if ((this.RetreiveVersionLogDataTableOperationCompleted == null)) {
                this.RetreiveVersionLogDataTableOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetreiveVersionLogDataTableOperationCompleted);
            }
            this.InvokeAsync("RetreiveVersionLogDataTable", new object[] {
                        token,
                        rule_id}, this.RetreiveVersionLogDataTableOperationCompleted, userState);
        }
        
        private void OnRetreiveVersionLogDataTableOperationCompleted(object arg) {
            if ((this.RetreiveVersionLogDataTableCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetreiveVersionLogDataTableCompleted(this, new RetreiveVersionLogDataTableCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
