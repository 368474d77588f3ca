/*
 * Process-wide singleton that runs at most one analysis per host. StartAnalysis builds an
 * AnalysisTask from the host's modules and applications, registers it under the host, starts it
 * and begins monitoring. Task status, finish and failure events are passed to the host, marshalled
 * through ISynchronizeInvoke when the host implements it. A finish or failure removes the host's
 * entry, so the same host can start again afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisProvider
    {
        /// <summary>
        /// The true flag makes the first access thread-safe, so only one instance is ever created.
        /// </summary>
        private static Lazy<AnalysisProvider> instance =
            new Lazy<AnalysisProvider>(() => new AnalysisProvider(), true);

        /// <summary>
        /// A key being present blocks a second start for that host until the task finishes or
        /// fails.
        /// </summary>
        private Dictionary<IAnalysisHost, AnalysisTask> hostTasks;

        private AnalysisProvider()
        {
            hostTasks = new Dictionary<IAnalysisHost, AnalysisTask>();
        }

        #region Public

        public static AnalysisProvider Instance { get { return instance.Value; } }

        public int StartAnalysis(IAnalysisHost host)
        {
            return StartAnalysisForHost(host);
        }

        #endregion

        #region Private

        private int StartAnalysisForHost(IAnalysisHost host)
        {
            if (hostTasks.ContainsKey(host))
            {
                // Returns 0 for a host that is already busy, the same value reported when no task
                // id was obtained.
                return 0;
            }
            var newTask = CreateAnalysisTask(host);
            // Registered before starting so a finish or failure callback raised during start or
            // monitoring finds the entry to remove.
            hostTasks.Add(host, newTask);

            try
            {
                newTask.Start();
                newTask.MonitorStatus();
            }
            catch
            {
                // Any exception from starting or monitoring unregisters the host before it is
                // rethrown to the caller.
                RemoveHostTask(host);
                throw;
            }
            if (newTask.TaskId == 0)
            {
                RemoveHostTask(host);
            }
            return newTask.TaskId;

        }

        private AnalysisTask CreateAnalysisTask(IAnalysisHost host)
        {
            var task = new AnalysisTask();
            task.Modules = host.GetModules();
            task.Applications = host.GetApplications();
            // Validation throws before any event handlers are attached, so a rejected host gets no
            // callbacks.
            if (task.Modules == null || !task.Modules.Any())
            {
                throw new Exception("Module for analysis not found");
            }
            if (task.Applications == null || !task.Applications.Any())
            {
                throw new Exception("Applications for analysis not provided");
            }

            host.AnalysisCancel += (s, e) => task.Cancel();
            task.StatusUpdate += (s, e) =>
            {
                OnAnalysisStatus(host, e);
            };
            task.Finished += (s, e) =>
            {
                OnAnalysisFinished(host, e);
            };
            task.Failed += (s, e) => 
                {
                    OnAnalysisFailed(host, e);
                };

           
            return task;
        }

        private void OnAnalysisStatus(IAnalysisHost host, AnalysisChangedEventArgs e)
        {
            InvokeHostAction(host, () => { host.OnAnalysisStatus(e); });
        }

        private void OnAnalysisFinished(IAnalysisHost host, AnalysisFinishedEventArgs e)
        {
            InvokeHostAction(host, () => { host.OnAnalysisFinished(e); });

            // Removal happens after the host has been notified, so a restart from inside the
            // callback is still refused.
            RemoveHostTask(host);
        }

        private void OnAnalysisFailed(IAnalysisHost host, UnhandledExceptionEventArgs e)
        {
            InvokeHostAction(host, () => { host.OnAnalysisFailed(e); });

            RemoveHostTask(host);
        }

        private void RemoveHostTask(IAnalysisHost host)
        {
            if (hostTasks.ContainsKey(host))
            {
                hostTasks.Remove(host);
            }
        }

        private void InvokeHostAction(IAnalysisHost host, Action hostAction)
        {
            var invokableHost = host as ISynchronizeInvoke;
            if (invokableHost != null)
            {
                // ISynchronizeInvoke.Invoke blocks until the action has run on the host's thread;
                // otherwise the action runs on the thread that raised the event.
                invokableHost.Invoke(hostAction, null);
            }
            else
            {
                hostAction();
            }
        }

        #endregion
    }
}
