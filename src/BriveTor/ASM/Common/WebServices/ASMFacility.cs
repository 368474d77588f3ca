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
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="ASMFacilitySoap", Namespace="http://softwaremanager.example/ASM/")]
    public class ASMFacility : SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadRolesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadServicesOperationCompleted;
        
        /// <remarks/>
        public event ReadCompletedEventHandler5 ReadCompleted;

        /// <remarks/>
        public event ReadRolesCompletedEventHandler ReadRolesCompleted;
        
        /// <remarks/>
        public event ReadServicesCompletedEventHandler ReadServicesCompleted;

        /// <remarks/>
        public ASMFacility() {
            this.Url = "http://localhost/ASM/ASMFacility.asmx";
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/Read", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Facility[] Read(string token, int[] role_ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        role_ids});
            return ((Facility[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] role_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        role_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public Facility[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Facility[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] role_ids) {
            this.ReadAsync(token, role_ids, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] role_ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        role_ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs5(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/ReadRoles", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Role[] ReadRoles(string token, int role_id) {
            object[] results = this.Invoke("ReadRoles", new object[] {
                        token,
                        role_id});
            return ((Role[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadRoles(string token, int role_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadRoles", new object[] {
                        token,
                        role_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public Role[] EndReadRoles(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Role[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadRolesAsync(string token, int role_id) {
            this.ReadRolesAsync(token, role_id, null);
        }
        
        /// <remarks/>
        public void ReadRolesAsync(string token, int role_id, object userState) {
            if ((this.ReadRolesOperationCompleted == null)) {
                this.ReadRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadRolesOperationCompleted);
            }
            this.InvokeAsync("ReadRoles", new object[] {
                        token,
                        role_id}, this.ReadRolesOperationCompleted, userState);
        }
        
        private void OnReadRolesOperationCompleted(object arg) {
            if ((this.ReadRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadRolesCompleted(this, new ReadRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://softwaremanager.example/ASM/ReadServices", RequestNamespace="http://softwaremanager.example/ASM/", ResponseNamespace="http://softwaremanager.example/ASM/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayItem(IsNullable=false)]
        public KeyValuePairOfInt32ListOfServiceCall[] ReadServices(string token, int[] facility_ids, out int[] invalid_facility_ids) {
            object[] results = this.Invoke("ReadServices", new object[] {
                        token,
                        facility_ids});
            invalid_facility_ids = ((int[])(results[1]));
            return ((KeyValuePairOfInt32ListOfServiceCall[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadServices(string token, int[] facility_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadServices", new object[] {
                        token,
                        facility_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public KeyValuePairOfInt32ListOfServiceCall[] EndReadServices(System.IAsyncResult asyncResult, out int[] invalid_facility_ids) {
            object[] results = this.EndInvoke(asyncResult);
            invalid_facility_ids = ((int[])(results[1]));
            return ((KeyValuePairOfInt32ListOfServiceCall[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadServicesAsync(string token, int[] facility_ids) {
            this.ReadServicesAsync(token, facility_ids, null);
        }
        
        /// <remarks/>
        public void ReadServicesAsync(string token, int[] facility_ids, object userState) {
            if ((this.ReadServicesOperationCompleted == null)) {
                this.ReadServicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadServicesOperationCompleted);
            }
            this.InvokeAsync("ReadServices", new object[] {
                        token,
                        facility_ids}, this.ReadServicesOperationCompleted, userState);
        }
        
        private void OnReadServicesOperationCompleted(object arg) {
            if ((this.ReadServicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadServicesCompleted(this, new ReadServicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
            request.KeepAlive = Settings.KEEPALIVE;
            request.ProtocolVersion = Settings.PROTOCOLVERSION;
            System.Net.ServicePointManager.DefaultConnectionLimit = Settings.MAXCONNECTIONS;
            return request;
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class ReadServicesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadServicesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public KeyValuePairOfInt32ListOfServiceCall[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((KeyValuePairOfInt32ListOfServiceCall[])(this.results[0]));
            }
        }
        
        public int[] invalid_facility_ids {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int[])(this.results[1]));
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://softwaremanager.example/ASM/")]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class Facility : DefaultEntityBase {
        
        private string descriptionField;

        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public Facility() {
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://softwaremanager.example/ASM/")]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class ServiceCall : DefaultEntityBase {
        
        public ServiceCall() {
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://softwaremanager.example/ASM/")]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class KeyValuePairOfInt32ListOfServiceCall {
        
        private ServiceCall[] valueField;

        /// <remarks/>
        public ServiceCall[] Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public KeyValuePairOfInt32ListOfServiceCall() {
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class ReadCompletedEventArgs5 : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReadCompletedEventArgs5(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Facility[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Facility[])(this.results[0]));
            }
        }
    }
}
