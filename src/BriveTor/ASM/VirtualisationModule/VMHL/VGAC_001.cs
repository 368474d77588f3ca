/*
 * Reports file rows from a query held as a string resource. The query is loaded by name, {APP_IDS}
 * is replaced with the caller's application ids, and the text is passed with a five-field format
 * list and this rule to SQLOnlyRule.ProcessApplications.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VMHL {
	[AppVVersion(AppVVersion.V0_23)]
    internal class VGAC_001 : RulePropertiesImplementation {
		public VGAC_001(RuleGroup rule_group) : base(rule_group)
		{
		}

        /// <summary>
        /// Resource name for the query text, shared by all instances as a static field.
        /// </summary>
        private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VMHL.VGAC_001.sql";

		/// <summary>
		/// The same five fields as VMAN_001, numbered 1 to 5. Only version_number, a long, is
		/// marked ValueTypeEnum.HISTOGRAM.
		/// </summary>
		private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
			new SQLOnlyRule.MicrocellFormat[] {
												  new SQLOnlyRule.MicrocellFormat(1, typeof(string), "filename"),
												  new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target_path"),
												  new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
												  new SQLOnlyRule.MicrocellFormat(4, typeof(long), "version_number", ValueTypeEnum.HISTOGRAM),
												  new SQLOnlyRule.MicrocellFormat(5, typeof(string), "component"),
											  };
		/// <summary>
		/// Every {APP_IDS} occurrence is replaced textually, so the ids string is written straight
		/// into the query.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			SQLOnlyRule.ProcessApplications(tran, caller, ASM.Common.Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
		}

		
	}
}
