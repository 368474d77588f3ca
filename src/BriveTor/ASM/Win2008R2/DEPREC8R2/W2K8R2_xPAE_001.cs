/*
 * Runs a SQL-only rule for the selected applications. It fetches a named SQL resource, swaps the
 * caller's application IDs in for each {APP_IDS} marker, and passes the query with a four-field
 * layout and this rule to SQLOnlyRule.ProcessApplications.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
	class W2K8R2_xPAE_001 : RulePropertiesImplementation
	{
        private static string sql_resource_name = "BriveTor.ASM.Win2008R2.DEPREC.xPAE_001.sql";

        /// <summary>
        /// Four fields numbered 1 to 4, named long_filename and target_path rather than filename
        /// and directory; only version_number is tagged ValueTypeEnum.Int64.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
            {
                new SQLOnlyRule.MicrocellFormat(1, typeof (String), "long_filename"),
                new SQLOnlyRule.MicrocellFormat(2, typeof (String), "target_path"),
                new SQLOnlyRule.MicrocellFormat(3, typeof (String), "version"),
                new SQLOnlyRule.MicrocellFormat(4, typeof (System.Int64), "version_number", ValueTypeEnum.Int64),
             };
		
		public W2K8R2_xPAE_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
		{
		}

        /// <summary>
        /// The query text is loaded and substituted again on each call.
        /// </summary>
        public override void ProcessApplications(DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            // Process SQL only rule.
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }
	
	}
}
