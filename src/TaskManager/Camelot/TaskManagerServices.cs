namespace TaskManager.Camelot {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    /// <summary>
    /// The proxy of the old Camelot server's login service, which ServerProxy asks for its public key and its session
    /// (that server is gone; a call fails as the url answers).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TaskManagerServicesSoap", Namespace="http://tempuri.org/")]
    public class TaskManagerServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/getPubkey", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getPubkeyResults getPubkey(string date) {
            // The server signs its key together with this date; ServerProxy.init checks pub_key
            // followed by the same string.
            object[] results = this.Invoke("getPubkey", new object[] {
                        date});
            // Wrapped document style: results[0] is the method's return value.
            return ((getPubkeyResults)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Authorise", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthoriseResults Authorise(string username, string password, string key, string iv) {
            // All four arguments are Base64 RSA ciphertext; password holds the 20-character UTC
            // timestamp followed by the password.
            object[] results = this.Invoke("Authorise", new object[] {
                        username,
                        password,
                        key,
                        iv});
            return ((AuthoriseResults)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthoriseSession", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthoriseResults AuthoriseSession(string session, string key, string iv) {
            // Binds an existing session to a new key and IV; the reply carries the session id to
            // use afterwards.
            object[] results = this.Invoke("AuthoriseSession", new object[] {
                        session,
                        key,
                        iv});
            return ((AuthoriseResults)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class getPubkeyResults {
        
        /// <remarks/>
        public string pub_key;
        
        /// <remarks/>
        public string signature;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthoriseResults {
        
        /// <remarks/>
        public string session;
        
        /// <remarks/>
        public string signature;
    }
}
