using System;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Progress of adding files to the import grids, shown by the ImportProgressDialog.
    /// </summary>
    internal class ImportProgress
    {
        public string CurrentAppName { get; set; }
        public int CurrentApps { get; set; }
        public int TotalApps { get; set; }
        /// <summary>
        /// Null when no estimate exists; the dialog then clears the time-left line.
        /// </summary>
        public TimeSpan? TimeLeft { get; set; }
    }
}
