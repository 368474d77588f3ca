/*
 * Runs a single OS snapshot import as a task on a GuiTaskBroker and lets the caller wait for it on
 * the current thread. BeginImport builds the task XML, configures the broker and starts it. From
 * then on, broker status callbacks keep a shared ProcessingState and log path up to date, and the
 * broker's Finished callback sets the finished flag. WaitForCompletion runs a nested dispatcher
 * loop until that flag is set, and GetOSImage then turns the final state into either the new image
 * or an exception. Calls must go in the order BeginImport, wait, GetOSImage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BriveTor.ASM.Common;
using System.IO;
using System.Threading;
using System.Timers;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BriveTor.ASM.Common.Exceptions;
using System.Globalization;
using System.Security;
using System.Windows.Threading;
using BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Properties;
using TaskManager;

namespace Obrotro.SDK.BriveTor
{
    class OSImporter : IDisposable
    {
        private Server server;
        private string outputFolder;
        private ImportOSSourceDetails _importDetails;
        private SynchronizationContext synchronizationContext;
        private GuiTaskBroker _tm = null;
        private GuiTaskBroker.FileTasks _filetasks;
        private ProcessingState _state;
        private String _log_file_path;
        private bool _is_finished = false;
        /// <summary>
        /// Backing delegate for the Finished event, whose add accessor can fire it at once.
        /// </summary>
        private EventHandler _finished;

        internal OSImporter(Server server, string outputFolder, SynchronizationContext synchronizationContext)
        {
            this.server = server;
            this.outputFolder = outputFolder;
            this.synchronizationContext = synchronizationContext;
        }
        internal void BeginImport(ImportOSSourceDetails importDetails)
        {
            if (importDetails.SourceFilePath == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "importDetails.SourceFilePath"));
            if (importDetails.SourceFilePath.Length == 0)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "importDetails.SourceFilePath"));

            if (importDetails.Name == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "importDetails.Name"));
            if (importDetails.Name.Length == 0)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentEmpty, "importDetails.Name"));

            this._importDetails = importDetails;

            string srcFolder = importDetails.SourceFilePath;
            var imageName = importDetails.Name;
            var description = importDetails.Description;
            // Zero stands for no image to replace. If ImageToReplace has Id 42, the attributes
            // become OverwriteExisting='True' ExistingOSID='42'; with no image they become 'False'
            // and '0'.
            var imageIdToReplace = importDetails.ImageToReplace != null ? (int)importDetails.ImageToReplace.Id : 0;
            var overWriteExisting = imageIdToReplace != 0;

            // Name and description go through SecurityElement.Escape so that quotes, ampersands
            // and angle brackets cannot break the single-quoted XML attributes.
            string taskConfigXml = string.Format(CultureInfo.InvariantCulture,
                "<TaskConfig><ASMLoadOSSnapshotTask OverwriteExisting='{0}' ExistingOSID='{1}' Name='{2}' Description='{3}'/></TaskConfig>",
                    overWriteExisting.ToString(CultureInfo.InvariantCulture), imageIdToReplace.ToString(CultureInfo.InvariantCulture), SecurityElement.Escape(imageName),
                                SecurityElement.Escape(description));

            _tm = new GuiTaskBroker(synchronizationContext, "BriveTor SDK", "BriveTor SDK", server.ServerUrl, taskConfigXml, server.LogonToken, 3/* just tasks, no updating*/);
            TaskManager.Config config = _tm.Configuration;
            config.OutputLocation = TaskManager.Config.OutputLocationEnum.COMMON_FOLDER;
            config.CommonFolder = outputFolder;
            _tm.ResultsDir = outputFolder;
            _tm.UserAgent = "BriveTor SDK";
            // Subscribed before Start so that no status update from the task is missed.
            _tm.TaskStatusChanged += OnTaskStatusChanged;
            _filetasks = new GuiTaskBroker.FileTasks(srcFolder);
            _state = new ProcessingState();

            // The flag is set before _finished is raised, so handlers already see IsFinished as
            // true; the results log is closed here, and GetOSImage disposes it again.
            _tm.Finished += delegate(object o, EventArgs e)
            {
                _tm.ResultsLog.Dispose();

                _is_finished = true;

                if (_finished != null)
                    _finished(this, EventArgs.Empty);
            };

            _tm.Start(new List<GuiTaskBroker.FileTasks>() { _filetasks });
        }

        public bool IsFinished
        {
            get { return _is_finished; }
        }

        
        public void WaitForCompletion()
        {
            WaitForCompletion(TimeSpan.MaxValue);
        }

        /// <summary>
        /// Returns true if the import finished, or false once more than span has passed without it
        /// finishing.
        /// </summary>
        public bool WaitForCompletion(TimeSpan span)
        {
            using (var reset = new ManualResetEvent(false))
            {


                var start = DateTime.Now;

                // The timer polls the flag once a second on a thread-pool thread, so completion
                // can be noticed up to about a second late.
                System.Timers.Timer t = new System.Timers.Timer(1000);

                // PushFrame runs a nested message loop on the calling thread until Continue is
                // cleared, so broker callbacks posted to this thread still run while it waits.
                var frame = new DispatcherFrame(true);
                t.Elapsed += (object o, ElapsedEventArgs e) =>
                {
                    // TimeSpan.MaxValue turns off the time check. With a span of 5 seconds and the
                    // import still running, the first tick after 5 seconds ends the wait and the
                    // method returns false.
                    if (IsFinished || span != TimeSpan.MaxValue && (DateTime.Now - start) > span)
                    {
                        t.Enabled = false; // We need to reset this value here if same object is used for profile conversion again.

                        // Without a context, the frame is ended straight from the timer thread;
                        // with one, Send clears it on the context's thread and blocks until that
                        // is done.
                        if (synchronizationContext == null)
                            frame.Continue = false;
                        else
                            synchronizationContext.Send(_ => frame.Continue = false, null); // syncronizing the caller thread with the dispatcher thread.
                    }
                };
                t.Start();
                Dispatcher.PushFrame(frame);
                return IsFinished;
            }
        }
        public ProcessingState ProcessingState { get { return _state; } }
        public string LogFilePath { get { return _log_file_path; } }

        public OSImage GetOSImage()
        {
            if (!IsFinished)
                throw new InvalidOperationException(Resources.Error_OSImport_NotFinished);

            // Make sure the log is closed already.
            _tm.ResultsLog.Dispose();

            // Only Completed, or a state this switch does not list, reaches the id lookup below.
            switch (ProcessingState.State)
            {
                case RunningState.Canceled:
                    throw new System.Threading.Tasks.TaskCanceledException(Resources.Error_OSImport_NotFinished);

                case RunningState.Failed:
                    throw new BriveTorException(string.Format(CultureInfo.CurrentCulture, Resources.Error_OSImport_Error, _importDetails.SourceFilePath, LogFilePath));

                case RunningState.Queued:
                case RunningState.Paused:
                case RunningState.Running:
                    throw new BriveTorException(Resources.Error_Import_AssertFinished);
            }


            // On success, the task's second status line holds the new image id, so "17" gives
            // image 17; text that is not an integer throws FormatException.
            var module_id = int.Parse(ProcessingState.CurrentActionDetail, CultureInfo.InvariantCulture);
            return server.OSImage.Get(module_id);
        }

        public event EventHandler Finished
        {
            add
            {
                // A handler added after completion causes an immediate call of the whole combined
                // delegate, so handlers added earlier run again as well.
                _finished += value;
                if (IsFinished) 
                    _finished(this, EventArgs.Empty);
            }
            remove
            {
                _finished -= value;
            }
        }

        void OnTaskStatusChanged(TaskManager.GuiTaskBroker.TaskStatus status)
        {
            ProcessingState s = this.ProcessingState;

            s.CurrentAction = status.StatusLineOne;
            s.CurrentActionDetail = status.StatusLineTwo;
            // An EndTime of DateTime.MaxValue means the task has not ended yet, so DateEnded keeps
            // its previous value.
            if (status.EndTime != DateTime.MaxValue) s.DateEnded = status.EndTime;
            s.DateStarted = status.StartTime;
            s.Description = status.Description;
            s.Name = status.Name;
            // One task completing while the file still has tasks running counts as Running, not
            // Completed.
            if (status.Status == TaskManager.TaskStatus.COMPLETE && status.File.Running)
            {
                s.State = RunningState.Running;
            }
            else
            {
                s.State = Convert(status.Status);
            }
            // Integer percentage of finished tasks, capped at 100, with Max guarding against a
            // zero task count: 3 of 4 gives 75, 1 of 3 gives 33, and 0 tasks gives 0.
            s.Progress = Math.Min(100, status.File.CompletedTaskCount * 100 / Math.Max(status.File.TaskCount, 1));

            _log_file_path = status.LogFile;

            if (ImportStateChanged != null)
            {
                // Listeners receive the same ProcessingState instance each time, not a snapshot.
                ImportStateChanged(s);
            }
        }


        public event Action<ProcessingState> ImportStateChanged;

        /// <summary>
        /// Does nothing before BeginImport or when no task is running.
        /// </summary>
        public void RequestCancel()
        {
            if (_tm == null)
                return;

            if (!_tm.TasksRunning())
                return;

            _tm.Cancel();
        }

        private static RunningState Convert(TaskStatus taskStatus)
        {
            switch (taskStatus)
            {
                case TaskManager.TaskStatus.CANCELLED:
                    return RunningState.Canceled;
                case TaskManager.TaskStatus.COMPLETE:
                    return RunningState.Completed;
                case TaskManager.TaskStatus.FAILED:
                    return RunningState.Failed;
                case TaskManager.TaskStatus.RUNNING:
                    return RunningState.Running;
                case TaskManager.TaskStatus.NONE:
                    return RunningState.Queued;
                case TaskManager.TaskStatus.NEED_INPUT:
                    return RunningState.Running;
                default:
                    throw new InvalidEnumArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.Error_InvalidEnumerationValue,
                                            "TaskManager.TaskStatus", taskStatus));
            }

        }

        #region IDisposable Members

        private bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so the state and the broker are disposed only once.
            if (_disposed || !disposing)
                return;

            _disposed = true;

            if (_state != null)
                _state.Dispose();

            if (_tm != null)
                _tm.Dispose();
        }
        #endregion
    }
}
