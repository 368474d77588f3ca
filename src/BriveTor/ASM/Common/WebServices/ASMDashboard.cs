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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMDashboardSoap", Namespace="http://softvendor.example/ASM/")]
    public partial class ASMDashboard : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetRSSFeedURLSOperationCompleted;
        
        public ASMDashboard() {
            this.Url = "http://localhost/ASM/ASMDashboard.asmx";
        }

        public event GetRSSFeedURLSCompletedEventHandler GetRSSFeedURLSCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://softvendor.example/ASM/GetRSSFeedURLS", RequestNamespace="http://softvendor.example/ASM/", ResponseNamespace="http://softvendor.example/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetRSSFeedURLS() {
            object[] results = this.Invoke("GetRSSFeedURLS", new object[0]);
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetRSSFeedURLS(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRSSFeedURLS", new object[0], callback, asyncState);
        }
        
        public string[] EndGetRSSFeedURLS(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        public void GetRSSFeedURLSAsync() {
            this.GetRSSFeedURLSAsync(null);
        }
        
        public void GetRSSFeedURLSAsync(object userState) {
            if ((this.GetRSSFeedURLSOperationCompleted == null)) {
                this.GetRSSFeedURLSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRSSFeedURLSOperationCompleted);
            }
            this.InvokeAsync("GetRSSFeedURLS", new object[0], this.GetRSSFeedURLSOperationCompleted, userState);
        }
        
        private void OnGetRSSFeedURLSOperationCompleted(object arg) {
            if ((this.GetRSSFeedURLSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRSSFeedURLSCompleted(this, new GetRSSFeedURLSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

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
    public partial class GetRSSFeedURLSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetRSSFeedURLSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }
}
