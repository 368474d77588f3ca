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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMFileUploadSoap", Namespace="http://brivetor.com/ASM/")]
    public partial class ASMFileUpload : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback BeginOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadOperationCompleted;
        
        private System.Threading.SendOrPostCallback EndOperationCompleted;
        
        /// <remarks/>
        public ASMFileUpload() {
            this.Url = "http://localhost/ASM/ASMFileUpload.asmx";
        }
        
        /// <remarks/>
        public event BeginCompletedEventHandler1 BeginCompleted;
        
        /// <remarks/>
        public event UploadCompletedEventHandler UploadCompleted;
        
        /// <remarks/>
        public event EndCompletedEventHandler EndCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Begin", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileUploadSegment Begin(string token, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] hash, string description) {
            object[] results = this.Invoke("Begin", new object[] {
                        token,
                        hash,
                        description});
            return ((FileUploadSegment)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginBegin(string token, byte[] hash, string description, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Begin", new object[] {
                        token,
                        hash,
                        description}, callback, asyncState);
        }
        
        /// <remarks/>
        public FileUploadSegment EndBegin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FileUploadSegment)(results[0]));
        }
        
        /// <remarks/>
        public void BeginAsync(string token, byte[] hash, string description) {
            this.BeginAsync(token, hash, description, null);
        }
        
        /// <remarks/>
        public void BeginAsync(string token, byte[] hash, string description, object userState) {
            if ((this.BeginOperationCompleted == null)) {
                this.BeginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBeginOperationCompleted);
            }
            this.InvokeAsync("Begin", new object[] {
                        token,
                        hash,
                        description}, this.BeginOperationCompleted, userState);
        }
        
        private void OnBeginOperationCompleted(object arg) {
            if ((this.BeginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BeginCompleted(this, new BeginCompletedEventArgs1(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Upload", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileUploadSegment Upload(string token, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] hash, long offset, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("Upload", new object[] {
                        token,
                        hash,
                        offset,
                        data});
            return ((FileUploadSegment)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpload(string token, byte[] hash, long offset, byte[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Upload", new object[] {
                        token,
                        hash,
                        offset,
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public FileUploadSegment EndUpload(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FileUploadSegment)(results[0]));
        }
        
        /// <remarks/>
        public void UploadAsync(string token, byte[] hash, long offset, byte[] data) {
            this.UploadAsync(token, hash, offset, data, null);
        }
        
        /// <remarks/>
        public void UploadAsync(string token, byte[] hash, long offset, byte[] data, object userState) {
            if ((this.UploadOperationCompleted == null)) {
                this.UploadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadOperationCompleted);
            }
            this.InvokeAsync("Upload", new object[] {
                        token,
                        hash,
                        offset,
                        data}, this.UploadOperationCompleted, userState);
        }
        
        private void OnUploadOperationCompleted(object arg) {
            if ((this.UploadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadCompleted(this, new UploadCompletedEventArgs2(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/End", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void End(string token, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] hash, long size) {
            this.Invoke("End", new object[] {
                        token,
                        hash,
                        size});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginEnd(string token, byte[] hash, long size, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("End", new object[] {
                        token,
                        hash,
                        size}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndEnd(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void EndAsync(string token, byte[] hash, long size) {
            this.EndAsync(token, hash, size, null);
        }
        
        /// <remarks/>
        public void EndAsync(string token, byte[] hash, long size, object userState) {
            if ((this.EndOperationCompleted == null)) {
                this.EndOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEndOperationCompleted);
            }
            this.InvokeAsync("End", new object[] {
                        token,
                        hash,
                        size}, this.EndOperationCompleted, userState);
        }
        
        private void OnEndOperationCompleted(object arg) {
            if ((this.EndCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EndCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
