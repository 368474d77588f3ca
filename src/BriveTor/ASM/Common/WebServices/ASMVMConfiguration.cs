namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMVMConfigurationSoap", Namespace="http://softvendor.example/ASM/")]
    public partial class ASMVMConfiguration : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RetrieveUserVMConfigurationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveUserVMConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveUserVMConfigurationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteUserVMConfigurationsOperationCompleted;
        
        public ASMVMConfiguration() {
            this.Url = "http://localhost/ASM/ASMVMConfiguration.asmx";
        }
        
        public event RetrieveUserVMConfigurationsCompletedEventHandler RetrieveUserVMConfigurationsCompleted;
        
        public event RetrieveUserVMConfigurationCompletedEventHandler RetrieveUserVMConfigurationCompleted;
        
        public event SaveUserVMConfigurationsCompletedEventHandler SaveUserVMConfigurationsCompleted;
        
        public event DeleteUserVMConfigurationsCompletedEventHandler DeleteUserVMConfigurationsCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softvendor.example/ASM/RetrieveUserVMConfigurations", RequestNamespace="http://softvendor.example/ASM/", ResponseNamespace="http://softvendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VMConfiguration[] RetrieveUserVMConfigurations(string token) {
            object[] results = this.Invoke("RetrieveUserVMConfigurations", new object[] {
                        token});
            return ((VMConfiguration[])(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveUserVMConfigurations(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveUserVMConfigurations", new object[] {
                        token}, callback, asyncState);
        }
        
        public VMConfiguration[] EndRetrieveUserVMConfigurations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VMConfiguration[])(results[0]));
        }
        
        public void RetrieveUserVMConfigurationsAsync(string token) {
            this.RetrieveUserVMConfigurationsAsync(token, null);
        }
        
        public void RetrieveUserVMConfigurationsAsync(string token, object userState) {
            if ((this.RetrieveUserVMConfigurationsOperationCompleted == null)) {
                this.RetrieveUserVMConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUserVMConfigurationsOperationCompleted);
            }
            this.InvokeAsync("RetrieveUserVMConfigurations", new object[] {
                        token}, this.RetrieveUserVMConfigurationsOperationCompleted, userState);
        }
        
        private void OnRetrieveUserVMConfigurationsOperationCompleted(object arg) {
            if ((this.RetrieveUserVMConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUserVMConfigurationsCompleted(this, new RetrieveUserVMConfigurationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softvendor.example/ASM/RetrieveUserVMConfiguration", RequestNamespace="http://softvendor.example/ASM/", ResponseNamespace="http://softvendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VMConfiguration RetrieveUserVMConfiguration(string token, int id) {
            object[] results = this.Invoke("RetrieveUserVMConfiguration", new object[] {
                        token,
                        id});
            return ((VMConfiguration)(results[0]));
        }
        
        public System.IAsyncResult BeginRetrieveUserVMConfiguration(string token, int id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveUserVMConfiguration", new object[] {
                        token,
                        id}, callback, asyncState);
        }
        
        public VMConfiguration EndRetrieveUserVMConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VMConfiguration)(results[0]));
        }
        
        public void RetrieveUserVMConfigurationAsync(string token, int id) {
            this.RetrieveUserVMConfigurationAsync(token, id, null);
        }
        
        public void RetrieveUserVMConfigurationAsync(string token, int id, object userState) {
            if ((this.RetrieveUserVMConfigurationOperationCompleted == null)) {
                this.RetrieveUserVMConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUserVMConfigurationOperationCompleted);
            }
            this.InvokeAsync("RetrieveUserVMConfiguration", new object[] {
                        token,
                        id}, this.RetrieveUserVMConfigurationOperationCompleted, userState);
        }
        
        private void OnRetrieveUserVMConfigurationOperationCompleted(object arg) {
            if ((this.RetrieveUserVMConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveUserVMConfigurationCompleted(this, new RetrieveUserVMConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softvendor.example/ASM/SaveUserVMConfigurations", RequestNamespace="http://softvendor.example/ASM/", ResponseNamespace="http://softvendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VMConfiguration[] SaveUserVMConfigurations(string token, VMConfiguration[] vmConfigurations) {
            object[] results = this.Invoke("SaveUserVMConfigurations", new object[] {
                        token,
                        vmConfigurations});
            return ((VMConfiguration[])(results[0]));
        }
        
        public System.IAsyncResult BeginSaveUserVMConfigurations(string token, VMConfiguration[] vmConfigurations, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveUserVMConfigurations", new object[] {
                        token,
                        vmConfigurations}, callback, asyncState);
        }
        
        public VMConfiguration[] EndSaveUserVMConfigurations(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VMConfiguration[])(results[0]));
        }
        
        public void SaveUserVMConfigurationsAsync(string token, VMConfiguration[] vmConfigurations) {
            this.SaveUserVMConfigurationsAsync(token, vmConfigurations, null);
        }
        
        public void SaveUserVMConfigurationsAsync(string token, VMConfiguration[] vmConfigurations, object userState) {
            if ((this.SaveUserVMConfigurationsOperationCompleted == null)) {
                this.SaveUserVMConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveUserVMConfigurationsOperationCompleted);
            }
            this.InvokeAsync("SaveUserVMConfigurations", new object[] {
                        token,
                        vmConfigurations}, this.SaveUserVMConfigurationsOperationCompleted, userState);
        }
        
        private void OnSaveUserVMConfigurationsOperationCompleted(object arg) {
            if ((this.SaveUserVMConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveUserVMConfigurationsCompleted(this, new SaveUserVMConfigurationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softvendor.example/ASM/DeleteUserVMConfigurations", RequestNamespace="http://softvendor.example/ASM/", ResponseNamespace="http://softvendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteUserVMConfigurations(string token, int[] ids) {
            this.Invoke("DeleteUserVMConfigurations", new object[] {
                        token,
                        ids});
        }
        
        public System.IAsyncResult BeginDeleteUserVMConfigurations(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteUserVMConfigurations", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        public void EndDeleteUserVMConfigurations(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void DeleteUserVMConfigurationsAsync(string token, int[] ids) {
            this.DeleteUserVMConfigurationsAsync(token, ids, null);
        }
        
        public void DeleteUserVMConfigurationsAsync(string token, int[] ids, object userState) {
            if ((this.DeleteUserVMConfigurationsOperationCompleted == null)) {
                this.DeleteUserVMConfigurationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteUserVMConfigurationsOperationCompleted);
            }
            this.InvokeAsync("DeleteUserVMConfigurations", new object[] {
                        token,
                        ids}, this.DeleteUserVMConfigurationsOperationCompleted, userState);
        }
        
        private void OnDeleteUserVMConfigurationsOperationCompleted(object arg) {
            if ((this.DeleteUserVMConfigurationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteUserVMConfigurationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://softvendor.example/ASM/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class VMConfiguration {
        
        private System.Nullable<int> idField;
        
        private string nameField;
        
        private string configXmlField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string ConfigXml {
            get {
                return this.configXmlField;
            }
            set {
                this.configXmlField = value;
            }
        }
        public override string ToString() {return this.Name;}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void AcceptJournalCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RetrieveUserVMConfigurationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal RetrieveUserVMConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VMConfiguration[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VMConfiguration[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RetrieveUserVMConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal RetrieveUserVMConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VMConfiguration Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VMConfiguration)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SaveUserVMConfigurationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal SaveUserVMConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VMConfiguration[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VMConfiguration[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BeginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal BeginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public FileUploadSegment Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FileUploadSegment)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal UploadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public FileUploadSegment Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FileUploadSegment)(this.results[0]));
            }
        }
    }
}
