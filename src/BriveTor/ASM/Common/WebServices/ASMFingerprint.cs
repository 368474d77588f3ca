namespace BriveTor.ASM.Common.WebServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMFingerprintSoap", Namespace="http://services.example/ASM/")]
    public partial class ASMFingerprint : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadAllFingerprintsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFingerprintOverrideEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetFingerprintOverrideEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadUnresolvedFingerprintsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadPossibleFingerprintsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResolveFingerprintOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewApplicationsOperationCompleted;

        /// <remarks/>
        public ASMFingerprint() {
            this.Url = "http://localhost/ASM/ASMFingerprint.asmx";
        }
        
        /// <remarks/>
        public event ReadAllFingerprintsCompletedEventHandler ReadAllFingerprintsCompleted;
        
        /// <remarks/>
        public event GetFingerprintOverrideEnabledCompletedEventHandler GetFingerprintOverrideEnabledCompleted;
        
        /// <remarks/>
        public event SetFingerprintOverrideEnabledCompletedEventHandler SetFingerprintOverrideEnabledCompleted;
        
        /// <remarks/>
        public event ReadUnresolvedFingerprintsCompletedEventHandler ReadUnresolvedFingerprintsCompleted;
        
        /// <remarks/>
        public event ReadPossibleFingerprintsCompletedEventHandler ReadPossibleFingerprintsCompleted;
        
        /// <remarks/>
        public event ResolveFingerprintCompletedEventHandler ResolveFingerprintCompleted;
        
        /// <remarks/>
        public event DeleteCompletedEventHandler3 DeleteCompleted;
        
        /// <remarks/>
        public event NewApplicationsCompletedEventHandler NewApplicationsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/ReadAllFingerprints", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fingerprint[] ReadAllFingerprints(string token) {
            object[] results = this.Invoke("ReadAllFingerprints", new object[] {
                        token});
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadAllFingerprints(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadAllFingerprints", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fingerprint[] EndReadAllFingerprints(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAllFingerprintsAsync(string token) {
            this.ReadAllFingerprintsAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadAllFingerprintsAsync(string token, object userState) {
            if ((this.ReadAllFingerprintsOperationCompleted == null)) {
                this.ReadAllFingerprintsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadAllFingerprintsOperationCompleted);
            }
            this.InvokeAsync("ReadAllFingerprints", new object[] {
                        token}, this.ReadAllFingerprintsOperationCompleted, userState);
        }
        
        private void OnReadAllFingerprintsOperationCompleted(object arg) {
            if ((this.ReadAllFingerprintsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadAllFingerprintsCompleted(this, new ReadAllFingerprintsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/GetFingerprintOverrideEnabled", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetFingerprintOverrideEnabled(string token) {
            object[] results = this.Invoke("GetFingerprintOverrideEnabled", new object[] {
                        token});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFingerprintOverrideEnabled(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFingerprintOverrideEnabled", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetFingerprintOverrideEnabled(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetFingerprintOverrideEnabledAsync(string token) {
            this.GetFingerprintOverrideEnabledAsync(token, null);
        }
        
        /// <remarks/>
        public void GetFingerprintOverrideEnabledAsync(string token, object userState) {
            if ((this.GetFingerprintOverrideEnabledOperationCompleted == null)) {
                this.GetFingerprintOverrideEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFingerprintOverrideEnabledOperationCompleted);
            }
            this.InvokeAsync("GetFingerprintOverrideEnabled", new object[] {
                        token}, this.GetFingerprintOverrideEnabledOperationCompleted, userState);
        }
        
        private void OnGetFingerprintOverrideEnabledOperationCompleted(object arg) {
            if ((this.GetFingerprintOverrideEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFingerprintOverrideEnabledCompleted(this, new GetFingerprintOverrideEnabledCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/SetFingerprintOverrideEnabled", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetFingerprintOverrideEnabled(string token, bool bEnabled) {
            this.Invoke("SetFingerprintOverrideEnabled", new object[] {
                        token,
                        bEnabled});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetFingerprintOverrideEnabled(string token, bool bEnabled, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetFingerprintOverrideEnabled", new object[] {
                        token,
                        bEnabled}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetFingerprintOverrideEnabled(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetFingerprintOverrideEnabledAsync(string token, bool bEnabled) {
            this.SetFingerprintOverrideEnabledAsync(token, bEnabled, null);
        }
        
        /// <remarks/>
        public void SetFingerprintOverrideEnabledAsync(string token, bool bEnabled, object userState) {
            if ((this.SetFingerprintOverrideEnabledOperationCompleted == null)) {
                this.SetFingerprintOverrideEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetFingerprintOverrideEnabledOperationCompleted);
            }
            this.InvokeAsync("SetFingerprintOverrideEnabled", new object[] {
                        token,
                        bEnabled}, this.SetFingerprintOverrideEnabledOperationCompleted, userState);
        }
        
        private void OnSetFingerprintOverrideEnabledOperationCompleted(object arg) {
            if ((this.SetFingerprintOverrideEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetFingerprintOverrideEnabledCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/ReadUnresolvedFingerprints", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fingerprint[] ReadUnresolvedFingerprints(string token) {
            object[] results = this.Invoke("ReadUnresolvedFingerprints", new object[] {
                        token});
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadUnresolvedFingerprints(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadUnresolvedFingerprints", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fingerprint[] EndReadUnresolvedFingerprints(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadUnresolvedFingerprintsAsync(string token) {
            this.ReadUnresolvedFingerprintsAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadUnresolvedFingerprintsAsync(string token, object userState) {
            if ((this.ReadUnresolvedFingerprintsOperationCompleted == null)) {
                this.ReadUnresolvedFingerprintsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadUnresolvedFingerprintsOperationCompleted);
            }
            this.InvokeAsync("ReadUnresolvedFingerprints", new object[] {
                        token}, this.ReadUnresolvedFingerprintsOperationCompleted, userState);
        }
        
        private void OnReadUnresolvedFingerprintsOperationCompleted(object arg) {
            if ((this.ReadUnresolvedFingerprintsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadUnresolvedFingerprintsCompleted(this, new ReadUnresolvedFingerprintsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/ReadPossibleFingerprints", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fingerprint[] ReadPossibleFingerprints(string token, Fingerprint matched_application) {
            object[] results = this.Invoke("ReadPossibleFingerprints", new object[] {
                        token,
                        matched_application});
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadPossibleFingerprints(string token, Fingerprint matched_application, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadPossibleFingerprints", new object[] {
                        token,
                        matched_application}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fingerprint[] EndReadPossibleFingerprints(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fingerprint[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadPossibleFingerprintsAsync(string token, Fingerprint matched_application) {
            this.ReadPossibleFingerprintsAsync(token, matched_application, null);
        }
        
        /// <remarks/>
        public void ReadPossibleFingerprintsAsync(string token, Fingerprint matched_application, object userState) {
            if ((this.ReadPossibleFingerprintsOperationCompleted == null)) {
                this.ReadPossibleFingerprintsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadPossibleFingerprintsOperationCompleted);
            }
            this.InvokeAsync("ReadPossibleFingerprints", new object[] {
                        token,
                        matched_application}, this.ReadPossibleFingerprintsOperationCompleted, userState);
        }
        
        private void OnReadPossibleFingerprintsOperationCompleted(object arg) {
            if ((this.ReadPossibleFingerprintsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadPossibleFingerprintsCompleted(this, new ReadPossibleFingerprintsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/ResolveFingerprint", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ResolveFingerprint(string token, int unresolved_id, int existing_id) {
            this.Invoke("ResolveFingerprint", new object[] {
                        token,
                        unresolved_id,
                        existing_id});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginResolveFingerprint(string token, int unresolved_id, int existing_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResolveFingerprint", new object[] {
                        token,
                        unresolved_id,
                        existing_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndResolveFingerprint(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ResolveFingerprintAsync(string token, int unresolved_id, int existing_id) {
            this.ResolveFingerprintAsync(token, unresolved_id, existing_id, null);
        }
        
        /// <remarks/>
        public void ResolveFingerprintAsync(string token, int unresolved_id, int existing_id, object userState) {
            if ((this.ResolveFingerprintOperationCompleted == null)) {
                this.ResolveFingerprintOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResolveFingerprintOperationCompleted);
            }
            this.InvokeAsync("ResolveFingerprint", new object[] {
                        token,
                        unresolved_id,
                        existing_id}, this.ResolveFingerprintOperationCompleted, userState);
        }
        
        private void OnResolveFingerprintOperationCompleted(object arg) {
            if ((this.ResolveFingerprintCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ResolveFingerprintCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/Delete", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Delete(string token, int[] fingerprint_ids) {
            object[] results = this.Invoke("Delete", new object[] {
                        token,
                        fingerprint_ids});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDelete(string token, int[] fingerprint_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] {
                        token,
                        fingerprint_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDelete(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] fingerprint_ids) {
            this.DeleteAsync(token, fingerprint_ids, null);
        }
        
        /// <remarks/>
        public void DeleteAsync(string token, int[] fingerprint_ids, object userState) {
            if ((this.DeleteOperationCompleted == null)) {
                this.DeleteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] {
                        token,
                        fingerprint_ids}, this.DeleteOperationCompleted, userState);
        }
        
        private void OnDeleteOperationCompleted(object arg) {
            if ((this.DeleteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteCompleted(this, new DeleteCompletedEventArgs3(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://services.example/ASM/NewApplications", RequestNamespace="http://services.example/ASM/", ResponseNamespace="http://services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void NewApplications(string token, int[] fingerprint_ids) {
            this.Invoke("NewApplications", new object[] {
                        token,
                        fingerprint_ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNewApplications(string token, int[] fingerprint_ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NewApplications", new object[] {
                        token,
                        fingerprint_ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndNewApplications(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void NewApplicationsAsync(string token, int[] fingerprint_ids) {
            this.NewApplicationsAsync(token, fingerprint_ids, null);
        }
        
        /// <remarks/>
        public void NewApplicationsAsync(string token, int[] fingerprint_ids, object userState) {
            if ((this.NewApplicationsOperationCompleted == null)) {
                this.NewApplicationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewApplicationsOperationCompleted);
            }
            this.InvokeAsync("NewApplications", new object[] {
                        token,
                        fingerprint_ids}, this.NewApplicationsOperationCompleted, userState);
        }
        
        private void OnNewApplicationsOperationCompleted(object arg) {
            if ((this.NewApplicationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewApplicationsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.example/ASM/")]
    public partial class Fingerprint : DefaultEntityBase {
        
        private string sourceField;
        
        private string realProductNameField;
        
        private string realManufacturerField;
        
        private string realVersionStringField;
        
        private long realVersionNumberField;
        
        private int filesField;
        
        private int regKeysField;
        
        private int stickyApplicationIDField;
        
        private string aliasProductNameField;
        
        private string aliasManufacturerField;
        
        private long aliasVersionNumberField;
        
        private string aliasVersionStringField;
        
        /// <remarks/>
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        /// <remarks/>
        public string RealProductName {
            get {
                return this.realProductNameField;
            }
            set {
                this.realProductNameField = value;
            }
        }
        
        /// <remarks/>
        public string RealManufacturer {
            get {
                return this.realManufacturerField;
            }
            set {
                this.realManufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string RealVersionString {
            get {
                return this.realVersionStringField;
            }
            set {
                this.realVersionStringField = value;
            }
        }
        
        /// <remarks/>
        public long RealVersionNumber {
            get {
                return this.realVersionNumberField;
            }
            set {
                this.realVersionNumberField = value;
            }
        }
        
        /// <remarks/>
        public int Files {
            get {
                return this.filesField;
            }
            set {
                this.filesField = value;
            }
        }
        
        /// <remarks/>
        public int RegKeys {
            get {
                return this.regKeysField;
            }
            set {
                this.regKeysField = value;
            }
        }
        
        /// <remarks/>
        public int StickyApplicationID {
            get {
                return this.stickyApplicationIDField;
            }
            set {
                this.stickyApplicationIDField = value;
            }
        }
        
        /// <remarks/>
        public string AliasProductName {
            get {
                return this.aliasProductNameField;
            }
            set {
                this.aliasProductNameField = value;
            }
        }
        
        /// <remarks/>
        public string AliasManufacturer {
            get {
                return this.aliasManufacturerField;
            }
            set {
                this.aliasManufacturerField = value;
            }
        }
        
        /// <remarks/>
        public long AliasVersionNumber {
            get {
                return this.aliasVersionNumberField;
            }
            set {
                this.aliasVersionNumberField = value;
            }
        }
        
        /// <remarks/>
        public string AliasVersionString {
            get {
                return this.aliasVersionStringField;
            }
            set {
                this.aliasVersionStringField = value;
            }
        }
        
        /// <remarks/>
        public bool Aliased {
            get {
                return ((((this.RealProductName != this.AliasProductName) 
                            || (this.RealManufacturer != this.AliasManufacturer)) 
                            || (this.RealVersionString != this.AliasVersionString)));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ReadAllFingerprintsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal ReadAllFingerprintsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Fingerprint[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Fingerprint[])(this.results[0]));
            }
        }
    }
}
