/*
 * Reports root, key and resolved_value strings returned by a query held as a string resource. The
 * query is loaded by name, {APP_IDS} is replaced with the caller's application ids, and it is
 * passed with the field format list and this rule to SQLOnlyRule.ProcessApplications.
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
    internal class VAS_001 : RulePropertiesImplementation {
		public VAS_001(RuleGroup rule_group) : base(rule_group)
		{
		}

        /// <summary>
        /// Resource name for the query text, shared by all instances as a static field.
        /// </summary>
        private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VMHL.VAS_001.sql";

		/// <summary>
		/// Three string fields numbered 1 to 3, none marked with a ValueTypeEnum.
		/// </summary>
		private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
			new SQLOnlyRule.MicrocellFormat[] {
                                                      new SQLOnlyRule.MicrocellFormat(1, typeof(string), "root"),
                                                      new SQLOnlyRule.MicrocellFormat(2, typeof(string), "key"),
                                                      new SQLOnlyRule.MicrocellFormat(3, typeof(string), "resolved_value"),
											  };
		/// <summary>
		/// The substitution is plain text and replaces every {APP_IDS} occurrence.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			SQLOnlyRule.ProcessApplications(tran, caller, ASM.Common.Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
		}
	}
}
