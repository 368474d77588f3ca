/*
 * Loads the embedded AllApps SQL script, puts the caller's app filter text into its placeholder
 * and runs the result through the inherited ReportQuery Execute on the caller's transaction.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;


namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    public class AllAppsQuery : ReportQuery
    {
        private Reports.Report _report;

        internal AllAppsQuery(Reports.Report report)
        {
            _report = report;
        }

        internal int Execute(Transaction cbol_tran, string app_sid_filter)
        {
            DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;
            dbl_tran.Cmd = dbl_tran.CreateCommand();

            string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AllApps.sql");
            // The filter goes in verbatim, so it must already be valid SQL where the placeholder
            // sits.
            sql = sql.Replace("{%APP_SIDS%}", app_sid_filter);
            return base.Execute(cbol_tran, sql);
        }
    }
}
