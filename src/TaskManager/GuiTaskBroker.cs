/*
 * Runs per-file task chains on a TaskController and forwards their progress to a UI thread.
 * Start() takes a list of FileTasks, hooks each file's status and current-task events, and hands
 * the list to the controller along with ids derived from the TaskConfig XML. Each FileTasks then
 * advances through its tasks, feeding each task's output file into the next task's input. Status
 * callbacks reach subscribers through the SynchronizationContext when one was given, otherwise
 * through the Control, otherwise on the raising thread. The file list and the results directory
 * may only change while no file reports a running task, and the server proxy exists only after a
 * session-id constructor or login().
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;
using System.Linq;

namespace TaskManager
{
    /// <summary>
    /// Implements the UI into the Task Manager.
    /// </summary>
    /// <remarks>
    /// This class manages the UI elements for the Task Manager including the
    /// task list and the user prompts.
    /// </remarks>
    public class GuiTaskBroker : System.IDisposable, ILoginManager
    {
        /// <summary>
        /// Receives a snapshot of one file's current task; subscribers get it on the UI thread when
        /// a context or control is available.
        /// </summary>
        public delegate void TaskStatusChangedDelegate(TaskStatus status);

        #region contstructors etc
        /// <summary>
        /// Marshalling targets: each constructor sets only one of _gui and _context, and every
        /// forwarding method tries _context first, then _gui, then calls directly.
        /// </summary>
        private Control _gui;
        private SynchronizationContext _context;
        private TaskController _task_controller;
        /// <summary>
        /// Replaced wholesale by Start(); read by TasksRunning, the Finished subscription check and
        /// GetTaskResults.
        /// </summary>
        private List<FileTasks> _file_tasks = new List<FileTasks>();
        private string _app_name;
        private string _displayable_app_name;
        private string _user_agent;
        private string _web_services;
        private Config _config = new Config();
        /// <summary>
        /// This is a public delegate field rather than an event, so callers can assign it outright;
        /// when it is null, status forwarding is skipped.
        /// </summary>
        public TaskStatusChangedDelegate TaskStatusChanged;

        /// <summary>
        /// initializes the object.
        /// the task list is constructed from the arguments, but no tasks are executed until start() is called.
        /// </summary>
        /// <param name="gui">a GUI container that can be used to invoke controls</param>
        /// <param name="app_name">name of the application for the user agent</param>
        /// <param name="server">base path for the BriveTorServer</param>
        /// <param name="task_config_params_xml">task params to pass to tasks</param>

        [Obsolete(
            "This constructor is obsolete. Please see the documentation for the preferred method of asynchronous execution",
            false)]
        public GuiTaskBroker(Control gui, string app_name, string displayable_app_name, string server, string web_services, string task_config_params_xml, int thread_count)
        {
            // This overload creates no server proxy, so User returns an empty string and SessionId
            // cannot be used until login() is called.
            _gui = gui;
            _task_controller = new TaskController(this, thread_count);

            AppName = app_name;
            DisplayableAppName = displayable_app_name;
            WebServices = web_services;
            // The XML is parsed here, so malformed input throws out of the constructor, and an
            // empty string leaves the task parameters null, which makes TaskIds empty.
            TaskConfigParamsXML = task_config_params_xml;
        }

        /// <summary>
        /// initializes the object.
        /// the task list is constructed from the arguments, but no tasks are executed until start() is called.
        /// </summary>
        /// <param name="context">a synchronization context that can be used to invoke controls</param>
        /// <param name="app_name">name of the application for the user agent</param>
        /// <param name="task_config_params_xml">task params to pass to tasks</param>

        public GuiTaskBroker(SynchronizationContext context, string app_name, string displayable_app_name, string web_services, string task_config_params_xml, int thread_count)
        {
            _context = context;
            _task_controller = new TaskController(this, thread_count);

            AppName = app_name;
            DisplayableAppName = displayable_app_name;
            WebServices = web_services;
            TaskConfigParamsXML = task_config_params_xml;
        }

        /// <summary>
        /// initializes the object.
        /// the task list is constructed from the arguments, but no tasks are executed until start() is called.
        /// </summary>
        /// <param name="gui">a GUI container that can be used to invoke controls</param>
        /// <param name="app_name">name of the application for the user agent</param>
        /// <param name="server">base path for the BriveTorServer</param>
        /// <param name="task_config_params_xml">task params to pass to tasks</param>
        public GuiTaskBroker(Control gui, string app_name, string displayable_app_name, string server, string web_services, string task_config_params_xml, string session_id, int thread_count)
        {
            _gui = gui;
            _task_controller = new TaskController(this, thread_count);

            AppName = app_name;
            DisplayableAppName = displayable_app_name;
            WebServices = web_services;
            TaskConfigParamsXML = task_config_params_xml;

            // Session-id overloads build the proxy at once and attach an existing session instead
            // of logging in; DisplayableAppName and WebServices must already be set, which is why
            // this comes after them.
            _server_proxy = new ServerCommunication.ASMServer(DisplayableAppName, WebServices);
            _server_proxy.SessionId = session_id;
        }

        /// <summary>
        /// initializes the object.
        /// the task list is constructed from the arguments, but no tasks are executed until start() is called.
        /// </summary>
        /// <param name="context">a synchronization context that can be used to invoke controls</param>
        /// <param name="app_name">name of the application for the user agent</param>
        /// <param name="task_config_params_xml">task params to pass to tasks</param>
        public GuiTaskBroker(SynchronizationContext context, string app_name, string displayable_app_name, string web_services, string task_config_params_xml, string session_id, int thread_count)
        {
            _context = context;
            _task_controller = new TaskController(this, thread_count);

            AppName = app_name;
            DisplayableAppName = displayable_app_name;
            WebServices = web_services;
            TaskConfigParamsXML = task_config_params_xml;

            _server_proxy = new ServerCommunication.ASMServer(DisplayableAppName, WebServices);
            _server_proxy.SessionId = session_id;
        }

        #endregion

        #region properties

        /// <summary>
        /// read-only exposure of the task controller object for statistics purposes
        /// </summary>
        public TaskController TaskController
        {
            get
            {
                return _task_controller;
            }
        }

        /// <summary>
        /// Returns a copy, so callers and TasksRunning can enumerate it while Start() swaps the
        /// underlying list; the FileTasks objects themselves are shared.
        /// </summary>
        public List<FileTasks> Files
        {
            get
            {
                return new List<FileTasks>(_file_tasks);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// starts all the tasks in order.  not necessary to call if they have already been started.
        /// </summary>

        public void Start(List<FileTasks> files)
        {
            // Refuses to restart while any file from the previous run still reports a running
            // task.
            if (TasksRunning())
            {
                throw new TasksRunningException();
            }

            _file_tasks = files;
            // Handlers are attached before perform() so no status change from the first tasks is
            // missed; passing the same FileTasks objects to a second Start() attaches the handlers
            // again.
            foreach (FileTasks f in files)
            {
                f.TaskStatusChanged += task_status_changed;
                f.CurrentTaskChanged += current_task_changed;
            }
            // TaskIds builds a fresh array on each read, so the ids given to the controller
            // reflect the parameters set before this call.
            _task_controller.perform(new TaskController.Params { files = _file_tasks, task_ids = TaskIds });
        }

        /// <summary>
        /// Post and BeginInvoke return without waiting, so the UI handler runs later on its own
        /// thread; only the no-target branch runs it synchronously on the task thread. Any
        /// exception from marshalling, such as BeginInvoke on a control without a handle, is
        /// swallowed so it cannot reach the task thread.
        /// </summary>
        private void task_status_changed(TaskStatus status)
        {
            if (TaskStatusChanged == null) return;
            try
            {
                if (_context != null)
                    _context.Post((o) => TaskStatusChanged((TaskStatus)o), status);
                else if (_gui != null)
                    _gui.BeginInvoke(TaskStatusChanged, status);
                else
                    TaskStatusChanged(status);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised after a file moves to its next task; it reports the new current task's status,
        /// not old_task's, using the same three-way marshalling as task_status_changed.
        /// </summary>
        private void current_task_changed(FileTasks file, ITask old_task)
        {
            if (TaskStatusChanged == null) return;
            try
            {
                if (_context != null)
                    _context.Post((o) => TaskStatusChanged((TaskStatus)o), file.Status);
                else if (_gui != null)
                    _gui.BeginInvoke(TaskStatusChanged, file.Status);
                else
                    TaskStatusChanged(file.Status);
            }
            catch
            {
            }
        }

        /// <summary>
        /// cancels core execution of the task list.
        /// </summary>
        public void Cancel()
        {
            TaskController.cancel_tasks();
        }

        public string AppName
        {
            get
            {
                return _app_name;
            }
            set
            {
                _app_name = value;
            }
        }

        public string DisplayableAppName
        {
            get
            {
                return _displayable_app_name;
            }
            set
            {
                _displayable_app_name = value;
            }
        }

        /// <summary>
        /// Falls back to DisplayableAppName when no explicit value is set: with _user_agent null
        /// and DisplayableAppName "Scanner" this returns "Scanner", and setting an empty string
        /// restores the fallback.
        /// </summary>
        public string UserAgent
        {
            get
            {
                if (!string.IsNullOrEmpty(_user_agent))
                {
                    return _user_agent;
                }
                return DisplayableAppName;
            }
            set
            {
                _user_agent = value;
            }
        }

        public string User
        {
            get
            {
                // Never returns null: an empty string stands both for no proxy yet and for a proxy
                // without a user name.
                return (ServerProxy == null)
                    ? ""
                    : (ServerProxy.Username == null)
                          ? ""
                          : ServerProxy.Username;
            }
        }

        public string WebServices
        {
            get
            {
                return _web_services;
            }
            set
            {
                _web_services = value;
            }
        }

        /// <summary>
        /// Reads and writes the proxy's session directly, so it needs a proxy from a session-id
        /// constructor or login(); setting it does not create one.
        /// </summary>
        public string SessionId
        {
            get
            {
                return ServerProxy.SessionId;
            }
            set
            {
                ServerProxy.SessionId = value;
            }
        }

        /// <summary>
        /// set params over individual tasks.  tasks have to look for params relating to
        /// them in a global task param collection.  this is done through the Task.config_params() method.
        /// </summary>
        public string TaskConfigParamsXML
        {
            // A non-empty value replaces the whole parameter set rather than merging into it.
            set
            {
                //
                // if the input is otherwise empty, don't put a task params blob in the request.  we've no way of
                // knowing it's no longer wanted otherwise.
                if (string.IsNullOrEmpty(value))
                    return;

                _task_config_params = new System.Collections.Specialized.ListDictionary();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities referenced by the XML are not
                // fetched.
                doc.XmlResolver = null;
                // Malformed XML throws XmlException here, after _task_config_params has already
                // been replaced by an empty dictionary, so TaskIds then returns no ids.
                doc.LoadXml(value);
                // Only the direct children of a root element named TaskConfig count; any other
                // root yields an empty set. For <TaskConfig><Scan/><Report/></TaskConfig> the keys
                // are Scan and Report, and each value is that element's full markup including
                // attributes and children.
                System.Xml.XmlNodeList nodes = doc.SelectNodes("/TaskConfig/*");

                foreach (System.Xml.XmlNode node in nodes)
                {
                    // ListDictionary keeps insertion order, so TaskIds lists ids in document
                    // order; Add throws ArgumentException when two child elements share a name.
                    _task_config_params.Add(node.Name, node.OuterXml);
                }
            }
        }

        #endregion

        /// <summary>
        /// Checks whether the broker can be closed, i.e. no tasks are running
        /// </summary>
        public bool CanClose()
        {
            return !TasksRunning();
        }

        /// <summary>
        /// A file counts as running until its final task completes, fails or is cancelled (see
        /// FileTasks.TaskRunning); an empty file list is never running.
        /// </summary>
        public bool TasksRunning()
        {
            foreach (FileTasks f in Files)
                if (f.TaskRunning()) return true;
            return false;
        }

        public void PerformCleanup()
        {
            if (TasksRunning())
            {
                throw new System.ApplicationException("Cannot perform cleanup while tasks are running");
            }
            _task_controller.PerformTaskCleanup();
        }

        #region internal members

        /// <summary>
        /// The setter is internal, so only code in this assembly can swap the configuration object.
        /// </summary>
        public Config Configuration
        {
            get
            {
                return _config;
            }
            internal set
            {
                _config = value;
            }
        }

        private string _results_dir;
        public string ResultsDir
        {
            get
            {
                // Computed on first read and cached: for AppName "Scan" this is the
                // LocalApplicationData folder plus BriveTor\TaskManager\Scan, created if missing;
                // with AppName null the last segment is left off, and later AppName changes do not
                // alter the cached path.
                if (_results_dir == null)
                {
                    string path_base = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    path_base += "\\BriveTor\\TaskManager";
                    if (AppName != null) path_base += "\\" + AppName;
                    if (!System.IO.Directory.Exists(path_base))
                    {
                        System.IO.Directory.CreateDirectory(path_base);
                    }
                    _results_dir = path_base;
                }
                return _results_dir;
            }
            set
            {
                if (TasksRunning()) throw new TasksRunningException();
                // The existence check and creation turn a long-path UNC prefix back into a plain
                // UNC path, e.g. \\?\UNC\host\share\out becomes \\host\share\out, but the stored
                // value keeps the prefix as given; a null value throws before anything is stored.
                if (!System.IO.Directory.Exists(value.Replace("\\\\?\\UNC\\","\\\\")))
                {
                    System.IO.Directory.CreateDirectory(value.Replace("\\\\?\\UNC\\", "\\\\"));
                }

                _results_dir = value;
            }
        }

        private System.Collections.Specialized.ListDictionary _task_config_params;

        /// <summary>
        /// Null until TaskConfigParamsXML receives a non-empty value; keys are element names and
        /// values are the element markup.
        /// </summary>
        internal System.Collections.Specialized.ListDictionary TaskConfigParams
        {
            get
            {
                return _task_config_params;
            }
        }

        internal string[] TaskIds
        {
            get
            {
                // With no parameters there are no task ids at all.
                if (TaskConfigParams == null)
                    return new string[0];
                // Every key becomes an id except CallResultHandler, which is left out of the array
                // size and skipped in the loop. For keys Scan, CallResultHandler, Report the
                // result is TaskManager.Tasks.Scan and TaskManager.Tasks.Report, in insertion
                // order.
                string[] ids = new string[TaskConfigParams.Contains("CallResultHandler") ? TaskConfigParams.Keys.Count - 1 : TaskConfigParams.Keys.Count];
                int i = 0;
                foreach (string key in TaskConfigParams.Keys)
                {
                    if (key != "CallResultHandler")
                        ids[i++] = "TaskManager.Tasks." + key;
                }
                return ids;
            }
        }

        /// <summary>
        /// The controller judges the file against the tasks named by the current TaskIds, so the
        /// answer depends on the last TaskConfigParamsXML set.
        /// </summary>
        public bool FileIsSuitable(System.IO.FileSystemInfo file)
        {
            return _task_controller.file_is_suitable(file, TaskIds);
        }

        public BatchResultsLogOut ResultsLog
        {
            get
            {
                return TaskController.results_log;
            }
        }
        #endregion
        #region authentication stuff
        /// <summary>
        /// Wrapper around the Server - used by tasks
        /// </summary>
        internal ServerCommunication.ASMServer ServerProxy
        {
            // Null until a session-id constructor or login() creates it.
            get
            {
                return _server_proxy;
            }
        }

        /// <summary>
        /// Each call discards any previous proxy and builds a new one from DisplayableAppName and
        /// WebServices. A failing server login surfaces as an ApplicationException whose message is
        /// the server's description, with the original as inner exception; by then _server_proxy
        /// already holds the new proxy whose login failed.
        /// </summary>
        public void login(string username, string password, string server, string database, string sqlusername, string sqlpassword)
        {
            try
            {
                _server_proxy = new ServerCommunication.ASMServer(DisplayableAppName, WebServices);
                _server_proxy.Login(username, password, server, database, sqlusername, sqlpassword);

                // Opens or creates a named manual-reset event in the session-local namespace,
                // initially unsignalled; it is reached only after a successful login.
                _auth_event = new EventWaitHandle(false, EventResetMode.ManualReset, "Local\\CW_FEF765EC-0702-4ba5-BED5-84CA8D56B598");
            }
            catch (ServerCommunication.ServerException e)
            {
                throw new ApplicationException(e.description, e);
            }
        }

        ServerCommunication.ASMServer _server_proxy = null;
        EventWaitHandle _auth_event;

        #endregion authentication stuff
        /// <summary>
        /// Thrown by operations that must not overlap a run, such as Start, the ResultsDir setter,
        /// SetTasks and GetTaskResults.
        /// </summary>
        public class TasksRunningException : System.Exception
        {
            public TasksRunningException() { }
        }

        #region IDisposable Members
        /// <summary>
        /// Disposes the task controller; the FileTasks objects and the server proxy are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            _task_controller.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region special results handling
        public void call_results_handler()
        {
            if (TasksRunning()) throw new TasksRunningException();
        }

        public delegate void ResultsHandlerCompleteDelegate(Exception err);

        public ResultsHandlerCompleteDelegate ResultsHandlerComplete;
        /// <summary>
        /// Uses the same context-then-control-then-direct order as the status forwarding and
        /// likewise swallows marshalling errors.
        /// </summary>
        private void OnResultsHandlerComplete(Exception err)
        {
            if (ResultsHandlerComplete == null)
                return;
            
            try
            {
                if (_context != null)
                    _context.Post((o) => ResultsHandlerComplete(err), err);
                else if (_gui != null)
                    _gui.BeginInvoke(ResultsHandlerComplete, err);
                else
                    ResultsHandlerComplete(err);
            }
            catch
            {
            }
        }
        #endregion
        #region invoke
        /// <summary>
        /// Unlike the status forwarding, this blocks: SynchronizationContext.Send and
        /// Control.Invoke wait until fn has run on the target thread before returning.
        /// </summary>
        public void Invoke(Action<object> fn, object state)
        {
            if (_context != null)
                _context.Send((o) => fn(o), state);
            else if (_gui != null)
                _gui.Invoke(fn, state);
            else
                fn(state);
        }
        #endregion
        #region file task
        /// <summary>
        /// Value snapshot of a file's current task, filled when FileTasks.Status is read; later
        /// changes to the task do not show in an existing instance, although TaskGui and File still
        /// refer to live objects.
        /// </summary>
        public struct TaskStatus
        {
            public FileTasks File;
            public string Name;
            public string OutputBaseName;
            public string Description;
            public TaskManager.TaskStatus Status;
            public string StatusLineOne;
            public string StatusLineTwo;
            public DateTime StartTime;
            public DateTime EndTime;
            public string LogFile;
            public bool HasWarnings;
            public ISupportTaskGui TaskGui;
        }

        /// <summary>
        /// Ordered chain of tasks for one file, with a cursor that initialize_next_task advances.
        /// Only the current task's logger is subscribed, and its changes surface as
        /// TaskStatusChanged snapshots.
        /// </summary>
        public class FileTasks
        {
            private string _file;
            private string _data;
            private List<ITask> _tasks = new List<ITask>();

            public FileTasks(string file)
            {
                FileName = file;
            }

            public string FileName
            {
                get
                {
                    return _file;
                }
                internal set
                {
                    _file = value;
                }
            }

            public string Data
            {
                get
                {
                    return _data;
                }
                set
                {
                    _data = value;
                }
            }

            public bool Running
            {
                get
                {
                    return TaskRunning();
                }
            }
            
            /// <summary>
            /// Returns a copy so callers cannot reorder or grow the chain; the ITask objects are
            /// shared.
            /// </summary>
            internal List<ITask> Tasks
            {
                get
                {
                    return new List<ITask>(_tasks);
                }
            }

            /// <summary>
            /// The list is stored, not copied, and must be non-empty because the starting task's
            /// logger is subscribed at once; a starting index past the end makes the last task
            /// current.
            /// </summary>
            internal void SetTasks(List<ITask> tasks, int starting_task_index)
            {
                if (TaskRunning()) throw new TasksRunningException();
                _tasks = tasks;
                _current_task_index = starting_task_index;
                CurrentTask.details.logger.StatusChanged += status_changed;
            }

            private void status_changed(Logger logger)
            {
                // Raised synchronously on the thread that changed the logger; the broker's handler
                // does the UI marshalling.
                TaskStatusChanged(Status);
            }

            internal TaskStatus Status
            {
                get
                {
                    // Needs a current task, so an empty chain cannot produce a status; each read
                    // builds a new snapshot from the current task and its logger.
                    return new TaskStatus
                               {
                                   File = this,
                                   Name = CurrentTask.name,
                                   Description = CurrentTask.description,
                                   Status = CurrentTask.details.logger.Status,
                                   StatusLineOne = CurrentTask.details.logger.StatusLineOne,
                                   StatusLineTwo = CurrentTask.details.logger.StatusLineTwo,
                                   StartTime = CurrentTask.start_time,
                                   EndTime = CurrentTask.end_time,
                                   HasWarnings = CurrentTask.details.logger.HasWarnings,
                                   TaskGui = CurrentTask as ISupportTaskGui,
                                   OutputBaseName = CurrentTask.details.output_base_name,
                                   LogFile = CurrentTask.details.logger.LogFile
                               };
                }
            }

            internal event TaskStatusChangedDelegate TaskStatusChanged;

            /// <summary>
            /// Task Status progress based on the number of completed task instances.
            /// The value range: 0 - Tasks.Length
            /// The value of Tasks.Length is returned when the last task has completed or the task list is empty.
            /// </summary>
            public int CompletedTaskCount
            {
                get
                {
                    // Tasks without details or logger are skipped rather than counted; three tasks
                    // with statuses COMPLETE, RUNNING and NONE give 1.
                    return _tasks.Where(t => t.details != null && t.details.logger != null).Where(t => t.details.logger.Status == TaskManager.TaskStatus.COMPLETE).Count();
                }
            }

            /// <summary>
            /// Check to see if any of the tasks are currently running.  if an exception is thrown
            /// during execution of a task, this method returns false.
            /// </summary>
            internal bool TaskRunning()
            {
                // Locks the FileTasks instance, the same lock CurrentTask, GetTask and
                // initialize_next_task take, so the status is read against a cursor that cannot
                // move meanwhile.
                lock (this)
                {
                    ITask task = CurrentTask;
                    // Only an empty chain has no current task.
                    if (task == null) return false;
                    switch (task.details.logger.Status)
                    {
                        case TaskManager.TaskStatus.FAILED:
                        case TaskManager.TaskStatus.CANCELLED:
                            return false;
                        //
                        // NONE means that a task has not been initialized and not set to running.
                        //
                        case TaskManager.TaskStatus.NONE:
                        case TaskManager.TaskStatus.RUNNING:
                        case TaskManager.TaskStatus.NEED_INPUT:
                            return true;
                        case TaskManager.TaskStatus.COMPLETE:
                            // A completed task keeps the file running only if another task
                            // follows: with three tasks, COMPLETE at index 1 gives 1 < 2, true,
                            // and at index 2 gives false. Once the cursor is past the end,
                            // CurrentTask is the last task and this check is false as well.
                            return _current_task_index < _tasks.Count - 1;
                    }
                    return false;
                }
            }

            #region task iteration members
            /// <summary>
            /// May equal the task count, the state after the last task, in which CurrentTask still
            /// answers with the last task.
            /// </summary>
            private int _current_task_index = 0;
            internal int CurrentTaskIndex
            {
                get
                {
                    return _current_task_index;
                }
                // Unlike SetTasks and initialize_next_task, this setter takes no lock and moves no
                // logger subscription.
                set
                {
                    _current_task_index = value;
                }
            }

            internal ITask CurrentTask
            {
                get
                {
                    lock (this)
                    {
                        // An in-range index returns that task, an empty list returns null, and an
                        // index past the end returns the last task; for two tasks and index 2 this
                        // yields the task at index 1.
                        return (valid_task()) ?
                            _tasks[_current_task_index] : (_tasks.Count == 0) ?
                                null : _tasks[_tasks.Count - 1];
                    }
                }
            }

            internal ITask GetTask(int index)
            {
                lock (this)
                {
                    // Out-of-range indexes return null instead of throwing.
                    return (index >= 0 && index < _tasks.Count) ? _tasks[index] : null;
                }
            }

            internal bool valid_task()
            {
                return _current_task_index < _tasks.Count;
            }

            internal void initialize_next_task()
            {
                // Precondition: the chain is non-empty, since old_task's details are used
                // unconditionally.
                lock (this)
                {
                    ITask old_task = CurrentTask;
                    // detach event handler
                    old_task.details.logger.StatusChanged -= status_changed;

                    //
                    // this should put us in the "NO CURRENT TASK" state.
                    _current_task_index = _current_task_index + 1;

                    // copy details from previous task
                    // handle any chaining of members/maintenance of order of events
                    // by using CurrentTask, we're guaranteed to get the right task at the right time.
                    if (valid_task())
                    {
                        CurrentTask.details = (TaskParams)old_task.details.Clone();

                        // chain outputs
                        CurrentTask.details.input_file = old_task.details.output_file;
                        // Marking the new task RUNNING at once keeps TaskRunning true between
                        // tasks, and clearing the status lines stops the previous task's text from
                        // showing for the new one.
                        CurrentTask.details.logger.Status = TaskManager.TaskStatus.RUNNING;
                        CurrentTask.details.logger.StatusLineOne = "";
                        CurrentTask.details.logger.StatusLineTwo = "";
                        // reattach event handler
                        CurrentTask.details.logger.StatusChanged += status_changed;
                    }
                    // Past the last task CurrentTask falls back to old_task, so finishing the
                    // chain raises no CurrentTaskChanged; when raised, it runs inside the lock on
                    // the caller's thread.
                    if (CurrentTask != old_task && CurrentTaskChanged != null)
                        CurrentTaskChanged(this, old_task);
                }
            }
            #endregion
            internal delegate void CurrentTaskChangedDelegate(FileTasks sender, ITask old_task);
            internal event CurrentTaskChangedDelegate CurrentTaskChanged;

            public int TaskCount
            {
                get
                {
                    return _tasks.Count;
                }
            }
        }
        #endregion
        #region event
        /// <summary>
        /// Backing delegate for Finished; raised through Invoke, so handlers run synchronously on
        /// the UI thread when a context or control exists.
        /// </summary>
        private EventHandler _finished;
        public event EventHandler Finished
        {
            add
            {
                _finished += value;
                // A subscriber arriving after a run has ended is notified at once; the whole
                // invocation list is raised, so handlers added earlier run again. Before any
                // Start() the file list is empty and nothing is raised.
                if (_file_tasks.Any() && !TasksRunning())
                {
                    NotifyFinished();
                }
            }
            remove
            {
                _finished -= value;
            }
        }

        internal void NotifyFinished()
        {
            if (_finished == null)
                return;
            Invoke(o => _finished(this, EventArgs.Empty), null);
        }
        #endregion
        #region get task results
        public string GetTaskResults()
        {
            // Results come from each file's current task, so they are only read once nothing is
            // running.
            if (TasksRunning())
                throw new TasksRunningException();
            return GetTaskResultsForFiles(_file_tasks);
        }

        public static string GetTaskResultsForFiles(List<FileTasks> files)
        {
            // Produces a TaskResults root with one File element per file, its target attribute
            // holding the file name and its body the current task's result XML; two files give two
            // File children. That XML is written raw, not escaped, between CRLFs, and each file
            // must have a current task whose details carry a result.
            System.IO.StringWriter sw = new System.IO.StringWriter();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(sw);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartElement("TaskResults");
            foreach (FileTasks f in files)
            {
                writer.WriteStartElement("File");
                writer.WriteAttributeString("target", f.FileName);
                writer.WriteWhitespace("\r\n");
                writer.WriteRaw(f.CurrentTask.details.result.InnerXml);
                writer.WriteWhitespace("\r\n");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Closing the writer ends the open elements before the StringWriter's text is read.
            writer.Close();

            return sw.ToString();
        }
        #endregion
    }
}
