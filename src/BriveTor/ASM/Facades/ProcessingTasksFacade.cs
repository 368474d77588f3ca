/*
 * Reads processing tasks from the ASMProcessingTask service and narrows them for the client: the
 * current user's running tasks, all running tasks, tasks from the last 30 days sorted newest
 * first, and failed tasks, plus cancel and acknowledge calls. GetProcessingTasks is the one read
 * path most helpers share; it returns null on error, so the helpers above it check for null. The
 * user's task ids live in UserProfile.Data.RunningTasksInt, and GetUserRunningTasks drops ids
 * whose task no longer comes back. Timeouts lead to a new login and a repeat of the same method.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
    public class ProcessingTasksFacade : BaseFacade
    {
       
 

        /// <summary>
        /// Returns a list of 'Running' ProcessingTasks based on UserProfile.Data.RunningTasksInt
        /// </summary>
        public static ProcessingTask[] GetUserRunningTasks()
        {
            // Copied to an array first because ids are removed from the list inside the loop
            // below.
            int[] ids = UserProfile.Data.RunningTasksInt.ToArray();
            // With no tracked ids it returns null without calling the service, because an empty id
            // array would read every task.
            if (ids.Length == 0)
                return null;
            ProcessingTask[] tasks = ProcessingTasksFacade.GetProcessingTasks(ids);

            if (tasks != null)
            {
                for (int i = 0; i < tasks.Length; i++)
                {
                    // Relies on the service returning one entry per requested id in the same
                    // order; a null at position i drops ids[i] from the profile. Example: ids {4,
                    // 9} answered with {task4, null} removes 9.
                    if (tasks[i] == null)
                    {
                        UserProfile.Data.RunningTasksInt.Remove(ids[i]);
                    }
                }
            }

            // A failed read gives null tasks, which passes through as null.
            return GetRunningTasks(tasks);
        }

        /// <summary>
        /// Retrieves all of the 'Running' ProcessingTasks currently in the database.
        /// </summary>
        public static ProcessingTask[] GetAllRunningTasks()
        {
            ProcessingTask[] tasks = GetAllProcessingTasks();

            return GetRunningTasks(tasks);
        }

        public static bool IsOSSnapshotLoading()
        {
            ProcessingTask[] tasks = GetAllRunningTasks();

            if (tasks != null)
            {
                foreach (ProcessingTask task in tasks)
                {
                    // Matches on the lower-cased task name, so any running or queued task whose
                    // name contains that phrase counts.
                    if (task.Name.ToLower().Contains("loading os snapshots"))
                        return true;
                }
            }

            return false;
        }

        public static ProcessingTask GetProcessingTask(int taskId)
        {
            ProcessingTask[] r = ProcessingTasksFacade.GetProcessingTasks(new int[] { taskId });
            // Null when the read failed or came back empty.
            if (r != null && r.Length > 0)
                return r[0];
            else
                return null;
        }


        public static ProcessingTask[] GetAllProcessingTasks()
        {
            // An empty id array asks the service for every task.
            return ProcessingTasksFacade.GetProcessingTasks(new int[0]);
        }

        public static List<ProcessingTask> GetTodayProcessingTasks()
        {
            ProcessingTask[] tasks = GetAllProcessingTasks();

            //we only return tasks in the last 30 days
            DateTime back30day = DateTime.Today.Subtract(new TimeSpan(30, 0, 0, 0));
            List<ProcessingTask> allTask = new List<ProcessingTask>();
            if (tasks != null && tasks.Length > 0)
            {
                foreach (ProcessingTask task in tasks)
                {
                    // back30day is midnight at the start of today minus 30 days, so a task started
                    // at any time on that day is still included.
                    if (task.DateStarted >= back30day)
                        allTask.Add(task);
                }
            }

            // Sorted after filtering; the comparer puts the newest start time first.
            allTask.Sort(CompareDescStartDateTimeTask);

            return allTask;
        }

        /// <summary>
        /// Orders newest first and places nulls ahead of all tasks. Example: X started later than
        /// Y, so CompareTo gives 1, negated to -1, and X sorts before Y.
        /// </summary>
        private static int CompareDescStartDateTimeTask(ProcessingTask taskX, ProcessingTask taskY)
        {
            if (taskX != null)
            {
                if (taskY != null)
                {
                    return -taskX.DateStarted.CompareTo(taskY.DateStarted);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (taskY == null)
                    return 0;
                else
                    return -1;
            }
        }


        //Retrieve the list of tasks base on teh specified task
        //Empty list means none task retrieved
        //null means reach Error
        public static ProcessingTask[] GetProcessingTasks(int[] taskId)
        {
            ProcessingTask[] r = null;
            try
            {
                    r = WebServiceFactory.ASMProcessingTask.Read(UserProfile.Session, taskId);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return ProcessingTasksFacade.GetProcessingTasks(taskId);
                }

                string err_str = "There was an error reading the running tasks";
                ProcessingTaskFacade_ErrorHandler(se, err_str);
            }
            // Null if the read failed and the error handler returned.
            return r;
        }


        /// <summary>
        /// Returns a list of 'failed' ProcessingTasks.
        /// </summary>
        public static ProcessingTask[] GetFailedTasks()
        {
            ProcessingTask[] unacknowledged = null;
            try
            {
                    unacknowledged = WebServiceFactory.ASMProcessingTask.GetFailedTasks(
                    UserProfile.Session);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    return GetFailedTasks();
                }
                // Non-timeout errors go to the factory's service exception handler under this
                // facade's name.
                WebServiceFactory.handle_service_exception("ProcessingTasksFacade",se);
            }
            return unacknowledged;
        }


        /// <summary>
        /// Acknowledges the specified ProcessingTask.
        /// </summary>
        /// <param name="taskids">The Id of the Task</param>
        public static void AcknowledgeFailedTasks(int[] taskids)
        {
            try
            {
                    WebServiceFactory.ASMProcessingTask.SetAcknowledged(UserProfile.Session, taskids);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    AcknowledgeFailedTasks(taskids);
                    return;
                }

                string err_str = "There was an error acknowleding the failed tasks";
                ProcessingTaskFacade_ErrorHandler(se, err_str);
            }

        }

        private static void ProcessingTaskFacade_ErrorHandler(
        Exception se, string err_str)
        {

            BaseFacade.HandleError("BriveTor.ASM.Facades.ProcessingTasksFacade.cs", err_str, se);

        }

        public static void CancelUserRunningTasksTasks()
        {
            try
            {
                ProcessingTask[] tasks = GetUserRunningTasks();

                // Two passes: non-null tasks are counted first so ids can be sized exactly, then
                // filled in order.
                int count = 0;
                foreach (ProcessingTask task in tasks)
                {
                    if (task != null)
                        count++;
                }

                int[] ids = new int[count];
                int index = 0;
                foreach (ProcessingTask task in tasks)
                {
                    if (task != null)
                        ids[index++] = task.Id;
                }

                // Only the user's tracked running or queued tasks are cancelled, all in one call.
                WebServiceFactory.ASMProcessingTask.Cancel(UserProfile.Session, ids);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    CancelUserRunningTasksTasks();
                    return;
                }

                string err_str = "There was an error cancelling the running tasks";
                ProcessingTaskFacade_ErrorHandler(se, err_str);
            }

        }

        /// <summary>
        /// Parses the ProcessingTasks to return an array of only tasks with Status for 'Running'
        /// </summary>
        /// <param name="tasks">The tasks to be parsed</param>
        /// <returns>An array containing only tasks for Status 'Running'</returns>
        public static ProcessingTask[] GetRunningTasks(ProcessingTask[] tasks)
        {
            List<ProcessingTask> runningTasks = null;

            // Null or empty input gives null, while input with no running or queued tasks gives an
            // empty array.
            if (tasks != null && tasks.Length > 0)
            {
                runningTasks = new List<ProcessingTask>();

                foreach (ProcessingTask t in tasks)
                {
                    if (t != null)
                        if (t.Status == StatusEnum.RUNNING || t.Status == StatusEnum.QUEUED)
                        {
                            runningTasks.Add(t);
                        }
                }
                return runningTasks.ToArray();
            }
            return null;
        }

        public static List<ProcessingTask> FilterOutApplicationLoadingTask(List<ProcessingTask> tasks)
        {
            List<ProcessingTask> runningTasks = new List<ProcessingTask>();

            if (tasks != null && tasks.Count > 0)
            {
                foreach (ProcessingTask t in tasks)
                {
                    // An exact, case-sensitive name match; null input or an empty list gives an
                    // empty list.
                    if (!t.Name.Equals("Application Loading Task"))
                    {
                        runningTasks.Add(t);
                    }
                }
            }
            return runningTasks;
        }

        public static void CancelTask(int task_id)
        {
            try
            {
                WebServiceFactory.ASMProcessingTask.Cancel(UserProfile.Session, new int[] { task_id });
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                {
                    CancelTask(task_id);
                    return;
                }
                // Non-timeout errors are passed to handle_service_exception tagged with the
                // service call name.
                WebServiceFactory.handle_service_exception("ASMProcessingTask.Cancel", se);
            }
        }
    }
}
