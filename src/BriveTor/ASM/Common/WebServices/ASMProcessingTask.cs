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
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMProcessingTaskSoap", Namespace="http://brivetor.com/ASM/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DefaultEntityBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessingTask[]))]
    public partial class ASMProcessingTask : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFailedTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetAcknowledgedOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelOperationCompleted;
        
        /// <remarks/>
        public ASMProcessingTask() {
            this.Url = "http://localhost/ASM/ASMProcessingTask.asmx";
        }
        
        /// <remarks/>
        public event ReadCompletedEventHandler7 ReadCompleted;
        
        /// <remarks/>
        public event GetFailedTasksCompletedEventHandler GetFailedTasksCompleted;
        
        /// <remarks/>
        public event SetAcknowledgedCompletedEventHandler SetAcknowledgedCompleted;
        
        /// <remarks/>
        public event CancelCompletedEventHandler CancelCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Read", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask[] Read(string token, int[] ids) {
            object[] results = this.Invoke("Read", new object[] {
                        token,
                        ids});
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRead(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Read", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask[] EndRead(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] ids) {
            this.ReadAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void ReadAsync(string token, int[] ids, object userState) {
            if ((this.ReadOperationCompleted == null)) {
                this.ReadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadOperationCompleted);
            }
            this.InvokeAsync("Read", new object[] {
                        token,
                        ids}, this.ReadOperationCompleted, userState);
        }
        
        private void OnReadOperationCompleted(object arg) {
            if ((this.ReadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReadCompleted(this, new ReadCompletedEventArgs7(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetFailedTasks", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingTask[] GetFailedTasks(string token) {
            object[] results = this.Invoke("GetFailedTasks", new object[] {
                        token});
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFailedTasks(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFailedTasks", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingTask[] EndGetFailedTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingTask[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFailedTasksAsync(string token) {
            this.GetFailedTasksAsync(token, null);
        }
        
        /// <remarks/>
        public void GetFailedTasksAsync(string token, object userState) {
            if ((this.GetFailedTasksOperationCompleted == null)) {
                this.GetFailedTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFailedTasksOperationCompleted);
            }
            this.InvokeAsync("GetFailedTasks", new object[] {
                        token}, this.GetFailedTasksOperationCompleted, userState);
        }
        
        private void OnGetFailedTasksOperationCompleted(object arg) {
            if ((this.GetFailedTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFailedTasksCompleted(this, new GetFailedTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetAcknowledged", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetAcknowledged(string token, int[] taskids) {
            this.Invoke("SetAcknowledged", new object[] {
                        token,
                        taskids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetAcknowledged(string token, int[] taskids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetAcknowledged", new object[] {
                        token,
                        taskids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetAcknowledged(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetAcknowledgedAsync(string token, int[] taskids) {
            this.SetAcknowledgedAsync(token, taskids, null);
        }
        
        /// <remarks/>
        public void SetAcknowledgedAsync(string token, int[] taskids, object userState) {
            if ((this.SetAcknowledgedOperationCompleted == null)) {
                this.SetAcknowledgedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAcknowledgedOperationCompleted);
            }
            this.InvokeAsync("SetAcknowledged", new object[] {
                        token,
                        taskids}, this.SetAcknowledgedOperationCompleted, userState);
        }
        
        private void OnSetAcknowledgedOperationCompleted(object arg) {
            if ((this.SetAcknowledgedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAcknowledgedCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/Cancel", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Cancel(string token, int[] ids) {
            this.Invoke("Cancel", new object[] {
                        token,
                        ids});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCancel(string token, int[] ids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Cancel", new object[] {
                        token,
                        ids}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCancel(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CancelAsync(string token, int[] ids) {
            this.CancelAsync(token, ids, null);
        }
        
        /// <remarks/>
        public void CancelAsync(string token, int[] ids, object userState) {
            if ((this.CancelOperationCompleted == null)) {
                this.CancelOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelOperationCompleted);
            }
            this.InvokeAsync("Cancel", new object[] {
                        token,
                        ids}, this.CancelOperationCompleted, userState);
        }
        
        private void OnCancelOperationCompleted(object arg) {
            if ((this.CancelCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public void CancelAsync1(object userState) {
            base.CancelAsync(userState);
        }
    }
}
