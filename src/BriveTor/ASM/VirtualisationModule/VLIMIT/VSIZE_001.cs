/*
 * Reports application size figures from a query held as a string resource. The query text is
 * loaded by name, {APP_IDS} is replaced with the caller's application ids, and it is handed with a
 * three-field format list and this rule to SQLOnlyRule.ProcessApplications.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VLIMIT {
	using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;

	[AppVVersion(AppVVersion.V0_23)]
    internal class VSIZE_001 : RulePropertiesImplementation {
		public VSIZE_001(RuleGroup rule_group) : base(rule_group)
		{
		}

        /// <summary>
        /// Resource name for the query text, shared by all instances as a static field.
        /// </summary>
        private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VLIMIT.VSIZE_001.sql";

		/// <summary>
		/// Three fields numbered 1 to 3: application_filesize and total_estimated_size as long,
		/// estimated_bloat as string.
		/// </summary>
		private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
			new SQLOnlyRule.MicrocellFormat[] {
												  new SQLOnlyRule.MicrocellFormat(1, typeof(long), "application_filesize"),
												  new SQLOnlyRule.MicrocellFormat(2, typeof(string), "estimated_bloat"),
				                                  new SQLOnlyRule.MicrocellFormat(3, typeof(long), "total_estimated_size"),
											  };
		/// <summary>
		/// Every {APP_IDS} occurrence is replaced textually before the query runs.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			SQLOnlyRule.ProcessApplications(tran,
											caller,
											ASM.Common.Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs),
											cell_fields_def,
											this);
		}
	}
}
