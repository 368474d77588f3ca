using System.Collections.Generic;

namespace LanroNiaAutomation
{
    /// <summary>
    /// The analysis an automation file asks for: the applications, the modules to analyse them with and where the
    /// output goes.
    /// </summary>
    internal class Analyser
    {
        public Analyser()
        {
            Applications = new List<string>();
            Modules = new List<string>();
        }

        public string Output { get; set; }

        public List<string> Applications { get; private set; }

        public List<string> Modules { get; private set; }

        /// <summary>
        /// Resets to the state the constructor leaves; the same list instances are emptied in
        /// place, so anyone holding a reference sees them cleared.
        /// </summary>
        public void Clear()
        {
            Output = null;
            Applications.Clear();
            Modules.Clear();
        }
    }
}
