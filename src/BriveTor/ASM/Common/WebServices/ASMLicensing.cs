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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMLicensingSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMLicensing : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadUsesOperationCompleted;
        
        private System.Threading.SendOrPostCallback UseOperationCompleted;
        
        private System.Threading.SendOrPostCallback RationalUnlockOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasEntitlementOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReadEntitlementsOperationCompleted;
        
        /// <remarks/>
        public ASMLicensing() {
            this.Url = "http://localhost/ASM/ASMLicensing.asmx";
        }
        
        /// <remarks/>
        public event ReadCompletedEventHandler6 ReadCompleted;
        
        /// <remarks/>
        public event ReadUsesCompletedEventHandler ReadUsesCompleted;
        
        /// <remarks/>
        public event UseCompletedEventHandler UseCompleted;
        
        /// <remarks/>
        public event RationalUnlockCompletedEventHandler RationalUnlockCompleted;
        
        /// <remarks/>
        public event HasEntitlementCompletedEventHandler HasEntitlementCompleted;
        
        /// <remarks/>
        public event ReadEntitlementsCompletedEventHandler ReadEntitlementsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Read(string token) {
            object[] results = this.Invoke("Read", new object[] {
                        token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token) {
            this.ReadAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs6(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadUses", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Use[] ReadUses(string token, ref string last_hash) {
            object[] results = this.Invoke("ReadUses", new object[] {
                        token,
                        last_hash});
            last_hash = ((string)(results[1]));
            return ((Use[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadUses(string token, string last_hash, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadUses", new object[] {
                        token,
                        last_hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public Use[] EndReadUses(System.IAsyncResult asyncResult, out string last_hash) {
            object[] results = this.EndInvoke(asyncResult);
            last_hash = ((string)(results[1]));
            return ((Use[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadUsesAsync(string token, string last_hash) {
            this.ReadUsesAsync(token, last_hash, null);
        }
        
        /// <remarks/>
        public void ReadUsesAsync(string token, string last_hash, object userState) {
            if ((this.ReadUsesOperationCompleted == null)) {
                this.ReadUsesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadUsesOperationCompleted);
            }
            this.InvokeAsync("ReadUses", new object[] {
                        token,
                        last_hash}, this.ReadUsesOperationCompleted, userState);
        }
        
        private void OnReadUsesOperationCompleted(object arg) {
            if ((this.ReadUsesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadUsesCompleted(this, new ReadUsesCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Use", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Use[] Use(string token, Use[] uses_in) {
            object[] results = this.Invoke("Use", new object[] {
                        token,
                        uses_in});
            return ((Use[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUse(string token, Use[] uses_in, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Use", new object[] {
                        token,
                        uses_in}, callback, asyncState);
        }
        
        /// <remarks/>
        public Use[] EndUse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Use[])(results[0]));
        }
        
        /// <remarks/>
        public void UseAsync(string token, Use[] uses_in) {
            this.UseAsync(token, uses_in, null);
        }
        
        /// <remarks/>
        public void UseAsync(string token, Use[] uses_in, object userState) {
            if ((this.UseOperationCompleted == null)) {
                this.UseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUseOperationCompleted);
            }
            this.InvokeAsync("Use", new object[] {
                        token,
                        uses_in}, this.UseOperationCompleted, userState);
        }
        
        private void OnUseOperationCompleted(object arg) {
            if ((this.UseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UseCompleted(this, new UseCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RationalUnlock", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RationalUnlock(string token) {
            this.Invoke("RationalUnlock", new object[] {
                        token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRationalUnlock(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RationalUnlock", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndRationalUnlock(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void RationalUnlockAsync(string token) {
            this.RationalUnlockAsync(token, null);
        }
        
        /// <remarks/>
        public void RationalUnlockAsync(string token, object userState) {
            if ((this.RationalUnlockOperationCompleted == null)) {
                this.RationalUnlockOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRationalUnlockOperationCompleted);
            }
            this.InvokeAsync("RationalUnlock", new object[] {
                        token}, this.RationalUnlockOperationCompleted, userState);
        }
        
        private void OnRationalUnlockOperationCompleted(object arg) {
            if ((this.RationalUnlockCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RationalUnlockCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/HasEntitlement", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasEntitlement(string token, string module) {
            object[] results = this.Invoke("HasEntitlement", new object[] {
                        token,
                        module});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHasEntitlement(string token, string module, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasEntitlement", new object[] {
                        token,
                        module}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndHasEntitlement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void HasEntitlementAsync(string token, string module) {
            this.HasEntitlementAsync(token, module, null);
        }
        
        /// <remarks/>
        public void HasEntitlementAsync(string token, string module, object userState) {
            if ((this.HasEntitlementOperationCompleted == null)) {
                this.HasEntitlementOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasEntitlementOperationCompleted);
            }
            this.InvokeAsync("HasEntitlement", new object[] {
                        token,
                        module}, this.HasEntitlementOperationCompleted, userState);
        }
        
        private void OnHasEntitlementOperationCompleted(object arg) {
            if ((this.HasEntitlementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasEntitlementCompleted(this, new HasEntitlementCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/ReadEntitlements", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LicenseEntitlement[] ReadEntitlements(string token) {
            object[] results = this.Invoke("ReadEntitlements", new object[] {
                        token});
            return ((LicenseEntitlement[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReadEntitlements(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadEntitlements", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public LicenseEntitlement[] EndReadEntitlements(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LicenseEntitlement[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadEntitlementsAsync(string token) {
            this.ReadEntitlementsAsync(token, null);
        }
        
        /// <remarks/>
        public void ReadEntitlementsAsync(string token, object userState) {
            if ((this.ReadEntitlementsOperationCompleted == null)) {
                this.ReadEntitlementsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadEntitlementsOperationCompleted);
            }
            this.InvokeAsync("ReadEntitlements", new object[] {
                        token}, this.ReadEntitlementsOperationCompleted, userState);
        }
        
        private void OnReadEntitlementsOperationCompleted(object arg) {
            if ((this.ReadEntitlementsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadEntitlementsCompleted(this, new ReadEntitlementsCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
