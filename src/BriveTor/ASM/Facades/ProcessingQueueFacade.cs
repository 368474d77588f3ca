/*
 * Wraps the processing queue service: listing queued tasks, reading the queue processor's event
 * log, turning the queue on or off, and cancelling one or all queued items. Each call sends
 * UserProfile.Session and, after a timeout and a successful FacadeCommon.Login, calls itself
 * again. Other failures are handled per method: the list and enable calls swallow them and return
 * a default, the cancel calls report them through HandleError, and the event read hands them back
 * through its out parameters.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Facades
{
    public class ProcessingQueueFacade : BaseFacade
    {


        public static ProcessingQueueTask[] RetrieveAllQueuedItems()
        {
            ProcessingQueueTask[] results = null;

            try
            {
                results = WebServiceFactory.ASMProcessingQueue.RetrieveAllQueuedTasks(UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return RetrieveAllQueuedItems();
                }
            }

            // Null when the call failed with anything other than a timeout that was retried; such
            // errors are not reported.
            return results;
        }

        public static EventLogItem[] GetQueueProcessorEvents(int historydays, int historyhours, int historymins, 
            out bool success, out string exception)
        {
            exception = "";
            EventLogItem[] results = null;
            try
            {
                results = WebServiceFactory.ASMProcessingQueue.GetQueueProcessorEvents(UserProfile.Session, 
                    historydays, historyhours, historymins);
                success = true;
                
            }
            catch (Exception se)
            {
                success = false;
                // Matches on message text; a server without Event Log permission gets a readable
                // explanation instead of the raw message.
                if (se.Message.Contains("Requested registry access is not allowed"))
                {
                    exception = "The BriveTor Web Services do not have the correct permissions to view the Event Log on the server. Please ensure that the BriveTor Application Pool Identity is set to a user with the correct permissions on the server.";
                }
                else
                {
                    exception = se.Message;
                }
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    // The retry sets both out values afresh, so a successful retry reports success
                    // as true and an empty message.
                    return GetQueueProcessorEvents(historydays, historyhours, historymins, out success, out exception);
                }
            }
            // Null whenever the call failed; success and exception tell the caller why.
            return results;
        }

        public static void SetQueueEnabled(bool bEnabled)
        {
            try
            {
                WebServiceFactory.ASMProcessingQueue.SetQueueEnabled(UserProfile.Session, bEnabled);
            }
            catch (Exception se)
            {
                // Other errors are ignored, so the caller cannot tell whether the setting changed.
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    SetQueueEnabled(bEnabled);
                }
            }
        }

        public static void CancelQueuedTask(int queue_item_id)
        {
            try
            {
                    WebServiceFactory.ASMProcessingQueue.CancelQueueItem(UserProfile.Session, queue_item_id);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    CancelQueuedTask(queue_item_id);
                }
                else
                {
                    HandleError("BriveTor.ASM.Facades.ProcessingQueueFacade.cs", "There was an error cancelling the queued task", se);
                }
            }

        }

        public static void CancelAllQueuedTasks()
        {
            try
            {
                    WebServiceFactory.ASMProcessingQueue.CancelAllQueuedItems(UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    CancelAllQueuedTasks();
                }
                else
                {
                    HandleError("BriveTor.ASM.Facades.ProcessingQueueFacade.cs", "There was an error cancelling all queued tasks", se);
                }
            }
        }

        public static bool GetQueueEnabled()
        {
            bool results = false;
            try
            {
                return WebServiceFactory.ASMProcessingQueue.GetQueueEnabled(UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetQueueEnabled();
                }
            }
            // False is also returned when the read failed, so a failed read and a disabled queue
            // look the same.
            return results;
        }


    }
}
