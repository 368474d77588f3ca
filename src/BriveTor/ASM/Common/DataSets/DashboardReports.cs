using System;
using System.Data;

namespace BriveTor.ASM.Common.DataSets
{
    // The dashboard's reports and their analysis states: table Reports, filled from
    // GetDashboardReports.sql by RuleModule.GetReportAnalysisStates.
    public class DashboardReports : DataSet
    {
        public DashboardReports()
        {
            DataSetName = "DashboardReports";
            Namespace = "http://tempuri.org/DashboardReports.xsd";
            // The table starts with no columns; whatever fills it defines them.
            Tables.Add(new DataTable("Reports"));
        }
    }
}
