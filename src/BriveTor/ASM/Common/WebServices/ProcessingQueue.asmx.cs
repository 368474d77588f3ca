#pragma warning disable 1591

namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ASMProcessingQueueSoap", Namespace="http://brivetor.com/ASM/")]
    public class ASMProcessingQueue : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetQueueEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback InitialiseProcessingQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetQueueProcessorEventsOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelQueueItemOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelAllQueuedItemsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetQueueEnabledOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveAllQueuedTasksOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetrieveProcessingQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateQueueItemStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback CleanProcessingQueueOperationCompleted;
        
        private System.Threading.SendOrPostCallback OrphanAbandonedItemsOperationCompleted;
        
        /// <remarks/>
        public ASMProcessingQueue() {
            this.Url = "http://localhost/ASM/ASMProcessingQueue.asmx";
        }
        
        /// <remarks/>
        public event GetQueueEnabledCompletedEventHandler GetQueueEnabledCompleted;
        
        /// <remarks/>
        public event InitialiseProcessingQueueCompletedEventHandler InitialiseProcessingQueueCompleted;
        
        /// <remarks/>
        public event GetQueueProcessorEventsCompletedEventHandler GetQueueProcessorEventsCompleted;
        
        /// <remarks/>
        public event CancelQueueItemCompletedEventHandler CancelQueueItemCompleted;
        
        /// <remarks/>
        public event CancelAllQueuedItemsCompletedEventHandler CancelAllQueuedItemsCompleted;
        
        /// <remarks/>
        public event SetQueueEnabledCompletedEventHandler SetQueueEnabledCompleted;
        
        /// <remarks/>
        public event RetrieveAllQueuedTasksCompletedEventHandler RetrieveAllQueuedTasksCompleted;
        
        /// <remarks/>
        public event RetrieveProcessingQueueCompletedEventHandler RetrieveProcessingQueueCompleted;
        
        /// <remarks/>
        public event UpdateQueueItemStatusCompletedEventHandler UpdateQueueItemStatusCompleted;
        
        /// <remarks/>
        public event CleanProcessingQueueCompletedEventHandler CleanProcessingQueueCompleted;
        
        /// <remarks/>
        public event OrphanAbandonedItemsCompletedEventHandler OrphanAbandonedItemsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetQueueEnabled", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetQueueEnabled(string token) {
            object[] results = this.Invoke("GetQueueEnabled", new object[] {
                        token});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetQueueEnabled(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetQueueEnabled", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetQueueEnabled(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetQueueEnabledAsync(string token) {
            this.GetQueueEnabledAsync(token, null);
        }
        
        /// <remarks/>
        public void GetQueueEnabledAsync(string token, object userState) {
            if ((this.GetQueueEnabledOperationCompleted == null)) {
                this.GetQueueEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetQueueEnabledOperationCompleted);
            }
            this.InvokeAsync("GetQueueEnabled", new object[] {
                        token}, this.GetQueueEnabledOperationCompleted, userState);
        }
        
        private void OnGetQueueEnabledOperationCompleted(object arg) {
            if ((this.GetQueueEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetQueueEnabledCompleted(this, new GetQueueEnabledCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/InitialiseProcessingQueue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool InitialiseProcessingQueue(string token, out string queue_information) {
            object[] results = this.Invoke("InitialiseProcessingQueue", new object[] {
                        token});
            queue_information = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginInitialiseProcessingQueue(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InitialiseProcessingQueue", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndInitialiseProcessingQueue(System.IAsyncResult asyncResult, out string queue_information) {
            object[] results = this.EndInvoke(asyncResult);
            queue_information = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void InitialiseProcessingQueueAsync(string token) {
            this.InitialiseProcessingQueueAsync(token, null);
        }
        
        /// <remarks/>
        public void InitialiseProcessingQueueAsync(string token, object userState) {
            if ((this.InitialiseProcessingQueueOperationCompleted == null)) {
                this.InitialiseProcessingQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInitialiseProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("InitialiseProcessingQueue", new object[] {
                        token}, this.InitialiseProcessingQueueOperationCompleted, userState);
        }
        
        private void OnInitialiseProcessingQueueOperationCompleted(object arg) {
            if ((this.InitialiseProcessingQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InitialiseProcessingQueueCompleted(this, new InitialiseProcessingQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/GetQueueProcessorEvents", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public EventLogItem[] GetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins) {
            object[] results = this.Invoke("GetQueueProcessorEvents", new object[] {
                        token,
                        historydays,
                        historyhours,
                        historymins});
            return ((EventLogItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetQueueProcessorEvents", new object[] {
                        token,
                        historydays,
                        historyhours,
                        historymins}, callback, asyncState);
        }
        
        /// <remarks/>
        public EventLogItem[] EndGetQueueProcessorEvents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((EventLogItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetQueueProcessorEventsAsync(string token, int historydays, int historyhours, int historymins) {
            this.GetQueueProcessorEventsAsync(token, historydays, historyhours, historymins, null);
        }
        
        /// <remarks/>
        public void GetQueueProcessorEventsAsync(string token, int historydays, int historyhours, int historymins, object userState) {
            if ((this.GetQueueProcessorEventsOperationCompleted == null)) {
                this.GetQueueProcessorEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetQueueProcessorEventsOperationCompleted);
            }
            this.InvokeAsync("GetQueueProcessorEvents", new object[] {
                        token,
                        historydays,
                        historyhours,
                        historymins}, this.GetQueueProcessorEventsOperationCompleted, userState);
        }
        
        private void OnGetQueueProcessorEventsOperationCompleted(object arg) {
            if ((this.GetQueueProcessorEventsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetQueueProcessorEventsCompleted(this, new GetQueueProcessorEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CancelQueueItem", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CancelQueueItem(string token, int queue_item_id) {
            this.Invoke("CancelQueueItem", new object[] {
                        token,
                        queue_item_id});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCancelQueueItem(string token, int queue_item_id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelQueueItem", new object[] {
                        token,
                        queue_item_id}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCancelQueueItem(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CancelQueueItemAsync(string token, int queue_item_id) {
            this.CancelQueueItemAsync(token, queue_item_id, null);
        }
        
        /// <remarks/>
        public void CancelQueueItemAsync(string token, int queue_item_id, object userState) {
            if ((this.CancelQueueItemOperationCompleted == null)) {
                this.CancelQueueItemOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelQueueItemOperationCompleted);
            }
            this.InvokeAsync("CancelQueueItem", new object[] {
                        token,
                        queue_item_id}, this.CancelQueueItemOperationCompleted, userState);
        }
        
        private void OnCancelQueueItemOperationCompleted(object arg) {
            if ((this.CancelQueueItemCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelQueueItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CancelAllQueuedItems", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CancelAllQueuedItems(string token) {
            this.Invoke("CancelAllQueuedItems", new object[] {
                        token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCancelAllQueuedItems(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelAllQueuedItems", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCancelAllQueuedItems(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CancelAllQueuedItemsAsync(string token) {
            this.CancelAllQueuedItemsAsync(token, null);
        }
        
        /// <remarks/>
        public void CancelAllQueuedItemsAsync(string token, object userState) {
            if ((this.CancelAllQueuedItemsOperationCompleted == null)) {
                this.CancelAllQueuedItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelAllQueuedItemsOperationCompleted);
            }
            this.InvokeAsync("CancelAllQueuedItems", new object[] {
                        token}, this.CancelAllQueuedItemsOperationCompleted, userState);
        }
        
        private void OnCancelAllQueuedItemsOperationCompleted(object arg) {
            if ((this.CancelAllQueuedItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelAllQueuedItemsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/SetQueueEnabled", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetQueueEnabled(string token, bool bEnabled) {
            this.Invoke("SetQueueEnabled", new object[] {
                        token,
                        bEnabled});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetQueueEnabled(string token, bool bEnabled, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetQueueEnabled", new object[] {
                        token,
                        bEnabled}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndSetQueueEnabled(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void SetQueueEnabledAsync(string token, bool bEnabled) {
            this.SetQueueEnabledAsync(token, bEnabled, null);
        }
        
        /// <remarks/>
        public void SetQueueEnabledAsync(string token, bool bEnabled, object userState) {
            if ((this.SetQueueEnabledOperationCompleted == null)) {
                this.SetQueueEnabledOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetQueueEnabledOperationCompleted);
            }
            this.InvokeAsync("SetQueueEnabled", new object[] {
                        token,
                        bEnabled}, this.SetQueueEnabledOperationCompleted, userState);
        }
        
        private void OnSetQueueEnabledOperationCompleted(object arg) {
            if ((this.SetQueueEnabledCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetQueueEnabledCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RetrieveAllQueuedTasks", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingQueueTask[] RetrieveAllQueuedTasks(string token) {
            object[] results = this.Invoke("RetrieveAllQueuedTasks", new object[] {
                        token});
            return ((ProcessingQueueTask[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetrieveAllQueuedTasks(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveAllQueuedTasks", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingQueueTask[] EndRetrieveAllQueuedTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingQueueTask[])(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveAllQueuedTasksAsync(string token) {
            this.RetrieveAllQueuedTasksAsync(token, null);
        }
        
        /// <remarks/>
        public void RetrieveAllQueuedTasksAsync(string token, object userState) {
            if ((this.RetrieveAllQueuedTasksOperationCompleted == null)) {
                this.RetrieveAllQueuedTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveAllQueuedTasksOperationCompleted);
            }
            this.InvokeAsync("RetrieveAllQueuedTasks", new object[] {
                        token}, this.RetrieveAllQueuedTasksOperationCompleted, userState);
        }
        
        private void OnRetrieveAllQueuedTasksOperationCompleted(object arg) {
            if ((this.RetrieveAllQueuedTasksCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveAllQueuedTasksCompleted(this, new RetrieveAllQueuedTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/RetrieveProcessingQueue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessingQueueItem[] RetrieveProcessingQueue(string token, Queues queue, QueueStatus status) {
            object[] results = this.Invoke("RetrieveProcessingQueue", new object[] {
                        token,
                        queue,
                        status});
            return ((ProcessingQueueItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRetrieveProcessingQueue(string token, Queues queue, QueueStatus status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveProcessingQueue", new object[] {
                        token,
                        queue,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProcessingQueueItem[] EndRetrieveProcessingQueue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessingQueueItem[])(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveProcessingQueueAsync(string token, Queues queue, QueueStatus status) {
            this.RetrieveProcessingQueueAsync(token, queue, status, null);
        }
        
        /// <remarks/>
        public void RetrieveProcessingQueueAsync(string token, Queues queue, QueueStatus status, object userState) {
            if ((this.RetrieveProcessingQueueOperationCompleted == null)) {
                this.RetrieveProcessingQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("RetrieveProcessingQueue", new object[] {
                        token,
                        queue,
                        status}, this.RetrieveProcessingQueueOperationCompleted, userState);
        }
        
        private void OnRetrieveProcessingQueueOperationCompleted(object arg) {
            if ((this.RetrieveProcessingQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveProcessingQueueCompleted(this, new RetrieveProcessingQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/UpdateQueueItemStatus", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateQueueItemStatus(string token, int queue_item_id, Queues queue, QueueStatus status) {
            this.Invoke("UpdateQueueItemStatus", new object[] {
                        token,
                        queue_item_id,
                        queue,
                        status});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateQueueItemStatus(string token, int queue_item_id, Queues queue, QueueStatus status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateQueueItemStatus", new object[] {
                        token,
                        queue_item_id,
                        queue,
                        status}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdateQueueItemStatus(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateQueueItemStatusAsync(string token, int queue_item_id, Queues queue, QueueStatus status) {
            this.UpdateQueueItemStatusAsync(token, queue_item_id, queue, status, null);
        }
        
        /// <remarks/>
        public void UpdateQueueItemStatusAsync(string token, int queue_item_id, Queues queue, QueueStatus status, object userState) {
            if ((this.UpdateQueueItemStatusOperationCompleted == null)) {
                this.UpdateQueueItemStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateQueueItemStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateQueueItemStatus", new object[] {
                        token,
                        queue_item_id,
                        queue,
                        status}, this.UpdateQueueItemStatusOperationCompleted, userState);
        }
        
        private void OnUpdateQueueItemStatusOperationCompleted(object arg) {
            if ((this.UpdateQueueItemStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateQueueItemStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/CleanProcessingQueue", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CleanProcessingQueue(string token) {
            this.Invoke("CleanProcessingQueue", new object[] {
                        token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCleanProcessingQueue(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CleanProcessingQueue", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndCleanProcessingQueue(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void CleanProcessingQueueAsync(string token) {
            this.CleanProcessingQueueAsync(token, null);
        }
        
        /// <remarks/>
        public void CleanProcessingQueueAsync(string token, object userState) {
            if ((this.CleanProcessingQueueOperationCompleted == null)) {
                this.CleanProcessingQueueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCleanProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("CleanProcessingQueue", new object[] {
                        token}, this.CleanProcessingQueueOperationCompleted, userState);
        }
        
        private void OnCleanProcessingQueueOperationCompleted(object arg) {
            if ((this.CleanProcessingQueueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CleanProcessingQueueCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://brivetor.com/ASM/OrphanAbandonedItems", RequestNamespace="http://brivetor.com/ASM/", ResponseNamespace="http://brivetor.com/ASM/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void OrphanAbandonedItems(string token) {
            this.Invoke("OrphanAbandonedItems", new object[] {
                        token});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginOrphanAbandonedItems(string token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OrphanAbandonedItems", new object[] {
                        token}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndOrphanAbandonedItems(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void OrphanAbandonedItemsAsync(string token) {
            this.OrphanAbandonedItemsAsync(token, null);
        }
        
        /// <remarks/>
        public void OrphanAbandonedItemsAsync(string token, object userState) {
            if ((this.OrphanAbandonedItemsOperationCompleted == null)) {
                this.OrphanAbandonedItemsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOrphanAbandonedItemsOperationCompleted);
            }
            this.InvokeAsync("OrphanAbandonedItems", new object[] {
                        token}, this.OrphanAbandonedItemsOperationCompleted, userState);
        }
        
        private void OnOrphanAbandonedItemsOperationCompleted(object arg) {
            if ((this.OrphanAbandonedItemsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OrphanAbandonedItemsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
