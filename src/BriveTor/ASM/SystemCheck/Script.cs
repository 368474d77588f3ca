using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Management;
using BriveTor.ASM.ConfigWizard;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Runs the administration scripts and programs that configure IIS
    /// </summary>
    public static class Script
    {
        /// <summary>
        /// Runs a VB script (iisweb.vbs, adsutil.vbs, ...) with cscript
        /// </summary>
        public static bool ExecuteScript(string scriptPath, string arguments)
        {
            return new IISHelper().ExecuteScript(scriptPath, arguments);
        }

        /// <summary>
        /// Starts the command line through WMI's Win32_Process.Create (outside this process's
        /// WOW64 redirection), waits for it to end and returns its exit code
        /// </summary>
        public static uint RunProcessWithWMI(string commandLine)
        {
            Logger.AppendToLogFile("Running " + commandLine, TraceLevel.Info);
            object gate = new object();
            Dictionary<uint, uint> stopped = new Dictionary<uint, uint>();
            // The stop watcher is running before Create, so a process that ends at once still
            // leaves its exit code in stopped.
            using (ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_ProcessStopTrace")))
            using (ManagementClass process = new ManagementClass("Win32_Process"))
            {
                watcher.EventArrived += delegate(object sender, EventArrivedEventArgs e)
                {
                    lock (gate)
                    {
                        // This records every process stop on the machine, keyed by id. A later
                        // stop with the same id overwrites the earlier one.
                        stopped[(uint)e.NewEvent["ProcessID"]] = (uint)e.NewEvent["ExitStatus"];
                        Monitor.PulseAll(gate);
                    }
                };
                watcher.Start();
                ManagementBaseObject input = process.GetMethodParameters("Create");
                input["CommandLine"] = commandLine;
                ManagementBaseObject output = process.InvokeMethod("Create", input, null);
                uint returnValue = (uint)output["ReturnValue"];
                // A nonzero value is Create's own failure code, returned as is. It cannot be told
                // apart from a process exit code of the same number.
                if (returnValue != 0)
                {
                    return returnValue;
                }
                uint processId = (uint)output["ProcessId"];
                try
                {
                    // This throws ArgumentException once the process has already exited; the catch
                    // then falls back to the watcher's record.
                    using (Process started = Process.GetProcessById((int)processId))
                    {
                        started.WaitForExit();
                        // A negative exit code wraps, so -1 becomes 4294967295.
                        return (uint)started.ExitCode;
                    }
                }
                catch (ArgumentException)
                {
                    lock (gate)
                    {
                        while (!stopped.ContainsKey(processId))
                        {
                            // There is no timeout. Wait releases the lock so the event handler can
                            // add the entry, and the loop blocks until this id's stop arrives.
                            Monitor.Wait(gate);
                        }
                        return stopped[processId];
                    }
                }
            }
        }
    }
}
