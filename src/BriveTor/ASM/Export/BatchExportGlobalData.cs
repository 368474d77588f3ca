using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Export
{
    /// <summary>
    /// What the batch report export wizard's pages choose and its progress page exports: the applications,
    /// the modules, the report levels and formats, and the folder the reports go to.
    /// </summary>
    public class BatchExportGlobalData
    {
        public List<Application> Applications { get; set; }

        public int SelectionId { get; set; }

        public List<RuleModule> Modules { get; set; }

        /// <summary>
        /// The levels page adds to and removes from this list directly, so it must be non-null
        /// before that page is shown.
        /// </summary>
        public List<ReportType> ReportLevels { get; set; }

        /// <summary>
        /// This is a flags value: each format box sets or clears its own bit, and None means no
        /// format is chosen.
        /// </summary>
        public ExportType Format { get; set; }

        public string BatchExportDir { get; set; }
    }
}
