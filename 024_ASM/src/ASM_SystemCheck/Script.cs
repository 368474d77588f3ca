using System;
using System.Diagnostics;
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
            using (ManagementClass process = new ManagementClass("Win32_Process"))
            {
                ManagementBaseObject input = process.GetMethodParameters("Create");
                input["CommandLine"] = commandLine;
                ManagementBaseObject output = process.InvokeMethod("Create", input, null);
                uint returnValue = (uint)output["ReturnValue"];
                if (returnValue != 0)
                {
                    return returnValue;
                }
                using (Process started = Process.GetProcessById((int)(uint)output["ProcessId"]))
                {
                    started.WaitForExit();
                    return (uint)started.ExitCode;
                }
            }
        }
    }
}
