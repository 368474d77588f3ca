/*
 * Runs one report rule whose query text comes from an embedded resource. ProcessApplications fills
 * in the caller's application IDs and hands that SQL, a three-field string layout and the rule
 * itself to SQLOnlyRule.ProcessApplications.
 */
namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    using System;
    using System.Data.SqlClient;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.BusinessLogic;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

    class W2K8R2_HCP_BAT_001 : RulePropertiesImplementation
    {
        public W2K8R2_HCP_BAT_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// The resource must contain the {APP_IDS} placeholder; otherwise Replace returns the text
        /// unchanged and no application filter is inserted.
        /// </summary>
        private static String sql_resource_name = "BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_BAT_001.sql";
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[] {
                                    new SQLOnlyRule.MicrocellFormat(1, typeof(string), "filename")
                                   ,new SQLOnlyRule.MicrocellFormat(2, typeof(string), "path")
                                   ,new SQLOnlyRule.MicrocellFormat(3, typeof(string), "hardcoded_value")
                                };

        override public void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Replace swaps every {APP_IDS} occurrence for caller.ApplicationIDs as literal text,
            // so the ID list reaches the SQL exactly as the caller formats it.
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }

    }
}
