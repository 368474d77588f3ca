/*
 * Loads an embedded SQL query, scopes it by replacing {APP_IDS} with the caller's application id
 * list, and passes it to SQLOnlyRule. SQLOnlyRule gets a two-field layout of shortcut name and
 * action and builds this rule's report cells from the rows.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

// rule CASSCUT_002
namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    public class CASSCUT_002 : RulePropertiesImplementation
    {
        public CASSCUT_002(RuleGroup rule_group) : base(rule_group) { }

        private static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASSCUT_002.sql";

        /// <summary>
        /// Positions 1 and 2 must match the order and string types of the columns the SQL resource
        /// selects.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]{
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "shortcut_name"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "shortcut_action")
     };
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql = Resource.GetStringResource(sql_resource_name);
            // Plain string replacement, so the id list is inserted as SQL text exactly as the
            // caller supplies it.
            sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
            SQLOnlyRule.ProcessApplications(tran, caller, sql, cell_fields_def, this);
        }
    }
}
