using System;

namespace BriveTor.ASM.Common.Reporting
{
    /// <summary>
    /// The formats a report is exported to (FRMKEY_EXPORT_TYPE); the export wizards combine them as flags.
    /// The upper-case and Csv/Excel names are the same formats as spelled by the format selection pages.
    /// </summary>
    [Flags]
    public enum ExportType
    {
        None = 0,
        Mht = 1,
        PlainText = 2,
        Pdf = 4,
        Html = 8,
        MHT = Mht,
        /// <summary>
        /// Csv, CSV and Excel all equal PlainText (2), so a combined value cannot tell them apart.
        /// </summary>
        Csv = PlainText,
        CSV = PlainText,
        Excel = PlainText,
        PDF = Pdf
    }
}
