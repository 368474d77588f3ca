using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ProcessingQueueAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMProcessingQueue : WebService
    {
        [WebMethod]
        public bool GetQueueEnabled(string token)
        {
            return ProcessingQueueAdmin.GetQueueEnabled(token);
        }

        [WebMethod]
        public bool InitialiseProcessingQueue(string token, out string queue_information)
        {
            return ProcessingQueueAdmin.InitialiseProcessingQueue(token, out queue_information);
        }

        [WebMethod]
        public List<Objects.EventLogItem> GetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins)
        {
            return ProcessingQueueAdmin.GetQueueProcessorEvents(token, historydays, historyhours, historymins);
        }

        [WebMethod]
        public void CancelQueueItem(string token, int queue_item_id)
        {
            ProcessingQueueAdmin.CancelQueueItem(token, queue_item_id);
        }

        [WebMethod]
        public void CancelAllQueuedItems(string token)
        {
            ProcessingQueueAdmin.CancelAllQueuedItems(token);
        }

        [WebMethod]
        public void SetQueueEnabled(string token, bool bEnabled)
        {
            ProcessingQueueAdmin.SetQueueEnabled(token, bEnabled);
        }

        [WebMethod]
        public List<Objects.ProcessingQueueTask> RetrieveAllQueuedTasks(string token)
        {
            return ProcessingQueueAdmin.RetrieveAllQueueTasks(token);
        }

        [WebMethod]
        public List<Objects.ProcessingQueueItem> RetrieveProcessingQueue(string token, Objects.ProcessingQueueItem.Queues queue, Objects.ProcessingQueueItem.QueueStatus status)
        {
            return ProcessingQueueAdmin.RetrieveProcessingQueue(token, queue, status);
        }

        [WebMethod]
        public void UpdateQueueItemStatus(string token, int queue_item_id, Objects.ProcessingQueueItem.Queues queue, Objects.ProcessingQueueItem.QueueStatus status)
        {
            ProcessingQueueAdmin.UpdateProcessingQueueItem(token, queue_item_id, queue, status);
        }

        [WebMethod]
        public void CleanProcessingQueue(string token)
        {
            ProcessingQueueAdmin.CleanupProcessingQueue(token);
        }

        [WebMethod]
        public void OrphanAbandonedItems(string token)
        {
            ProcessingQueueAdmin.OrphanAbandonedItems(token);
        }
    }
}
