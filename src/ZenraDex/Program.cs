/*
 * Entry point of the configuration wizard. It tries to register an event log source, initialises
 * logging and parses an optional command line. It then either constructs ConfigWizard for
 * unattended use or runs it as a Windows Forms application. A command line, when given, must be
 * exactly one flag and one file: /u or /unattended names a file that must exist, and /s or
 * /serialize names a file that must not exist yet. RegisterEventSource recreates the event source
 * on every start and sets its log to overwrite as needed, using DeleteSource and LogChange as
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using Application = System.Windows.Forms.Application;
using System.Security.Permissions;

namespace ZenraDex
{
    static class Program
    {
        /// <summary>
        /// ProcessArgs requires args to hold exactly two entries: a flag followed by its file name.
        /// </summary>
        private const int CorrectNumberOfParameters = 2; //including name of exe
        /// <summary>
        /// Main accepts the parsed result only when it holds exactly one key, either Unattended or
        /// Serialize.
        /// </summary>
        private const int CorrectNumberOfArguments = 1; //excluding name of exe
        /// <summary>
        /// Walks the arguments using two flags that remember which option the previous argument
        /// named. It returns null on a wrong count or a failed file check, so callers must test the
        /// result for null.
        /// </summary>
        private static Dictionary<string, string> ProcessArgs(string[] args)
        {
            Logger.OutputToConsole = true;
            if (args.Count() != CorrectNumberOfParameters)
            {
                Logger.WriteLine(
                            "Invalid number of parameters, Usage: ZenraDex [/u <filename>]|[/s <filename>]");
                return null;
            }

            Dictionary<string, string> res = new Dictionary<string, string>();
            bool nextISUFile = false;
            bool nextSerialFile = false;
            foreach (string i in args)
            {
                //if the last argument was "/u"
                if (nextISUFile)
                {
                    //check that  file exists
                    if (File.Exists(i))
                    {
                        res.Add("Unattended", i);
                    }
                    else
                    {
                        Logger.WriteLine(string.Format("File {0} does not exist", i));
                        return null;
                    }
                    continue;
                }
                //if the last argument was "/s"
                if (nextSerialFile)
                {
                    //check that file does not exist
                    if (!File.Exists(i))
                    {
                        res.Add("Serialize", i);
                    }
                    else
                    {
                        Logger.WriteLine(string.Format("File {0} exists", i));
                        return null;
                    }
                    continue;
                }

                // Flags are compared case-insensitively. An argument that is neither a flag nor
                // the file after one is ignored. For example, "x /u" yields an empty dictionary,
                // which Main then rejects.
                if (i.ToLower() == "/s" || i.ToLower() == "/serialize")
                {
                    nextSerialFile = true;
                    continue;
                }

                if (i.ToLower() == "/u" || i.ToLower() == "/unattended")
                {
                    nextISUFile = true;
                    continue;
                }
            }
            return res;
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                RegisterEventSource();
            }
            catch (System.Security.SecurityException)
            {
                // Registering the event source needs administrative rights; continue without it
            }
            Logger.Initialise("BriveTor Configuration Wizard");
            Dictionary<string, string> argsDic = new Dictionary<string, string>();
            // With no arguments the dictionary stays empty and the wizard opens interactively.
            if (args != null && args.Length > 0)
            {
                argsDic = ProcessArgs(args);

                if (argsDic == null || argsDic.Count != CorrectNumberOfArguments)
                {
                    return;
                }
            }

            // Unattended mode constructs the wizard without Application.Run, so no message loop
            // starts and Main returns as soon as the constructor does.
            if (argsDic.ContainsKey("Unattended"))
            {
                new ConfigWizard(argsDic);

                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Reached with either an empty dictionary or one holding only Serialize.
            Application.Run(new ConfigWizard(argsDic));
        }

        /// <summary>
        /// Deletes and recreates the source on each start, because EventLog.CreateEventSource
        /// throws if the source already exists. Main catches a SecurityException from this method
        /// so the wizard still starts.
        /// </summary>
        private static void RegisterEventSource()
        {
            Sources source = new Sources("BriveTor Configuration Wizard");
            const string logFileName = "BriveTor";
            DeleteSource(source.SourceName, logFileName);

            var sourceData = new EventSourceCreationData(source.SourceName, logFileName);
            EventLog.CreateEventSource(sourceData);

            string msg1 = string.Format("Added event source \"{0}\" to log \"{1}\"",
                                        source.SourceName, logFileName);
            LogChange(source.SourceName, msg1, logFileName);

            // Reads back from the system which log the source is now mapped to, and uses that name
            // to find the log below.
            string logfileName = EventLog.LogNameFromSourceName(source.SourceName, ".");

            // Configure the logfile by simulating a Properties>Apply in the Computer Management snap-in
            EventLog[] logs = EventLog.GetEventLogs();
            foreach (EventLog log in logs)
            {
                //Connect to the desired logfile
                if (log.Log == logfileName)
                {
                    // ModifyOverflowPolicy is called only when the policy differs, so the overflow
                    // message is logged only when a change is actually made.
                    if (log.OverflowAction != OverflowAction.OverwriteAsNeeded)
                    {
                        // Configure for "Overwrite as Needed" with a 7-Day retention

                        log.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 7);

                        // Log a message reporting the change
                        string msg2 =
                            string.Format("Set overflow action of logfile {0} to 'Overwrite As Needed'",
                                          source.SourceName);
                        LogChange(source.SourceName, msg2, logFileName);
                    }
                }
            }
        }

        private static void DeleteSource(string deleteName, string logFileName)
        {
            // Remove the event source
            if (deleteName != string.Empty)
                if (EventLog.SourceExists(deleteName))
                {
                    EventLog.DeleteEventSource(deleteName);
                }
        }
        /// <summary>
        /// Writes through the log whose name matches logFileName, with src set as its source. If no
        /// log has that name, it falls back to the static EventLog.WriteEntry for src.
        /// </summary>
        private static void LogChange(string src, string msg, string logFileName)
        {
            EventLog[] logs = EventLog.GetEventLogs();
            foreach (EventLog log in logs)
            {
                if (log.Log.Equals(logFileName))
                {
                    log.Source = src;
                    log.WriteEntry(msg);
                    return;
                }
            }
            EventLog.WriteEntry(src, msg);
        }
    }
    /// <summary>
    /// Holds a single source name, and RegisterEventSource reads it only through the getter.
    /// </summary>
    public class Sources
    {
        private string _SourceName;
        public Sources(string src)
        {
            _SourceName = src;
        }
        public string SourceName
        {
            get { return _SourceName; }
            set { _SourceName = value; }
        }
    }
}
