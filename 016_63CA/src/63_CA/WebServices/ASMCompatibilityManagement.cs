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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase5))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(System.MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ForwardPathReportCell))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase4))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase3))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase2))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RelationshipBaseOfActorActorRelationshipDefinition))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActionComplexity[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ApplicationCompatibility[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportCustomisation1[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Role[]))]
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
        public event ReadCompletedEventHandler ReadCompleted;
        
        /// <remarks/>
        public event CreateCompletedEventHandler1 CreateCompleted;
        
        /// <remarks/>
        public event SetStatusCompletedEventHandler SetStatusCompleted;
        
        /// <remarks/>
        public event DeleteStatusCompletedEventHandler DeleteStatusCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Application[] Read(string token, int[] application_ids, ref string hash, out bool is_up_to_date) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        application_ids,
                        hash});
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] application_ids, string hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        application_ids,
                        hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public Application[] EndRead(System.IAsyncResult asyncResult, out string hash, out bool is_up_to_date) {
            object[] results = this.EndInvoke(asyncResult);
            hash = ((string)(results[1]));
            is_up_to_date = ((bool)(results[2]));
            return ((Application[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] application_ids, string hash) {
            this.ReadAsync(token, application_ids, hash, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] application_ids, string hash, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        application_ids,
                        hash}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Create", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] Create(string token, Attribute[] attribute) {
            object[] results = this.Invoke("Create", new object[] {
                        token,
                        attribute});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreate(string token, Attribute[] attribute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] {
                        token,
                        attribute}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Attribute[] attribute) {
            this.CreateAsync(token, attribute, null);
        }
        
        /// <remarks/>
        public void CreateAsync(string token, Attribute[] attribute, object userState) {
            if ((this.CreateOperationCompleted == null)) {
                this.CreateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateOperationCompleted);
            }
            this.InvokeAsync("Create", new object[] {
                        token,
                        attribute}, this.CreateOperationCompleted, userState);
        }
        
        private void OnCreateOperationCompleted(object arg) {
            if ((this.CreateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateCompleted(this, new CreateCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
