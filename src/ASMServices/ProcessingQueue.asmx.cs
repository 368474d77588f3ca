using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace ASMServices
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ASMProcessingQueueSoap", Namespace = "http://brivetor.com/ASM/")]
    [System.CodeDom.Compiler.GeneratedCode("wsdl", "4.0.30319.17929")]
    [DebuggerStepThrough]
    public class ASMProcessingQueue : SoapHttpClientProtocol
    {
        private SendOrPostCallback GetQueueEnabledOperationCompleted;
        private SendOrPostCallback InitialiseProcessingQueueOperationCompleted;
        private SendOrPostCallback GetQueueProcessorEventsOperationCompleted;
        private SendOrPostCallback CancelQueueItemOperationCompleted;
        private SendOrPostCallback CancelAllQueuedItemsOperationCompleted;
        private SendOrPostCallback SetQueueEnabledOperationCompleted;
        private SendOrPostCallback RetrieveAllQueuedTasksOperationCompleted;
        private SendOrPostCallback RetrieveProcessingQueueOperationCompleted;
        private SendOrPostCallback UpdateQueueItemStatusOperationCompleted;
        private SendOrPostCallback CleanProcessingQueueOperationCompleted;
        private SendOrPostCallback OrphanAbandonedItemsOperationCompleted;

        public ASMProcessingQueue()
        {
            this.Url = "http://localhost/ASM/ASMProcessingQueue.asmx";
        }

        public event GetQueueEnabledCompletedEventHandler GetQueueEnabledCompleted;
        public event InitialiseProcessingQueueCompletedEventHandler InitialiseProcessingQueueCompleted;
        public event GetQueueProcessorEventsCompletedEventHandler GetQueueProcessorEventsCompleted;
        public event CancelQueueItemCompletedEventHandler CancelQueueItemCompleted;
        public event CancelAllQueuedItemsCompletedEventHandler CancelAllQueuedItemsCompleted;
        public event SetQueueEnabledCompletedEventHandler SetQueueEnabledCompleted;
        public event RetrieveAllQueuedTasksCompletedEventHandler RetrieveAllQueuedTasksCompleted;
        public event RetrieveProcessingQueueCompletedEventHandler RetrieveProcessingQueueCompleted;
        public event UpdateQueueItemStatusCompletedEventHandler UpdateQueueItemStatusCompleted;
        public event CleanProcessingQueueCompletedEventHandler CleanProcessingQueueCompleted;
        public event OrphanAbandonedItemsCompletedEventHandler OrphanAbandonedItemsCompleted;

        [SoapDocumentMethod("http://brivetor.com/ASM/GetQueueEnabled", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool GetQueueEnabled(string token)
        {
            object[] results = this.Invoke("GetQueueEnabled", new object[] { token });
            return (bool)results[0];
        }

        public IAsyncResult BeginGetQueueEnabled(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetQueueEnabled", new object[] { token }, callback, asyncState);
        }

        public bool EndGetQueueEnabled(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (bool)results[0];
        }

        public void GetQueueEnabledAsync(string token)
        {
            this.GetQueueEnabledAsync(token, null);
        }

        public void GetQueueEnabledAsync(string token, object userState)
        {
            if (this.GetQueueEnabledOperationCompleted == null)
            {
                this.GetQueueEnabledOperationCompleted = new SendOrPostCallback(this.OnGetQueueEnabledOperationCompleted);
            }
            this.InvokeAsync("GetQueueEnabled", new object[] { token }, this.GetQueueEnabledOperationCompleted, userState);
        }

        private void OnGetQueueEnabledOperationCompleted(object arg)
        {
            if (this.GetQueueEnabledCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetQueueEnabledCompleted(this, new GetQueueEnabledCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/InitialiseProcessingQueue", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool InitialiseProcessingQueue(string token, out string queue_information)
        {
            object[] results = this.Invoke("InitialiseProcessingQueue", new object[] { token });
            queue_information = (string)results[1];
            return (bool)results[0];
        }

        public IAsyncResult BeginInitialiseProcessingQueue(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("InitialiseProcessingQueue", new object[] { token }, callback, asyncState);
        }

        public bool EndInitialiseProcessingQueue(IAsyncResult asyncResult, out string queue_information)
        {
            object[] results = this.EndInvoke(asyncResult);
            queue_information = (string)results[1];
            return (bool)results[0];
        }

        public void InitialiseProcessingQueueAsync(string token)
        {
            this.InitialiseProcessingQueueAsync(token, null);
        }

        public void InitialiseProcessingQueueAsync(string token, object userState)
        {
            if (this.InitialiseProcessingQueueOperationCompleted == null)
            {
                this.InitialiseProcessingQueueOperationCompleted = new SendOrPostCallback(this.OnInitialiseProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("InitialiseProcessingQueue", new object[] { token }, this.InitialiseProcessingQueueOperationCompleted, userState);
        }

        private void OnInitialiseProcessingQueueOperationCompleted(object arg)
        {
            if (this.InitialiseProcessingQueueCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.InitialiseProcessingQueueCompleted(this, new InitialiseProcessingQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/GetQueueProcessorEvents", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public EventLogItem[] GetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins)
        {
            object[] results = this.Invoke("GetQueueProcessorEvents", new object[] { token, historydays, historyhours, historymins });
            return (EventLogItem[])results[0];
        }

        public IAsyncResult BeginGetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetQueueProcessorEvents", new object[] { token, historydays, historyhours, historymins }, callback, asyncState);
        }

        public EventLogItem[] EndGetQueueProcessorEvents(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (EventLogItem[])results[0];
        }

        public void GetQueueProcessorEventsAsync(string token, int historydays, int historyhours, int historymins)
        {
            this.GetQueueProcessorEventsAsync(token, historydays, historyhours, historymins, null);
        }

        public void GetQueueProcessorEventsAsync(string token, int historydays, int historyhours, int historymins, object userState)
        {
            if (this.GetQueueProcessorEventsOperationCompleted == null)
            {
                this.GetQueueProcessorEventsOperationCompleted = new SendOrPostCallback(this.OnGetQueueProcessorEventsOperationCompleted);
            }
            this.InvokeAsync("GetQueueProcessorEvents", new object[] { token, historydays, historyhours, historymins }, this.GetQueueProcessorEventsOperationCompleted, userState);
        }

        private void OnGetQueueProcessorEventsOperationCompleted(object arg)
        {
            if (this.GetQueueProcessorEventsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetQueueProcessorEventsCompleted(this, new GetQueueProcessorEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/CancelQueueItem", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void CancelQueueItem(string token, int queue_item_id)
        {
            this.Invoke("CancelQueueItem", new object[] { token, queue_item_id });
        }

        public IAsyncResult BeginCancelQueueItem(string token, int queue_item_id, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CancelQueueItem", new object[] { token, queue_item_id }, callback, asyncState);
        }

        public void EndCancelQueueItem(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void CancelQueueItemAsync(string token, int queue_item_id)
        {
            this.CancelQueueItemAsync(token, queue_item_id, null);
        }

        public void CancelQueueItemAsync(string token, int queue_item_id, object userState)
        {
            if (this.CancelQueueItemOperationCompleted == null)
            {
                this.CancelQueueItemOperationCompleted = new SendOrPostCallback(this.OnCancelQueueItemOperationCompleted);
            }
            this.InvokeAsync("CancelQueueItem", new object[] { token, queue_item_id }, this.CancelQueueItemOperationCompleted, userState);
        }

        private void OnCancelQueueItemOperationCompleted(object arg)
        {
            if (this.CancelQueueItemCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.CancelQueueItemCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/CancelAllQueuedItems", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void CancelAllQueuedItems(string token)
        {
            this.Invoke("CancelAllQueuedItems", new object[] { token });
        }

        public IAsyncResult BeginCancelAllQueuedItems(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CancelAllQueuedItems", new object[] { token }, callback, asyncState);
        }

        public void EndCancelAllQueuedItems(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void CancelAllQueuedItemsAsync(string token)
        {
            this.CancelAllQueuedItemsAsync(token, null);
        }

        public void CancelAllQueuedItemsAsync(string token, object userState)
        {
            if (this.CancelAllQueuedItemsOperationCompleted == null)
            {
                this.CancelAllQueuedItemsOperationCompleted = new SendOrPostCallback(this.OnCancelAllQueuedItemsOperationCompleted);
            }
            this.InvokeAsync("CancelAllQueuedItems", new object[] { token }, this.CancelAllQueuedItemsOperationCompleted, userState);
        }

        private void OnCancelAllQueuedItemsOperationCompleted(object arg)
        {
            if (this.CancelAllQueuedItemsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.CancelAllQueuedItemsCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/SetQueueEnabled", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void SetQueueEnabled(string token, bool bEnabled)
        {
            this.Invoke("SetQueueEnabled", new object[] { token, bEnabled });
        }

        public IAsyncResult BeginSetQueueEnabled(string token, bool bEnabled, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("SetQueueEnabled", new object[] { token, bEnabled }, callback, asyncState);
        }

        public void EndSetQueueEnabled(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void SetQueueEnabledAsync(string token, bool bEnabled)
        {
            this.SetQueueEnabledAsync(token, bEnabled, null);
        }

        public void SetQueueEnabledAsync(string token, bool bEnabled, object userState)
        {
            if (this.SetQueueEnabledOperationCompleted == null)
            {
                this.SetQueueEnabledOperationCompleted = new SendOrPostCallback(this.OnSetQueueEnabledOperationCompleted);
            }
            this.InvokeAsync("SetQueueEnabled", new object[] { token, bEnabled }, this.SetQueueEnabledOperationCompleted, userState);
        }

        private void OnSetQueueEnabledOperationCompleted(object arg)
        {
            if (this.SetQueueEnabledCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.SetQueueEnabledCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/RetrieveAllQueuedTasks", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ProcessingQueueTask[] RetrieveAllQueuedTasks(string token)
        {
            object[] results = this.Invoke("RetrieveAllQueuedTasks", new object[] { token });
            return (ProcessingQueueTask[])results[0];
        }

        public IAsyncResult BeginRetrieveAllQueuedTasks(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RetrieveAllQueuedTasks", new object[] { token }, callback, asyncState);
        }

        public ProcessingQueueTask[] EndRetrieveAllQueuedTasks(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (ProcessingQueueTask[])results[0];
        }

        public void RetrieveAllQueuedTasksAsync(string token)
        {
            this.RetrieveAllQueuedTasksAsync(token, null);
        }

        public void RetrieveAllQueuedTasksAsync(string token, object userState)
        {
            if (this.RetrieveAllQueuedTasksOperationCompleted == null)
            {
                this.RetrieveAllQueuedTasksOperationCompleted = new SendOrPostCallback(this.OnRetrieveAllQueuedTasksOperationCompleted);
            }
            this.InvokeAsync("RetrieveAllQueuedTasks", new object[] { token }, this.RetrieveAllQueuedTasksOperationCompleted, userState);
        }

        private void OnRetrieveAllQueuedTasksOperationCompleted(object arg)
        {
            if (this.RetrieveAllQueuedTasksCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.RetrieveAllQueuedTasksCompleted(this, new RetrieveAllQueuedTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/RetrieveProcessingQueue", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ProcessingQueueItem[] RetrieveProcessingQueue(string token, Queues queue, QueueStatus status)
        {
            object[] results = this.Invoke("RetrieveProcessingQueue", new object[] { token, queue, status });
            return (ProcessingQueueItem[])results[0];
        }

        public IAsyncResult BeginRetrieveProcessingQueue(string token, Queues queue, QueueStatus status, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("RetrieveProcessingQueue", new object[] { token, queue, status }, callback, asyncState);
        }

        public ProcessingQueueItem[] EndRetrieveProcessingQueue(IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return (ProcessingQueueItem[])results[0];
        }

        public void RetrieveProcessingQueueAsync(string token, Queues queue, QueueStatus status)
        {
            this.RetrieveProcessingQueueAsync(token, queue, status, null);
        }

        public void RetrieveProcessingQueueAsync(string token, Queues queue, QueueStatus status, object userState)
        {
            if (this.RetrieveProcessingQueueOperationCompleted == null)
            {
                this.RetrieveProcessingQueueOperationCompleted = new SendOrPostCallback(this.OnRetrieveProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("RetrieveProcessingQueue", new object[] { token, queue, status }, this.RetrieveProcessingQueueOperationCompleted, userState);
        }

        private void OnRetrieveProcessingQueueOperationCompleted(object arg)
        {
            if (this.RetrieveProcessingQueueCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.RetrieveProcessingQueueCompleted(this, new RetrieveProcessingQueueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/UpdateQueueItemStatus", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void UpdateQueueItemStatus(string token, int queue_item_id, Queues queue, QueueStatus status)
        {
            this.Invoke("UpdateQueueItemStatus", new object[] { token, queue_item_id, queue, status });
        }

        public IAsyncResult BeginUpdateQueueItemStatus(string token, int queue_item_id, Queues queue, QueueStatus status, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateQueueItemStatus", new object[] { token, queue_item_id, queue, status }, callback, asyncState);
        }

        public void EndUpdateQueueItemStatus(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void UpdateQueueItemStatusAsync(string token, int queue_item_id, Queues queue, QueueStatus status)
        {
            this.UpdateQueueItemStatusAsync(token, queue_item_id, queue, status, null);
        }

        public void UpdateQueueItemStatusAsync(string token, int queue_item_id, Queues queue, QueueStatus status, object userState)
        {
            if (this.UpdateQueueItemStatusOperationCompleted == null)
            {
                this.UpdateQueueItemStatusOperationCompleted = new SendOrPostCallback(this.OnUpdateQueueItemStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateQueueItemStatus", new object[] { token, queue_item_id, queue, status }, this.UpdateQueueItemStatusOperationCompleted, userState);
        }

        private void OnUpdateQueueItemStatusOperationCompleted(object arg)
        {
            if (this.UpdateQueueItemStatusCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.UpdateQueueItemStatusCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/CleanProcessingQueue", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void CleanProcessingQueue(string token)
        {
            this.Invoke("CleanProcessingQueue", new object[] { token });
        }

        public IAsyncResult BeginCleanProcessingQueue(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CleanProcessingQueue", new object[] { token }, callback, asyncState);
        }

        public void EndCleanProcessingQueue(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void CleanProcessingQueueAsync(string token)
        {
            this.CleanProcessingQueueAsync(token, null);
        }

        public void CleanProcessingQueueAsync(string token, object userState)
        {
            if (this.CleanProcessingQueueOperationCompleted == null)
            {
                this.CleanProcessingQueueOperationCompleted = new SendOrPostCallback(this.OnCleanProcessingQueueOperationCompleted);
            }
            this.InvokeAsync("CleanProcessingQueue", new object[] { token }, this.CleanProcessingQueueOperationCompleted, userState);
        }

        private void OnCleanProcessingQueueOperationCompleted(object arg)
        {
            if (this.CleanProcessingQueueCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.CleanProcessingQueueCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://brivetor.com/ASM/OrphanAbandonedItems", RequestNamespace = "http://brivetor.com/ASM/", ResponseNamespace = "http://brivetor.com/ASM/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void OrphanAbandonedItems(string token)
        {
            this.Invoke("OrphanAbandonedItems", new object[] { token });
        }

        public IAsyncResult BeginOrphanAbandonedItems(string token, AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("OrphanAbandonedItems", new object[] { token }, callback, asyncState);
        }

        public void EndOrphanAbandonedItems(IAsyncResult asyncResult)
        {
            this.EndInvoke(asyncResult);
        }

        public void OrphanAbandonedItemsAsync(string token)
        {
            this.OrphanAbandonedItemsAsync(token, null);
        }

        public void OrphanAbandonedItemsAsync(string token, object userState)
        {
            if (this.OrphanAbandonedItemsOperationCompleted == null)
            {
                this.OrphanAbandonedItemsOperationCompleted = new SendOrPostCallback(this.OnOrphanAbandonedItemsOperationCompleted);
            }
            this.InvokeAsync("OrphanAbandonedItems", new object[] { token }, this.OrphanAbandonedItemsOperationCompleted, userState);
        }

        private void OnOrphanAbandonedItemsOperationCompleted(object arg)
        {
            if (this.OrphanAbandonedItemsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.OrphanAbandonedItemsCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
