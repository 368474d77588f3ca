using System.Collections.Generic;

namespace LanroNiaAutomation
{
    /// <summary>
    /// The reports an automation file asks for: the applications, the modules, the modules whose reports are written
    /// and where the output goes.
    /// </summary>
    internal class Reporter
    {
        /// <summary>
        /// The lists are created once and never replaced, so Clear empties them in place and anyone
        /// holding a list sees it empty.
        /// </summary>
        public Reporter()
        {
            Applications = new List<string>();
            Modules = new List<string>();
            ReportModules = new List<string>();
        }

        public string Output { get; set; }

        public List<string> Applications { get; private set; }

        public List<string> Modules { get; private set; }

        public List<string> ReportModules { get; private set; }

        public void Clear()
        {
            // After Clear no output is set until the automation file sets one again.
            Output = null;
            Applications.Clear();
            Modules.Clear();
            ReportModules.Clear();
        }
    }
}
