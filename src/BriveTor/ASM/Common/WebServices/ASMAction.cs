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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMActionSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    public partial class ASMAction : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadActionInfoPackOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchroniseActionInfoPackOperationCompleted;
        
        /// <remarks/>
        public ASMAction() {
            this.Url = "http://localhost/ASM/ASMAction.asmx";
        }
        
        /// <remarks/>
        public event ReadActionInfoPackCompletedEventHandler ReadActionInfoPackCompleted;
        
        /// <remarks/>
        public event SynchroniseActionInfoPackCompletedEventHandler SynchroniseActionInfoPackCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadActionInfoPack", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionInfoPack ReadActionInfoPack(string token, string rule_module_identifier, bool skip_appsXrules) {
            object[] results = this.Invoke("ReadActionInfoPack", new object[] {
                        token,
                        rule_module_identifier,
                        skip_appsXrules});
            return ((ActionInfoPack)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadActionInfoPack(string token, string rule_module_identifier, bool skip_appsXrules, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadActionInfoPack", new object[] {
                        token,
                        rule_module_identifier,
                        skip_appsXrules}, callback, asyncState);
        }
        
        /// <remarks/>
        public ActionInfoPack EndReadActionInfoPack(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ActionInfoPack)(results[0]));
        }
        
        /// <remarks/>
        public void ReadActionInfoPackAsync(string token, string rule_module_identifier, bool skip_appsXrules) {
            this.ReadActionInfoPackAsync(token, rule_module_identifier, skip_appsXrules, null);
        }
        
        /// <remarks/>
        public void ReadActionInfoPackAsync(string token, string rule_module_identifier, bool skip_appsXrules, object userState) {
            if ((this.ReadActionInfoPackOperationCompleted == null)) {
                this.ReadActionInfoPackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadActionInfoPackOperationCompleted);
            }
            this.InvokeAsync("ReadActionInfoPack", new object[] {
                        token,
                        rule_module_identifier,
                        skip_appsXrules}, this.ReadActionInfoPackOperationCompleted, userState);
        }
        
        private void OnReadActionInfoPackOperationCompleted(object arg) {
            if ((this.ReadActionInfoPackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadActionInfoPackCompleted(this, new ReadActionInfoPackCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SynchroniseActionInfoPack", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SynchroniseActionInfoPack(string token, int rule_module_id, ActionInfoPack action_info_pack, bool delete_actions_not_in_pack) {
            this.Invoke("SynchroniseActionInfoPack", new object[] {
                        token,
                        rule_module_id,
                        action_info_pack,
                        delete_actions_not_in_pack});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSynchroniseActionInfoPack(string token, int rule_module_id, ActionInfoPack action_info_pack, bool delete_actions_not_in_pack, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SynchroniseActionInfoPack", new object[] {
                        token,
                        rule_module_id,
                        action_info_pack,
                        delete_actions_not_in_pack}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSynchroniseActionInfoPack(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SynchroniseActionInfoPackAsync(string token, int rule_module_id, ActionInfoPack action_info_pack, bool delete_actions_not_in_pack) {
            this.SynchroniseActionInfoPackAsync(token, rule_module_id, action_info_pack, delete_actions_not_in_pack, null);
        }
        
        /// <remarks/>
        public void SynchroniseActionInfoPackAsync(string token, int rule_module_id, ActionInfoPack action_info_pack, bool delete_actions_not_in_pack, object userState) {
            if ((this.SynchroniseActionInfoPackOperationCompleted == null)) {
                this.SynchroniseActionInfoPackOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchroniseActionInfoPackOperationCompleted);
            }
            this.InvokeAsync("SynchroniseActionInfoPack", new object[] {
                        token,
                        rule_module_id,
                        action_info_pack,
                        delete_actions_not_in_pack}, this.SynchroniseActionInfoPackOperationCompleted, userState);
        }
        
        private void OnSynchroniseActionInfoPackOperationCompleted(object arg) {
            if ((this.SynchroniseActionInfoPackCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchroniseActionInfoPackCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
