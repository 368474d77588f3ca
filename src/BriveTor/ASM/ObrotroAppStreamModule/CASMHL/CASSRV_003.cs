/*
 * Reports missing service dependencies per application. It loads an embedded SQL query, fills in a
 * fixed operating system literal and the caller's application ids, and passes it to SQLOnlyRule
 * with a two-field layout of service name and missing dependency.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

// rule CASSRV_003
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    public class CASSRV_003 : RulePropertiesImplementation
    {
        public CASSRV_003(RuleGroup rule_group) : base(rule_group) { }

        private static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSRV_003.sql";

        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]{
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "service_name"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "missing_dependency")
     };
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql = Resource.GetStringResource(sql_resource_name);
            // The replacement includes the single quotes, so the SQL resource must use {OS_ID}
            // where a string literal is expected. The value is always 'Windows 7' and does not
            // depend on the caller.
            sql = sql.Replace("{OS_ID}", "'Windows 7'");
            sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
            SQLOnlyRule.ProcessApplications(tran, caller, sql, cell_fields_def, this);
        }
    }
}
