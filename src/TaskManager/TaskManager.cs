/*
 * Runs a batch of per-file task chains on a fixed pool of worker threads. perform works out output
 * names, opens a batch results log, creates a logger and task list for each file, and queues every
 * file that has a suitable task. A background manager thread hands each queued file to whichever
 * worker signals ready. Once all files are added and every worker is idle again, it calls
 * NotifyFinished. Workers run a file's tasks in sequence until the chain ends, fails or is
 * cancelled, then run teardown in reverse. Shared state is the queue (locked on itself), each
 * worker object (locked while its running file changes) and the _added_all_tasks flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;
using System.Security.Permissions;

namespace TaskManager
{
    /// <summary>
    /// The constructor starts the manager thread at once, and that thread creates the workers, so
    /// the pool size is fixed by thread_count for the controller's lifetime.
    /// </summary>
    public class TaskController : ITaskController, IDisposable
    {
        #region Parameters
        /// <summary>
        /// Task ids are type names resolved with Type.GetType, so each must be assembly-qualified
        /// or found in this assembly or mscorlib.
        /// </summary>
        public class Params
        {
            public List<GuiTaskBroker.FileTasks> files { get; set; }
            public string[] task_ids { get; set; }
        }
        #endregion

        /// <summary>
        /// A manual-reset event stays signalled once set, so both the manager's polling check and
        /// its WaitAny see it; perform resets it for a new batch.
        /// </summary>
        readonly ManualResetEvent _terminate = new ManualResetEvent(false);
        /// <summary>
        /// This flag is written by perform on the caller's thread and read by the manager thread.
        /// </summary>
        private volatile bool _added_all_tasks;
        /// <summary>
        /// A first-in, first-out list of FileTasks; every access from two threads goes through
        /// lock(_queued_tasks).
        /// </summary>
        private readonly ArrayList _queued_tasks;
        /// <summary>
        /// This event wakes the idle manager when a file is queued or when perform has finished
        /// adding files.
        /// </summary>
        private readonly AutoResetEvent _task_queued;
        private readonly Thread _task_manager;
        private readonly int _thread_count;
        private GuiTaskBroker _broker;
        private TaskCleanupFunction _task_cleanup;
        private bool _disposed;
        private BatchResultsLogOut _results_log;

        /**
         * TaskController constructor
         */
        public TaskController(GuiTaskBroker gui_param, int thread_count)
        {
            gui = gui_param;
            _queued_tasks = new ArrayList();
            _task_queued = new AutoResetEvent(false);
            _terminate.Reset();
            _thread_count = thread_count;
            // A background thread does not keep the process alive if terminate is never called.
            _task_manager = new Thread(manage_running_threads) {IsBackground = true};
            _task_manager.Start();
        }

        /**
         * Finalizer
         */
        ~TaskController() 
        {
            Dispose(false);
        }

        /**
         * Signals for the TaskController to terminate
         */
        public void terminate()
        {
            _terminate.Set();
            // This gives the manager two seconds to leave its loop and stop the workers in its
            // finally block before it is aborted.
            if (!_task_manager.Join(2000))
            {
                _task_manager.Abort();
            }
        }

        /**
         * Closes out the results_log and the writer associated with it
         */
        public void close_results_log()
        {
            if (_results_log!=null)
            {
                _results_log.Dispose();
                _results_log = null;
            }
        }

        /**
         * Starting point for performing any required tasks on a set of files
         */
        public void perform(Params p)
        {
            // The flag is cleared first so the manager cannot treat the batch as complete while
            // files are still being queued.
            _added_all_tasks = false;

            _terminate.Reset();

            // The file IO assertion is paired with RevertAssert in the finally block below.
            new FileIOPermission(PermissionState.Unrestricted).Assert();   

            try
            {
                // Close any existing results_log before creating a new one
                String timestamp = DateTime.Now.ToUniversalTime().ToString("yyyy_MM_dd HH_mm_ss__");
                // The timestamp is in UTC, formatted as year_month_day hour_minute_second plus two
                // underscores, and prefixes both the results log name and every batch_signature.
                close_results_log();

                StringCollection output_file_names = new StringCollection();
                StringCollection input_file_names = new StringCollection();

                // Maps output file names to input file names in the case where this isn't a one-to-one relationship
                Dictionary<GuiTaskBroker.FileTasks, String> input_output_file_names = new Dictionary<GuiTaskBroker.FileTasks, String>();

                foreach (GuiTaskBroker.FileTasks fle in p.files)
                {
                    // Generate the output names 
                    String file_name = Path.GetFileName(fle.FileName);
                    // Names are made unique only when all outputs share one folder and overwriting
                    // is on, compared in lowercase. For example, with inputs a\x.txt and b\X.TXT,
                    // the second finds "x.txt" taken and becomes "X.TXT_0001"; the suffix goes
                    // after the extension.
                    if (gui.Configuration.OutputLocation == Config.OutputLocationEnum.COMMON_FOLDER && gui.Configuration.OverwriteOutput)
                    {
                        // make sure all names are unique
                        int cnt = 0;
                        String base_name = file_name;
                        while (output_file_names.Contains(file_name.ToLower()))
                        {
                            cnt++;
                            file_name = base_name + "_" + cnt.ToString("0000");
                        }

                        output_file_names.Add(file_name.ToLower());
                    }
                    // Dictionary.Add throws ArgumentException if the same FileTasks object appears
                    // twice in p.files.
                    input_output_file_names.Add(fle, file_name);

                    input_file_names.Add(fle.FileName);
                }
                // Write out the header for the name mapping file
                _results_log = new BatchResultsLogOut(Path.Combine(gui.ResultsDir, "results_" + timestamp + ".log"), input_file_names);

                // Initialize the log files for the tasks
                int cnt2 = 0;
                foreach (GuiTaskBroker.FileTasks fle in p.files)
                {
                    TaskParams details = new TaskParams(results_log.xml_doc.CreateDocumentFragment())
                    {
                        file_key = fle.FileName,
                        file_data = fle.Data,
                        input_file = fle.FileName,
                        output_base_name = input_output_file_names[fle],
                        gui_invoker = gui.Invoke
                    };

                    // Any unrecognised location falls through to a subfolder, named after the
                    // application, beside the input file.
                    switch (_broker.Configuration.OutputLocation)
                    {
                        case Config.OutputLocationEnum.COMMON_FOLDER:
                            details.output_folder = _broker.Configuration.CommonFolder;
                            break;
                        case Config.OutputLocationEnum.SIBLING:
                            details.output_folder = Path.GetDirectoryName(fle.FileName);
                            break;
                        case Config.OutputLocationEnum.SIBLING_FOLDER:
                        default:
                            details.output_folder = Path.Combine(Path.GetDirectoryName(fle.FileName), gui.DisplayableAppName);
                            break;
                    }

                    details.overwrite_output = gui.Configuration.OverwriteOutput;

                    {
                        // The counter is one-based and padded, so the third file gets "i0003__"
                        // appended to the timestamp.
                        String log_section = "i" + (++cnt2).ToString("0000") + "__";
                        details.batch_signature = timestamp + log_section;
                        
                        // The long-path UNC prefix is rewritten to a plain "\\". The regex matches
                        // only a bare drive root such as "C:\" or a share root "\\server\share",
                        // and directory creation is skipped for those.
                        String folder = details.output_folder.Replace(@"\\?\UNC\", @"\\");
                        var rx = new Regex(@"^((\\\\[^\\]+\\[^\\]+\\?)|(\w:\\))$");
                        if (rx.Matches(folder).Count == 0)
                        {
                            Directory.CreateDirectory(folder);
                        }

                        String file_name = details.build_output_file_name(gui.ResultsDir, ".txt");

                        details.logger = new Logger(file_name);

                        // This chooses the file's task and attaches details to it; the following
                        // lines read the logger through fle.CurrentTask.
                        build_file_task_list(fle, p, details);

                        // Status NONE is one of the two states in which a worker will start
                        // running the chain.
                        fle.CurrentTask.details.logger.Status = TaskStatus.NONE;
                        // Mark this file-task for processing
                        if (fle.CurrentTask.GetType().Name != "DummyTask")
                        {
                            fle.CurrentTask.details.logger.StatusLineOne = "Scheduled";
                            queue_file_processing(fle);
                        }
                        else
                        {
                            details.logger.LogStream.WriteLine("This file is not suitable");
                            details.logger.LogStream.Flush();
                            details.logger.LogStream.Close();
                            details.logger.StatusLineOne = "This file is not suitable";
                            details.logger.Status = TaskStatus.FAILED;
                        }
                    }
                }
                _added_all_tasks = true;
                // Setting the flag and then waking the manager lets it spot completion even when
                // the queue has already been drained.
                _task_queued.Set();
            }
            finally
            {
                CodeAccessPermission.RevertAssert();                
            }
        }

        /**
         * Checks if a given file holds all the requirements for the passed Tasks
         */
        public bool file_is_suitable(FileSystemInfo file, string[] task_ids)
        {
            // Each name is turned into a fresh task through a constructor taking this controller.
            // The method returns true at the first task that suits the file, throws on a name that
            // cannot be resolved, and returns false for an empty array.
            foreach (string task_name in task_ids)
            {
                Type task_type = Type.GetType(task_name);
                if (task_type == null)
                {
                    throw new ApplicationException("An invalid task type was specified: " + task_name);
                }

                ConstructorInfo ctor = task_type.GetConstructor(new Type[] {GetType()});
                var task = (ITask) ctor.Invoke(new object[] {this});

                if (task == null)
                {
                    throw new ApplicationException("Could not instantiate task with name: " + task_type);
                }

                if (task.suits_file(file.FullName))
                {
                    return true;
                }
            }
            return false;
        }

        /**
         * STAGE TWO
         */
        private void queue_file_processing(GuiTaskBroker.FileTasks file_tasks)
        {
            // The lock is needed because the manager thread removes items concurrently.
            lock (_queued_tasks)
            {
                _queued_tasks.Add(file_tasks);
            }
            _task_queued.Set();
        }

        /**
         * Returns the current list of queued tasks
         */
        public ArrayList queued_tasks { get { return _queued_tasks; } }

        /// <summary>
        /// Filled by the manager thread at start-up and read by cancel_tasks; index i matches
        /// worker_thrds[i] and handles[i].
        /// </summary>
        private ArrayList worker_threads { get; set; }

        /**
         * Hands queued file tasks to worker threads as they become ready
         */
        private void manage_running_threads()
        {
            try
            {
                // Each WorkerThread is paired by index with the Thread running its perform method,
                // so a WaitAny index on the handles identifies the worker.
                worker_threads = new ArrayList(_thread_count);
                var worker_thrds = new ArrayList(_thread_count);
                for (var i = 0; i < _thread_count; i++)
                {
                    var thd = new WorkerThread(this);
                    worker_threads.Add(thd);
                    var th = new Thread(thd.perform){IsBackground = true};
                    worker_thrds.Add(th);
                    th.Start();
                }
                var handles = new WaitHandle[worker_thrds.Count];
                try
                {
                    var handed_out = false;
                    // WaitOne with a zero timeout only polls, so the loop keeps going until
                    // terminate is set.
                    while (!_terminate.WaitOne(0, true))
                    {
                        while (_queued_tasks.Count == 0)
                        {
                            // WaitAll blocks until every worker has finished its file and set
                            // ready again. handed_out is true only after the loop below has filled
                            // handles with each worker's ready event.
                            if (_added_all_tasks && handed_out)
                            {
                                // Wait until all the threads are complete
                                WaitHandle.WaitAll(handles);
                                handed_out = false;
                                gui.NotifyFinished();
                            }
                            // Index 0 is terminate. Returning runs the finally block, which stops
                            // the workers.
                            int signal_index = WaitHandle.WaitAny(new WaitHandle[] { _terminate, _task_queued });
                            if (signal_index == 0)
                            {
                                return;
                            }
                        }

                        // The handles are refilled on each pass from the workers' ready events.
                        for (var i = 0; i < worker_thrds.Count; i++)
                        {
                            var item = (WorkerThread) worker_threads[i];
                            handles[i] = item.ready;
                        }

                        // This blocks until some worker is idle; when several are ready, WaitAny
                        // returns the lowest index.
                        int thd_idx = WaitHandle.WaitAny(handles);
                        var thd = (WorkerThread) worker_threads[thd_idx];
                        // Locking the worker matches cancel_tasks and the worker's own reset.
                        // Ready is cleared before start_task is set so the same worker is not
                        // picked twice.
                        lock (thd)
                        {
                            lock (_queued_tasks)
                            {
                                thd.running_file_tasks = (GuiTaskBroker.FileTasks) queued_tasks[0];
                                queued_tasks.RemoveAt(0);
                            }
                            thd.ready.Reset();
                            thd.start_task.Set();
                        }
                        handed_out = true;

                        // This checks for completion right after the last file is handed out, so
                        // NotifyFinished follows as soon as the workers drain.
                        if (_added_all_tasks && queued_tasks.Count == 0)
                        {
                            // Wait until all the threads are complete
                            WaitHandle.WaitAll(handles);
                            handed_out = false;
                            gui.NotifyFinished();
                        }
                    }
                }
                finally
                {
                    // Each worker gets its terminate event, then half a second to exit before it
                    // is aborted.
                    for (var i = 0; i < worker_thrds.Count; i++)
                    {
                        var thd = (WorkerThread)worker_threads[i];
                        thd.terminate.Set();
                        if(!((Thread)worker_thrds[i]).Join(500))
                        {
                            ((Thread)worker_thrds[i]).Abort();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message chains every inner exception with its stack trace; it is written
                // under the application-data folder and then rethrown.
                string msg = string.Empty;
                Exception inner = e;
                while (inner != null)
                {
                    if (msg.Length > 0)
                    {
                        msg += "\r\nInnerException:\r\n";
                    }
                    msg += inner+"\r\nStack trace: "+inner.StackTrace;
                    inner = inner.InnerException;
                }
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                path = Path.Combine(path, "LanroNia");
                Directory.CreateDirectory(path);
                path = Path.Combine(path, "TaskManager_crash.txt");
                File.WriteAllText(path, msg);
                throw;
            }
        }

        public GuiTaskBroker gui
        {
            set { _broker = value; }
            get { return _broker; }
        }

        /// <summary>
        /// On the finalizer path (disposing false), managed objects are left alone; only the flag
        /// is set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    terminate();
                    close_results_log();
                }
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Queued files have their current task and each later task cancelled, with the loop from
        /// CurrentTaskIndex including the current one again. Running files get the same treatment
        /// from their current index onward. Locks are taken queue then file, and worker then file.
        /// </summary>
        public void cancel_tasks()
        {
            lock (_queued_tasks)
            {
                foreach (object obj in queued_tasks)
                {
                    GuiTaskBroker.FileTasks fle = (GuiTaskBroker.FileTasks)obj;
                    lock (fle)
                    {
                        fle.CurrentTask.cancel();
                        for (int i = fle.CurrentTaskIndex; i < fle.Tasks.Count; ++i)
                        {
                            fle.Tasks[i].cancel();
                        }
                    }
                }
            }

            foreach (WorkerThread thd in worker_threads)
            {
                lock (thd)
                {
                    if (thd.running_file_tasks != null)
                    {
                        lock (thd.running_file_tasks)
                        {
                            for (int i = thd.running_file_tasks.CurrentTaskIndex; i < thd.running_file_tasks.Tasks.Count; ++i)
                            {
                                thd.running_file_tasks.Tasks[i].cancel();
                            }
                        }
                    }
                }
            }
        }

        public BatchResultsLogOut results_log { get { return _results_log; } }

        /// <summary>
        /// Unresolvable names are skipped here, whereas file_is_suitable throws on them. Every
        /// resolved task is kept, and the first that suits the file is chosen. For example, with
        /// ids A, B and C where B and C suit, the list is A, B, C and the index is 1. With no
        /// match, a DummyTask is appended and chosen.
        /// </summary>
        private void build_file_task_list(GuiTaskBroker.FileTasks file, Params p, TaskParams task_params)
        {
            var tasks = new List<ITask>(p.task_ids.Length);
            var task_idx = 0;
            bool suitable_task_specified = false;
            // Check for tasks that support this file extension 
            foreach (string task_type in p.task_ids)
            {
                var t = Type.GetType(task_type);
                if (t != null)
                {
                    var ctor = t.GetConstructor(new[] { GetType() });
                    var task = (ITask)ctor.Invoke(new object[] { this });

                    tasks.Add(task);

                    if (suitable_task_specified == false && task.suits_file(file.FileName))
                    {
                        task_idx = tasks.Count - 1;
                        suitable_task_specified = true;
                    }
                }
            }
            if (suitable_task_specified == false)
            {
                tasks.Add(new DummyTask(this));
                task_idx = tasks.Count - 1;
            }
            // Only the chosen task receives this file's TaskParams.
            tasks[task_idx].details = task_params;

            file.SetTasks(tasks, task_idx);
        }

        /// <summary>
        /// Calls the cleanup delegate only if one has been assigned through
        /// ITaskController.TaskCleanup.
        /// </summary>
        public void PerformTaskCleanup()
        {
            if(_task_cleanup != null)
                _task_cleanup();
        }

        #region ITaskController Members

        TaskCleanupFunction ITaskController.TaskCleanup
        {
            get { return _task_cleanup; }
            set { _task_cleanup = value; }
        }

        public bool QueuedAllTasks { get; set; }

        #endregion
    }

    #region WorkerThread

    /// <summary>
    /// Processes one file at a time, coordinated with the manager through three events: ready (set
    /// by the worker when idle), start_task (set by the manager after assigning running_file_tasks)
    /// and terminate.
    /// </summary>
    internal class WorkerThread
    {
        private readonly TaskController _task_controller;
        public ManualResetEvent ready;
        public GuiTaskBroker.FileTasks running_file_tasks;
        public AutoResetEvent start_task;
        public ManualResetEvent terminate;

        public WorkerThread(TaskController task_controller)
        {
            _task_controller = task_controller;
            ready = new ManualResetEvent(false);
            start_task = new AutoResetEvent(false);
            terminate = new ManualResetEvent(false);
        }

        public void perform()
        {
            new FileIOPermission(PermissionState.Unrestricted).Assert();   

            try
            {
                while(true)
                {
                    // Ready is set at the top of every pass so the manager can pick this worker
                    // for the next file.
                    ready.Set();

                    // terminate is at index 0, so it wins if both events are signalled.
                    int signaled_initial = WaitHandle.WaitAny(new WaitHandle[] { terminate, start_task });
                    if (signaled_initial == 0)
                    {
                        return;
                    }

                    try
                    {
                        // The chain advances while a valid task remains and its status is NONE or
                        // RUNNING; a FAILED status ends it.
                        while (running_file_tasks.valid_task() && (running_file_tasks.CurrentTask.details.logger.Status == TaskStatus.NONE || running_file_tasks.CurrentTask.details.logger.Status == TaskStatus.RUNNING))
                        {
                            ITask task = running_file_tasks.CurrentTask;

                            try
                            {
                                task.init_perform();
                                task.end_time = DateTime.Now;
                                // After a task completes the chain moves on. When no task remains,
                                // one results line is written for the file.
                                running_file_tasks.initialize_next_task();

                                if(!running_file_tasks.valid_task())
                                {
                                    // There are no further tasks, write the results file line
                                    _task_controller.results_log.write_file_results(running_file_tasks);
                                }
                            }
                            catch (TaskCancelled)
                            {
                                // A cancelled task records its end time and reports the cancel;
                                // the loop condition then decides whether to go on.
                                task.end_time = DateTime.Now;
                                task.signal_successful_cancel();
                            }
                            catch (Exception e2)
                            {
                                // The failure is logged and a results line is written. The FAILED
                                // status is set last, and that status ends the loop.
                                string msg = string.Format("Failed to perform task {0} on file: {1} due to error:\r\n", task.name, task.details.input_file);
                                msg += e2.Message;
                                task.details.logger.LogStream.WriteLine(msg);
                                task.details.logger.LogTimestamp();
                                task.details.logger.StatusLineOne = "Failed. View the log for more details";
                                task.details.logger.StatusLineTwo = "";
                                task.end_time = DateTime.Now;
                                _task_controller.results_log.write_file_results(running_file_tasks);
                                task.details.logger.Status = TaskStatus.FAILED;
                            }
                            finally
                            {
                                // The log is flushed after every task, whatever the outcome.
                                task.details.logger.LogStream.Flush();
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Teardown calls perform_post from the current task back to index 0,
                            // in reverse order, skipping null entries and ignoring any exception.
                            for (int i = running_file_tasks.CurrentTaskIndex; i >= 0; --i)
                            {
                                var t = running_file_tasks.GetTask(i);
                                if (t != null)
                                {
                                    t.perform_post();
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Eat-all exceptions from tear-down
                        }
                        // Only the current task's log stream is closed here.
                        running_file_tasks.CurrentTask.details.logger.LogStream.Close();
                    }

                    lock (this)
                    {
                        // Clearing the file under the same lock the manager and cancel_tasks use
                        // means they see either the finished file or none.
                        running_file_tasks = null;
                    }

                }
            }
            catch { }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }

    #endregion

    #region ThreadControl

    /// <summary>
    /// A Control subclass whose only member is a delegate type that returns a Control.
    /// </summary>
    public class ThreadControl : Control
    {
        /**
         * Delegate which can create a control to run on the main thread
         */
        public delegate Control ControlCreator();
    }

    #endregion
}
