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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMFileAnalysisSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMFileAnalysis : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetSPAConfigurationOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadRunTimeAnalysisOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoadSecurityDataOperationCompleted;
        
        /// <remarks/>
        public ASMFileAnalysis() {
            this.Url = "http://localhost/ASM/ASMFileAnalysis.asmx";
        }
        
        /// <remarks/>
        public event GetSPAConfigurationCompletedEventHandler GetSPAConfigurationCompleted;
        
        /// <remarks/>
        public event LoadRunTimeAnalysisCompletedEventHandler LoadRunTimeAnalysisCompleted;
        
        /// <remarks/>
        public event LoadSecurityDataCompletedEventHandler LoadSecurityDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetSPAConfiguration", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetSPAConfiguration(string token) {
            object[] results = this.Invoke("GetSPAConfiguration", new object[] {
                        token});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSPAConfiguration(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSPAConfiguration", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlNode EndGetSPAConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public void GetSPAConfigurationAsync(string token) {
            this.GetSPAConfigurationAsync(token, null);
        }
        
        /// <remarks/>
        public void GetSPAConfigurationAsync(string token, object userState) {
            if ((this.GetSPAConfigurationOperationCompleted == null)) {
                this.GetSPAConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSPAConfigurationOperationCompleted);
            }
            this.InvokeAsync("GetSPAConfiguration", new object[] {
                        token}, this.GetSPAConfigurationOperationCompleted, userState);
        }
        
        private void OnGetSPAConfigurationOperationCompleted(object arg) {
            if ((this.GetSPAConfigurationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSPAConfigurationCompleted(this, new GetSPAConfigurationCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadZipped2", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoadZipped2(string token, BriveTor.ASM.Common.XmlBinaryChunkerOut gzipped_file_data, bool is_os_snap) {
            object[] results = this.Invoke("LoadZipped2", new object[] {
                        token,
                        gzipped_file_data,
                        is_os_snap});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadRunTimeAnalysis", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoadRunTimeAnalysis(string token, string guididentifier, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gzipped_file_data) {
            object[] results = this.Invoke("LoadRunTimeAnalysis", new object[] {
                        token,
                        guididentifier,
                        gzipped_file_data});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadRunTimeAnalysis(string token, string guididentifier, byte[] gzipped_file_data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadRunTimeAnalysis", new object[] {
                        token,
                        guididentifier,
                        gzipped_file_data}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndLoadRunTimeAnalysis(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void LoadRunTimeAnalysisAsync(string token, string guididentifier, byte[] gzipped_file_data) {
            this.LoadRunTimeAnalysisAsync(token, guididentifier, gzipped_file_data, null);
        }
        
        /// <remarks/>
        public void LoadRunTimeAnalysisAsync(string token, string guididentifier, byte[] gzipped_file_data, object userState) {
            if ((this.LoadRunTimeAnalysisOperationCompleted == null)) {
                this.LoadRunTimeAnalysisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadRunTimeAnalysisOperationCompleted);
            }
            this.InvokeAsync("LoadRunTimeAnalysis", new object[] {
                        token,
                        guididentifier,
                        gzipped_file_data}, this.LoadRunTimeAnalysisOperationCompleted, userState);
        }
        
        private void OnLoadRunTimeAnalysisOperationCompleted(object arg) {
            if ((this.LoadRunTimeAnalysisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadRunTimeAnalysisCompleted(this, new LoadRunTimeAnalysisCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/LoadSecurityData", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int LoadSecurityData(string token, string guididentifier, string identifier, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gzipped_file_data) {
            object[] results = this.Invoke("LoadSecurityData", new object[] {
                        token,
                        guididentifier,
                        identifier,
                        gzipped_file_data});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadSecurityData(string token, string guididentifier, string identifier, byte[] gzipped_file_data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadSecurityData", new object[] {
                        token,
                        guididentifier,
                        identifier,
                        gzipped_file_data}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndLoadSecurityData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void LoadSecurityDataAsync(string token, string guididentifier, string identifier, byte[] gzipped_file_data) {
            this.LoadSecurityDataAsync(token, guididentifier, identifier, gzipped_file_data, null);
        }
        
        /// <remarks/>
        public void LoadSecurityDataAsync(string token, string guididentifier, string identifier, byte[] gzipped_file_data, object userState) {
            if ((this.LoadSecurityDataOperationCompleted == null)) {
                this.LoadSecurityDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoadSecurityDataOperationCompleted);
            }
            this.InvokeAsync("LoadSecurityData", new object[] {
                        token,
                        guididentifier,
                        identifier,
                        gzipped_file_data}, this.LoadSecurityDataOperationCompleted, userState);
        }
        
        private void OnLoadSecurityDataOperationCompleted(object arg) {
            if ((this.LoadSecurityDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoadSecurityDataCompleted(this, new LoadSecurityDataCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
