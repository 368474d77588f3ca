using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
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
        /// <summary>
        /// Every method in this class goes to ProcessingQueueAdmin, and several under a different
        /// name. RetrieveAllQueuedTasks calls RetrieveAllQueueTasks, UpdateQueueItemStatus calls
        /// UpdateProcessingQueueItem, and CleanProcessingQueue calls CleanupProcessingQueue.
        /// </summary>
        [WebMethod]
        public bool GetQueueEnabled(string token)
        {
            try
            {
                return ProcessingQueueAdmin.GetQueueEnabled(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow closes the path for the compiler. If wrap_and_throw returns, the
                // original exception propagates unchanged.
                throw;
            }
        }

        /// <summary>
        /// queue_information is an out parameter. ASMX sends it back as an extra response element
        /// alongside the bool result.
        /// </summary>
        [WebMethod]
        public bool InitialiseProcessingQueue(string token, out string queue_information)
        {
            try
            {
                return ProcessingQueueAdmin.InitialiseProcessingQueue(token, out queue_information);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The three history values are passed through separately and unchecked. Negative or
        /// oversized values reach ProcessingQueueAdmin unchanged.
        /// </summary>
        [WebMethod]
        public List<Objects.EventLogItem> GetQueueProcessorEvents(string token, int historydays, int historyhours, int historymins)
        {
            try
            {
                return ProcessingQueueAdmin.GetQueueProcessorEvents(token, historydays, historyhours, historymins);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CancelQueueItem(string token, int queue_item_id)
        {
            try
            {
                ProcessingQueueAdmin.CancelQueueItem(token, queue_item_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CancelAllQueuedItems(string token)
        {
            try
            {
                ProcessingQueueAdmin.CancelAllQueuedItems(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetQueueEnabled(string token, bool bEnabled)
        {
            try
            {
                ProcessingQueueAdmin.SetQueueEnabled(token, bEnabled);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ProcessingQueueTask> RetrieveAllQueuedTasks(string token)
        {
            try
            {
                return ProcessingQueueAdmin.RetrieveAllQueueTasks(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The Queues and QueueStatus enums are serialized by member name. Renaming a member
        /// changes the value on the wire, and clients sending the old name will fail to
        /// deserialize.
        /// </summary>
        [WebMethod]
        public List<Objects.ProcessingQueueItem> RetrieveProcessingQueue(string token, Objects.ProcessingQueueItem.Queues queue, Objects.ProcessingQueueItem.QueueStatus status)
        {
            try
            {
                return ProcessingQueueAdmin.RetrieveProcessingQueue(token, queue, status);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The argument order matches RetrieveProcessingQueue: the id comes first, then the queue,
        /// then the status.
        /// </summary>
        [WebMethod]
        public void UpdateQueueItemStatus(string token, int queue_item_id, Objects.ProcessingQueueItem.Queues queue, Objects.ProcessingQueueItem.QueueStatus status)
        {
            try
            {
                ProcessingQueueAdmin.UpdateProcessingQueueItem(token, queue_item_id, queue, status);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CleanProcessingQueue(string token)
        {
            try
            {
                ProcessingQueueAdmin.CleanupProcessingQueue(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void OrphanAbandonedItems(string token)
        {
            try
            {
                ProcessingQueueAdmin.OrphanAbandonedItems(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
