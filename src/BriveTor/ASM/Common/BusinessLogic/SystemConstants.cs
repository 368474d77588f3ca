using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Common.BusinessLogic {
    /// <summary>
    /// Holds constants pertaining to exiting reports - database views (no SPs)
    /// </summary>
    public enum ReportQueries {
        /// <summary>
        /// Members are numbered implicitly from 0 in this order, so inserting one shifts every
        /// later value.
        /// </summary>
        AssessmentByApplicaiton,
        AssessmentByAction,
        OverviewSummary,
        EstateView,
        OverviewChart
    }
}
