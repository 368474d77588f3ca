using System;
using System.Diagnostics;
using System.IO;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The product's log: each program (client, server, configuration wizard) appends its
    /// entries to its own file in the temporary folder, named after the source it was
    /// initialised with.
    /// </summary>
    public static class Logger
    {
        private static readonly object lockobject = new object();
        /// <summary>
        /// Used until Initialise is called, so entries logged before then go to "LanroNia.log".
        /// </summary>
        private static string source = "LanroNia";

        /// <summary>
        /// Also writes every entry to the console (unattended runs).
        /// </summary>
        public static bool OutputToConsole { get; set; }

        private static string LogFile
        {
            // Built on every write, so a later Initialise sends the following entries to the new
            // file.
            get { return Path.Combine(Path.GetTempPath(), source + ".log"); }
        }

        /// <summary>
        /// Names the program that logs; its entries go to "[source].log".
        /// </summary>
        public static void Initialise(string source_name)
        {
            source = source_name;
        }

        /// <summary>
        /// The level is written by its TraceLevel name, for example "Verbose".
        /// </summary>
        public static void AppendToLogFile(string text, TraceLevel level)
        {
            Write(level.ToString(), text);
        }

        public static void WriteLine(string message)
        {
            Write("Info", message);
        }

        public static void Debug(string format, params object[] args)
        {
            Write("Debug", Format(format, args));
        }

        public static void Info(string format, params object[] args)
        {
            Write("Info", Format(format, args));
        }

        /// <summary>
        /// An entry that is always written, whatever else is logged.
        /// </summary>
        public static void MandatoryInfo(string message)
        {
            Write("Info", message);
        }

        public static void Warning(string format, params object[] args)
        {
            Write("Warning", Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            Write("Error", Format(format, args));
        }

        public static void Fatal(string format, params object[] args)
        {
            Write("Fatal", Format(format, args));
        }

        public static void Exception(string context, Exception e)
        {
            Exception(context, e, 1);
        }

        /// <summary>
        /// Logs an exception with its stack trace and the method that caught it.
        /// </summary>
        /// <param name="context">Where or why it was caught</param>
        /// <param name="e">The exception</param>
        /// <param name="depth">Calls between the catching method and this one</param>
        public static void Exception(string context, Exception e, int depth)
        {
            // Frame 0 is Caller and frame 1 is this method, so depth 0 names the method that
            // called this one; the two-argument overload passes 1 to step over itself.
            Write("Error", string.Format("{0} [{1}]: {2}", context, Caller(depth + 2), e));
        }

        /// <summary>
        /// Logs the entry to the calling method.
        /// </summary>
        public static void In()
        {
            // Frame 0 is Caller and frame 1 is In, so frame 2 is the method being entered.
            Write("Verbose", "-> " + Caller(2));
        }

        /// <summary>
        /// Logs the exit from the calling method.
        /// </summary>
        public static void Out()
        {
            Write("Verbose", "<- " + Caller(2));
        }

        /// <summary>
        /// Logs a step with the time to the millisecond, to time long operations.
        /// </summary>
        public static void Timestamp(string message)
        {
            // The line prefix holds whole seconds only; this adds milliseconds, as in
            // 14:03:07.042.
            Write("Timestamp", DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
        }

        private static string Format(string format, object[] args)
        {
            // Without arguments the text is not formatted, so braces in a plain message need no
            // escaping.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // A format that doesn't fit its arguments is still logged, with the arguments
                // appended and separated by spaces.
                return format + " " + string.Join(" ", Array.ConvertAll(args, a => Convert.ToString(a)));
            }
        }

        private static string Caller(int depth)
        {
            StackFrame frame = new StackFrame(depth);
            System.Reflection.MethodBase method = frame.GetMethod();
            // "?" when the frame has no method, as when the stack is shallower than depth.
            return method == null ? "?" : method.DeclaringType + "." + method.Name;
        }

        private static void Write(string level, string text)
        {
            string line = string.Format("{0} [{1}] {2}: {3}", DateTime.Now.ToString("u"),
                System.Threading.Thread.CurrentThread.ManagedThreadId, level, text);
            // The lock keeps lines written by threads of this process from mixing; it doesn't
            // coordinate with other processes writing to the same file.
            lock (lockobject)
            {
                if (OutputToConsole)
                {
                    Console.WriteLine(line);
                }
                // A locked or unwritable log file loses the entry but doesn't fail the caller.
                try
                {
                    File.AppendAllText(LogFile, line + Environment.NewLine);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
