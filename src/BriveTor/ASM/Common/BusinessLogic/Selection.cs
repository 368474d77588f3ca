/*
 * Names the predefined selections, whose enum text serves as the stored selection name, plus
 * sentinel values for application ids.
 */
using System.Data.SqlClient;

namespace BriveTor.ASM.Common.BusinessLogic {
    public enum Selection { 
        Default,
        Analysys,
        Remediation,
        Batch,
        ReportingDataSave,
        SelectedRecords,
        AppDetailReport,
        ActionRemediationID
    }
    /// <summary>
    /// int.MaxValue marks an id that could not be resolved; GetSelection drops entries whose
    /// transient id equals it.
    /// </summary>
    public enum TransientApplicationId { INVALID = int.MaxValue }
    public enum StickyApplicationId { INVALID = int.MaxValue }
}
