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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMCompatibilityManagementSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    public partial class ASMCompatibilityManagement : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteStatusOperationCompleted;
        
        /// <remarks/>
        public ASMCompatibilityManagement() {
            this.Url = "http://localhost/ASM/ASMCompatibilityManagement.asmx";
        }
        
        /// <remarks/>
        public event ReadCompletedEventHandler3 ReadCompleted;
        
        /// <remarks/>
        public event CreateCompletedEventHandler6 CreateCompleted;
        
        /// <remarks/>
        public event SetStatusCompletedEventHandler SetStatusCompleted;
        
        /// <remarks/>
        public event DeleteStatusCompletedEventHandler DeleteStatusCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationCompatibility[] Read(string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> rule_module_id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> application_id) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        rule_module_id,
                        application_id});
            return ((ApplicationCompatibility[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, System.Nullable<int> rule_module_id, System.Nullable<int> application_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        rule_module_id,
                        application_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationCompatibility[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationCompatibility[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, System.Nullable<int> rule_module_id, System.Nullable<int> application_id) {
            this.ReadAsync(token, rule_module_id, application_id, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, System.Nullable<int> rule_module_id, System.Nullable<int> application_id, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        rule_module_id,
                        application_id}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs3(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Create", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ApplicationCompatibility[] Create(string token, int[] rule_module_id_list, int application_id, ApplicationCompatibilityComment status) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        rule_module_id_list,
                        application_id,
                        status});
            return ((ApplicationCompatibility[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, int[] rule_module_id_list, int application_id, ApplicationCompatibilityComment status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        rule_module_id_list,
                        application_id,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public ApplicationCompatibility[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ApplicationCompatibility[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, int[] rule_module_id_list, int application_id, ApplicationCompatibilityComment status) {
            this.CreateAsync(token, rule_module_id_list, application_id, status, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, int[] rule_module_id_list, int application_id, ApplicationCompatibilityComment status, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        rule_module_id_list,
                        application_id,
                        status}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetStatus", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetStatus(string token, int app_compat_id, ApplicationCompatibilityComment status) {
            this.Invoke("SetStatus", new object[] {
                        token,
                        app_compat_id,
                        status});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetStatus(string token, int app_compat_id, ApplicationCompatibilityComment status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetStatus", new object[] {
                        token,
                        app_compat_id,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetStatusAsync(string token, int app_compat_id, ApplicationCompatibilityComment status) {
            this.SetStatusAsync(token, app_compat_id, status, null);
        }
        
        /// <remarks/>
        public void SetStatusAsync(string token, int app_compat_id, ApplicationCompatibilityComment status, object userState) {
            if ((this.SetStatusOperationCompleted == null)) {
                this.SetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetStatusOperationCompleted);
            }
            this.InvokeAsync("SetStatus", new object[] {
                        token,
                        app_compat_id,
                        status}, this.SetStatusOperationCompleted, userState);
        }
        
        private void OnSetStatusOperationCompleted(object arg) {
            if ((this.SetStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/DeleteStatus", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteStatus(string token, int app_compat_id, int status_id) {
            this.Invoke("DeleteStatus", new object[] {
                        token,
                        app_compat_id,
                        status_id});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteStatus(string token, int app_compat_id, int status_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteStatus", new object[] {
                        token,
                        app_compat_id,
                        status_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteStatusAsync(string token, int app_compat_id, int status_id) {
            this.DeleteStatusAsync(token, app_compat_id, status_id, null);
        }
        
        /// <remarks/>
        public void DeleteStatusAsync(string token, int app_compat_id, int status_id, object userState) {
            if ((this.DeleteStatusOperationCompleted == null)) {
                this.DeleteStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteStatusOperationCompleted);
            }
            this.InvokeAsync("DeleteStatus", new object[] {
                        token,
                        app_compat_id,
                        status_id}, this.DeleteStatusOperationCompleted, userState);
        }
        
        private void OnDeleteStatusOperationCompleted(object arg) {
            if ((this.DeleteStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
