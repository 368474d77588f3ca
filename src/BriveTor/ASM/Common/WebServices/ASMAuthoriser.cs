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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMAuthoriserSoap", Namespace="http://asm-services.example/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase5))]
    public partial class ASMAuthoriser : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogOffOperationCompleted;
        
        /// <remarks/>
        public ASMAuthoriser() {
            this.Url = "http://localhost/ASM/ASMAuthoriser.asmx";
        }
        
        /// <remarks/>
        public event LoginCompletedEventHandler LoginCompleted;
        
        /// <remarks/>
        public event LogOffCompletedEventHandler LogOffCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/Login", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult Login(string username, string password, string db_identifier, bool ForceLogOff, int major, int minor, int build, int revision) {
            object[] results = this.Invoke("Login", new object[] {
                        username,
                        password,
                        db_identifier,
                        ForceLogOff,
                        major,
                        minor,
                        build,
                        revision});
            return ((LoginResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLogin(string username, string password, string db_identifier, bool ForceLogOff, int major, int minor, int build, int revision, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        username,
                        password,
                        db_identifier,
                        ForceLogOff,
                        major,
                        minor,
                        build,
                        revision}, callback, asyncState);
        }
        
        /// <remarks/>
        public LoginResult EndLogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((LoginResult)(results[0]));
        }
        
        /// <remarks/>
        public void LoginAsync(string username, string password, string db_identifier, bool ForceLogOff, int major, int minor, int build, int revision) {
            this.LoginAsync(username, password, db_identifier, ForceLogOff, major, minor, build, revision, null);
        }
        
        /// <remarks/>
        public void LoginAsync(string username, string password, string db_identifier, bool ForceLogOff, int major, int minor, int build, int revision, object userState) {
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            this.InvokeAsync("Login", new object[] {
                        username,
                        password,
                        db_identifier,
                        ForceLogOff,
                        major,
                        minor,
                        build,
                        revision}, this.LoginOperationCompleted, userState);
        }
        
        private void OnLoginOperationCompleted(object arg) {
            if ((this.LoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://asm-services.example/ASM/LogOff", RequestNamespace="http://asm-services.example/ASM/", ResponseNamespace="http://asm-services.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogOff(string Username, string Token) {
            this.Invoke("LogOff", new object[] {
                        Username,
                        Token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLogOff(string Username, string Token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogOff", new object[] {
                        Username,
                        Token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndLogOff(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void LogOffAsync(string Username, string Token) {
            this.LogOffAsync(Username, Token, null);
        }
        
        /// <remarks/>
        public void LogOffAsync(string Username, string Token, object userState) {
            if ((this.LogOffOperationCompleted == null)) {
                this.LogOffOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogOffOperationCompleted);
            }
            this.InvokeAsync("LogOff", new object[] {
                        Username,
                        Token}, this.LogOffOperationCompleted, userState);
        }
        
        private void OnLogOffOperationCompleted(object arg) {
            if ((this.LogOffCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogOffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
