/*
 * Wraps a row returned by a COUNT(*) query and exposes its Count property unboxed to int.
 */
using System.Collections.Generic;
using WbemScripting;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlEntityCount : WqlObject
    {
        private List<string> wmiProperties = new List<string>() { "Count" };

        public WqlEntityCount(SWbemObject obj) : base(obj)
        {
            // Nothing
        }

        internal int Count
        {
            get { return((int)this["Count"]); }
        }
    }
}
