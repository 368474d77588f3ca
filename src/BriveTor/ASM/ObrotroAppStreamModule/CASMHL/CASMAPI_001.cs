/*
 * Loads an embedded SQL query, swaps the caller's application id list in for the {APP_IDS}
 * placeholder, and hands the query to the shared SQLOnlyRule processor. SQLOnlyRule receives this
 * five-field layout and this rule instance, and those are all it needs to turn the rows into
 * report cells.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

// rule CASMAPI_001
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    public class CASMAPI_001 : RulePropertiesImplementation
    {
        public CASMAPI_001(RuleGroup rule_group) : base(rule_group) { }

        private static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASMAPI_001.sql";

        /// <summary>
        /// The layout gives each result column a position, a type and a report field name. Its
        /// order and types must agree with the columns the SQL resource returns. version_number is
        /// the only field tagged with the VERSION_NUMBER value type.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]{
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "long_filename"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target_path"),
                new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
                new SQLOnlyRule.MicrocellFormat(4, typeof(long), "version_number", ValueTypeEnum.VERSION_NUMBER),
                new SQLOnlyRule.MicrocellFormat(5, typeof(string), "mapi_clsid")
     };
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql = Resource.GetStringResource(sql_resource_name);
            // This is plain text substitution, so the resource must contain the exact token or the
            // query is not scoped to the caller's applications.
            sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
            SQLOnlyRule.ProcessApplications(tran, caller, sql, cell_fields_def, this);
        }
    }
}
