using System;
using BriveTor.ASM.Common.GenericData;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Reads the entities a Connection's query returns, one at a time
    /// </summary>
    public abstract class Reader : IDisposable
    {
        /// <summary>
        /// The next entity, or null after the last one
        /// </summary>
        public abstract Entity Next();

        public abstract void Close();

        public abstract void Dispose();

        /// <summary>
        /// The subclass keeps both totals; this base class only declares them.
        /// </summary>
        public abstract int Skipped { get; }

        public abstract int Exported { get; }
    }
}
