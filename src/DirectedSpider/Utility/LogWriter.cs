using System;
using System.Diagnostics;

namespace DirectedSpider.Utility
{
    /// <summary>
    /// The spider's log: each entry goes to the trace listeners (the log file and console that the program sets up).
    /// </summary>
    public class LogWriter
    {
        /// <summary>
        /// One writer for the whole program.
        /// </summary>
        private static readonly LogWriter _instance = new LogWriter();

        public static LogWriter Instance
        {
            get { return _instance; }
        }

        public void WriteToLog(string message, Severity severity)
        {
            // Local time to the second, then the severity by name, then the message.
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, severity, message));
        }
    }
}
