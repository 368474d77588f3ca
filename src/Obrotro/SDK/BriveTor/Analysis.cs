/*
 * Lets a caller follow a server-side analysis run through its ProcessingState and fetch reports
 * once the run has ended. GetReport checks the run state only for configurations that belong to
 * this analysis. WaitForCompletion blocks the calling thread inside a nested dispatcher frame
 * while a one-second timer polls IsFinished. The UI thread can keep processing messages while it
 * waits. Dispose and RequestCancel pass through to the processing state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Threading;
using System.Timers;
using Obrotro.SDK.BriveTor.Properties;
using System.Threading.Tasks;

namespace Obrotro.SDK.BriveTor
{
    public sealed class Analysis : IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// The three values are stored as given and never replaced afterwards.
        /// </summary>
        internal Analysis(IEnumerable<Application> applications, IEnumerable<ReportConfiguration> reportingConfigurations, ProcessingState processingTask)
        {
            this.ProcessingState = processingTask;
            this.Applications = applications;
            this.ReportingConfigurations = reportingConfigurations;
        }

        public IEnumerable<Application> Applications { get; private set; }
        public IEnumerable<ReportConfiguration> ReportingConfigurations { get; private set; }

        public ProcessingState ProcessingState { get; private set; }

        public Report GetReport()
        {
            // Uses the first configuration. If there is none, config is null and the overload
            // throws ArgumentNullException.
            return GetReport(ReportingConfigurations.FirstOrDefault());
        }

        public Report GetReport(ReportConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(String.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "config"));
            }

            // Configurations that are not part of this analysis skip the state checks and go
            // straight to config.GetReport().
            if (this.ReportingConfigurations.Contains(config))
            {
                // The order matters: an unfinished run always reports as incomplete, even if
                // cancellation was requested. Cancel and fail are only told apart after the run
                // has finished.
                if (!ProcessingState.IsFinished)
                {
                    throw new BriveTorException(Resources.Error_Analysis_Incomplete);
                }
                else if (ProcessingState.State == RunningState.Canceled)
                {
                    throw new TaskCanceledException(Resources.Error_Analysis_Cancelled);
                }
                else if (ProcessingState.State == RunningState.Failed)
                {
                    throw new ServerTaskException(Resources.Error_Analysis_Failed);
                }
            }

            return config.GetReport();
        }

        public bool IsFinished
        {
            get
            {
                return ProcessingState.IsFinished;
            }
        }

        public void WaitForCompletion()
        {
            // TimeSpan.MaxValue is the sentinel for no timeout; the elapsed handler skips the time
            // check for it.
            WaitForCompletion(TimeSpan.MaxValue);
        }

        public bool WaitForCompletion(TimeSpan waitTimeout)
        {
            using(var finishedEvent = new ManualResetEvent(false))
            {
                var start = DateTime.Now;
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so the frame has to
                // be stopped from there, through the processing state's context when one exists.
                var t = new System.Timers.Timer(1000);
                DispatcherFrame frame = new DispatcherFrame(true);
                t.Elapsed += delegate(object o, ElapsedEventArgs e)
                {
                    // The check runs once per second. With a 5-second timeout, the first tick
                    // where more than 5 s have passed is at 6 s, and the wait ends there.
                    // Completion is noticed up to a second late.
                    if (this.IsFinished || (waitTimeout != TimeSpan.MaxValue && DateTime.Now - start > waitTimeout))
                    {
                        t.Enabled = false;

                        // stop the displatcher frame on the calling thread
                        if (ProcessingState.Context == null)
                        {
                            frame.Continue = false;
                        }
                        else
                        {
                            // Send runs the callback synchronously on the captured synchronization
                            // context, so Continue is changed on the context's thread.
                            ProcessingState.Context.Send(_ => { frame.Continue = false; }, null);
                        }
                    }
                };
                // The timer must be running before PushFrame, because PushFrame does not return
                // until a tick clears Continue.
                t.Start();

                // wait on the dispatcher frame - this will block on the calling thread but still
                // allow the UI thread to update
                Dispatcher.PushFrame(frame);
                // On timeout the run may still be going, so this returns false. The caller must
                // check the result.
                return IsFinished;
            }
        }


        public void Dispose()
        {
            // Repeated calls do nothing, so ProcessingState is disposed only once.
            if (this._disposed) return;
            this._disposed = true;

            // Automatically remove the analysis - users of the API shouldn't be
            // required (nor have access) to this.
            ProcessingState.Dispose();
        }

        public void RequestCancel()
        {
            // Only forwards the request; GetReport reports the outcome after the run finishes.
            ProcessingState.RequestCancel();
        }
    }
}
