/*
 * Appends timestamped lines to a log file in the TEMP folder, but only while a separate marker
 * file exists there.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace BriveTor.ASM.Common.BusinessLogic {
    public class VerboseLogging {
        public static void AppendToLogFile(string strText) {
            try {
                // The marker file's presence switches logging on; every exception, including a
                // missing TEMP variable, is caught and ignored.
                if (File.Exists(Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "ActivateLanroNiaVerboseLog.txt"))) {
                    var path = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "LanroNiaBusinessLogicVerboseLog.log");
                    using (StreamWriter sw = File.AppendText(path)) {
                        sw.WriteLine(DateTime.Now.ToString() + ": " + strText);
                        sw.Close();
                    }
                }
            } catch (Exception) { }
        }
    }
}
