/*
 * Runs a report rule entirely in SQL. The query text comes from an embedded resource and is
 * narrowed to the caller's application IDs. It is then passed, together with a fixed column
 * layout, to SQLOnlyRule.ProcessApplications, which runs the query and builds the report cells.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.ANOM8R2
{
	internal class W2K8R2_MAN8R2_001 : RulePropertiesImplementation 
	{
        static string sql_resource_name = "BriveTor.ASM.Win2008R2.ANOM.MAN_001.sql";
        /// <summary>
        /// Column layout handed to SQLOnlyRule: each entry pairs a number from 1 to 5 with a type
        /// and a field name, and only version_number is declared as a 64-bit integer value.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[] {
                                                                                                                 new SQLOnlyRule.MicrocellFormat(1,typeof(string),"filename"),
                                                                                                                 new SQLOnlyRule.MicrocellFormat(2,typeof(string),"target_path"),
                                                                                                                 new SQLOnlyRule.MicrocellFormat(3,typeof(string),"version"),
                                                                                                                 new SQLOnlyRule.MicrocellFormat(4,typeof(long),"version_number",ValueTypeEnum.Int64),
                                                                                                                 new SQLOnlyRule.MicrocellFormat(5,typeof(string),"component")
                                                                                                             };
		public W2K8R2_MAN8R2_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
            // The {APP_IDS} placeholder is swapped by plain text replacement, so ApplicationIDs
            // goes into the SQL exactly as the caller formats it.
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }
	}
}
