/*
 * Mirrors one server-side processing task for data binding. The constructor reads the task once,
 * and then a 5-second timer re-reads it through ProcessingTaskFacade. Each new snapshot is swapped
 * in, and PropertyChanged is raised for every field that differs. When a SynchronizationContext is
 * supplied, updates are marshalled onto it, so handlers run on that context. Repeated read
 * failures end polling and store an exception that every public getter rethrows. A locally set
 * State overrides the server status, and Dispose stops the timer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Timers;
using Obrotro.SDK.BriveTor.Facades;
using Global = Obrotro.SDK.BriveTor.Properties;
using ProcessingTask = BriveTor.ASM.Common.WebServices.ProcessingTask;
using Timer = System.Timers.Timer;

namespace Obrotro.SDK.BriveTor
{
    public sealed class ProcessingState : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True for Canceled, Failed and Completed. Because it reads State, it also rethrows a
        /// stored polling error.
        /// </summary>
        public bool IsFinished
        {
            get
            {
                switch (State)
                {
                    case RunningState.Canceled:
                    case RunningState.Failed:
                    case RunningState.Completed:
                        return true;

                    default:
                        return false;
                }
            }
        }

        private ProcessingTask _task;

        private Server _token;
        private SynchronizationContext _context;

        private Timer _timer;
        private Exception _error;
        /// <summary>
        /// Counts consecutive failed reads and is reset to zero by each successful read.
        /// </summary>
        private int _server_retries;

        /// <summary>
        /// Serialises timer callbacks with each other and with Dispose.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Builds a placeholder snapshot with Id int.MaxValue, status QUEUED and empty strings. The
        /// server-backed constructor then replaces this snapshot or compares the server task
        /// against it.
        /// </summary>
        internal ProcessingState()
        {
            _task                  = new ProcessingTask();
            _task.CancelRequested  = false;
            _task.CurrentAction    = string.Empty;
            _task.CurrentActionDetail   = string.Empty;
            _task.DateStarted      = DateTime.UtcNow;
            _task.Description      = string.Empty;
            _task.Id               = int.MaxValue;
            _task.Identifier       = string.Empty;
            _task.Login            = string.Empty;
            _task.Name             = string.Empty;
            _task.Progress         = 0;
            _task.Result           = string.Empty;
            _task.Status           = global::BriveTor.ASM.Common.WebServices.StatusEnum.QUEUED;
        }

        internal ProcessingState(SynchronizationContext context, Server server, int task_id, PropertyChangedEventHandler propertyChangedHandler = null) : this()
        {
            _token = server;
            ProcessingTaskFacade taskFacade = new ProcessingTaskFacade(_token);
            // The read happens synchronously before the timer exists, so a failure here propagates
            // out of the constructor and no polling starts.
            ProcessingTask task = taskFacade.Read(task_id);

            _context = context;

            _timer = new Timer(TimeSpan.FromSeconds(5).TotalMilliseconds);
            _timer.Elapsed += _timer_Elapsed;

            // With a handler, subscribing already raises State, and then Update compares the
            // server task with the placeholder and raises only the fields that differ. Send runs
            // that update synchronously on the context. Without a handler, the snapshot is
            // replaced silently.
            if (propertyChangedHandler != null)
            {
                PropertyChanged += propertyChangedHandler;
                if (Context == null)
                    Update(task);
                else
                    Context.Send((o) => { Update(task); }, null);
            }
            else
                _task = task;

            // Polling starts only after the first snapshot is in place.
            _timer.Start();
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            lock (_lock)
            {
                // Stopping the timer first means only one poll runs at a time; the timer is
                // restarted explicitly further down.
                _timer.Stop();
                ProcessingTaskFacade taskFacade = new ProcessingTaskFacade(_token);
                ProcessingTask task = null;

                try
                {
                    task = taskFacade.Read(Id);
                    _server_retries = 0;
                }
                catch (Exception ex)
                {
                    // Failures 1 to 9 restart the timer. The tenth consecutive failure stores the
                    // error and leaves the timer stopped, so at the 5-second interval polling
                    // gives up after about fifty seconds of failures plus read time. From then on,
                    // getters throw.
                    _server_retries++;
                    if (_server_retries == 10)
                        _error = new BriveTorException(string.Format(CultureInfo.CurrentCulture, Global.Resources.Error_ProcessingTaskRetrieval, Id), ex);
                    else
                        _timer.Start();
                    return;
                }

                // Post is asynchronous, unlike the constructor's Send. Exceptions from posting or
                // from a direct Update are swallowed, so the poll still reaches the restart check.
                try
                {
                    if (Context == null)
                        Update(task);
                    else
                        Context.Post((o) => { Update(task); }, null);
                }
                catch (Exception) { }

                // With a context, the posted Update may not have run yet, so this check can read
                // the previous snapshot and schedule one more poll before stopping.
                if (IsFinished == false)
                    _timer.Start();
            }
        }

        /// <summary>
        /// Swaps in the new snapshot and raises PropertyChanged for each field whose value changed;
        /// a null previous snapshot raises all of them. The Login field is raised as "Login", and a
        /// Status change is raised as "State".
        /// </summary>
        internal void Update(ProcessingTask task)
        {
            // Captured before the swap, so IsFinished is raised only when the new snapshot moves
            // the task across the finished boundary.
            bool isFinished = IsFinished;
            ProcessingTask old_Task = _task;
            _task = task;

            if ((old_Task == null) || (old_Task.CancelRequested != CancelRequested))
                NotifyPropertyChanged("CancelRequested");
            if ((old_Task == null) || (old_Task.CurrentAction != CurrentAction))
                NotifyPropertyChanged("CurrentAction");
            if ((old_Task == null) || (old_Task.CurrentActionDetail != CurrentActionDetail))
                NotifyPropertyChanged("CurrentActionDetail");
            if ((old_Task == null) || (old_Task.DateEnded != DateEnded))
                NotifyPropertyChanged("DateEnded");
            if ((old_Task == null) || (old_Task.DateStarted != DateStarted))
                NotifyPropertyChanged("DateStarted");
            if ((old_Task == null) || (old_Task.Description != Description))
                NotifyPropertyChanged("Description");
            if ((old_Task == null) || (old_Task.Login != InitiatingUserName))
                NotifyPropertyChanged("Login");
            if ((old_Task == null) || (old_Task.Name != Name))
                NotifyPropertyChanged("Name");
            if ((old_Task == null) || (old_Task.Progress != Progress))
                NotifyPropertyChanged("Progress");
            if ((old_Task == null) || (old_Task.Result != Result))
                NotifyPropertyChanged("Result");
            if ((old_Task == null) || (old_Task.Status != _task.Status))
                NotifyPropertyChanged("State");
            
            if (isFinished != IsFinished)
                NotifyPropertyChanged("IsFinished");
        }

        /// <summary>
        /// Every public getter calls this first, so once polling has given up, the stored exception
        /// is thrown on each read.
        /// </summary>
        private void CheckError()
        {
            if (_error != null)
                throw _error;
        }

        internal int Id
        {
            get
            {
                CheckError();
                return _task.Id;
            }
        }

        public bool CancelRequested
        {
            get
            {
                CheckError();
                return _task.CancelRequested;
            }
        }

        public string CurrentAction
        {
            get
            {
                CheckError();
                return _task.CurrentAction;
            }
            // The internal setters change only the local snapshot. The next successful poll
            // replaces it with the server's values, raising the change again if they differ.
            internal set
            {
                if (_task.CurrentAction != value)
                {
                    _task.CurrentAction = value;
                    NotifyPropertyChanged("CurrentAction");
                }
            }
        }

        public string CurrentActionDetail
        {
            get
            {
                CheckError();
                return _task.CurrentActionDetail;
            }
            internal set
            {
                if (_task.CurrentActionDetail != value)
                {
                    _task.CurrentActionDetail = value;
                    NotifyPropertyChanged("CurrentActionDetail");
                }
            }
        }

        public DateTime? DateEnded
        {
            get
            {
                CheckError();
                return _task.DateEnded;
            }
            internal set
            {
                if (_task.DateEnded != value)
                {
                    _task.DateEnded = value;
                    NotifyPropertyChanged("DateEnded");
                }
            }
        }

        public DateTime DateStarted
        {
            get
            {
                CheckError();
                return _task.DateStarted;
            }
            internal set
            {
                if (_task.DateStarted != value)
                {
                    _task.DateStarted = value;
                    NotifyPropertyChanged("DateStarted");
                }
            }
        }

        public string Description
        {
            get
            {
                CheckError();
                return _task.Description;
            }
            internal set
            {
                if (_task.Description != value)
                {
                    _task.Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        public string InitiatingUserName
        {
            get
            {
                CheckError();
                return _task.Login;
            }
        }

        public string Name
        {
            get
            {
                CheckError();
                return _task.Name;
            }
            internal set
            {
                if (_task.Name != value)
                {
                    _task.Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public int? Progress
        {
            get
            {
                CheckError();
                return _task.Progress;
            }
            internal set
            {
                if (_task.Progress != value)
                {
                    _task.Progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        public string Result
        {
            get
            {
                CheckError();
                return _task.Result;
            }
        }

        /// <summary>
        /// Once set, this override wins over the server status for the rest of the object's life,
        /// since nothing clears it.
        /// </summary>
        private RunningState? _state;
        public RunningState State
        {
            get
            {
                CheckError();
                if (_state.HasValue)
                {
                    return _state.Value;
                }
                else
                {
                    return Convert(_task.Status);
                }
            }
            internal set
            {
                // For example, setting Canceled while the server still reports RUNNING raises
                // State and then IsFinished, because IsFinished goes from false to true.
                bool isFinished = IsFinished;
                if ((_state.HasValue == false) || (_state.Value != value))
                {
                    _state = value;
                    NotifyPropertyChanged("State");
                }
                if (isFinished != IsFinished)
                    NotifyPropertyChanged("IsFinished");
            }
        }

        internal SynchronizationContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Maps each server status to its RunningState; any other numeric value throws
        /// InvalidEnumArgumentException carrying that number.
        /// </summary>
        private static RunningState Convert(global::BriveTor.ASM.Common.WebServices.StatusEnum statusEnum)
        {
            switch (statusEnum)
            {
                case global::BriveTor.ASM.Common.WebServices.StatusEnum.CANCELLED:
                    return RunningState.Canceled;

                case global::BriveTor.ASM.Common.WebServices.StatusEnum.COMPLETED:
                    return RunningState.Completed;

                case global::BriveTor.ASM.Common.WebServices.StatusEnum.FAILED:
                    return RunningState.Failed;

                case global::BriveTor.ASM.Common.WebServices.StatusEnum.PAUSED:
                    return RunningState.Paused;

                case global::BriveTor.ASM.Common.WebServices.StatusEnum.QUEUED:
                    return RunningState.Queued;

                case global::BriveTor.ASM.Common.WebServices.StatusEnum.RUNNING:
                    return RunningState.Running;

                default:
                    throw new InvalidEnumArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                            Global.Resources.Error_ProcessingTask_UnknownStatus, (int)statusEnum));
            }
        }

        private PropertyChangedEventHandler _property_changed_evt;

        /// <summary>
        /// Raises the event on the calling thread; in the polling path with a context, that thread
        /// is the context's, reached via Post or Send.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (_property_changed_evt != null)
                _property_changed_evt(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Every subscription immediately raises State to all current subscribers, not only to
            // the new one.
            add
            {
                _property_changed_evt += value;
                _property_changed_evt(this, new PropertyChangedEventArgs("State"));
            }
            remove { _property_changed_evt -= value; }
        }

        /// <summary>
        /// Only sends a cancel request for this task's Id. CancelRequested and State change locally
        /// only when a later poll returns changed server values.
        /// </summary>
        internal void RequestCancel()
        {
            ProcessingTaskFacade taskFacade = new ProcessingTaskFacade(_token);
            taskFacade.RequestCancel(new int[] { Id });
        }

        private bool _disposed;
        /// <summary>
        /// Repeat calls return at once. The lock waits for any poll in progress, and the timer is
        /// null only for objects made with the parameterless constructor.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                }
            }
        }
    }
}
