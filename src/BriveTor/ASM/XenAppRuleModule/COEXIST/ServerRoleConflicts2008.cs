/*
 * Builds a SQL-only rule's query from the embedded TOLAPR script. It swaps in the caller's
 * application IDs and a Windows Server 2008 OS function call, then delegates the rest to
 * SQLOnlyRule.ProcessApplications. It uses the same five-field layout declared below.
 */
using System;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.XenAppRuleModule.COEXIST
{
	class ServerRoleConflicts2008 : RulePropertiesImplementation
	{

		private static string sql_resource_name = "BriveTor.ASM.XenAppRuleModule.COEXIST.TOLAPR.sql";
		/// <summary>
		/// The field names and types must match what SQLOnlyRule expects for each position:
		/// product_one, conflicting_app_id, product_two, conflicts and sample_conflict.
		/// </summary>
		private static SQLOnlyRule.MicrocellFormat[] cell_fields_def =
		{
			new SQLOnlyRule.MicrocellFormat(1, typeof(string), "product_one"),
			new SQLOnlyRule.MicrocellFormat(2, typeof(int), "conflicting_app_id"),
			new SQLOnlyRule.MicrocellFormat(3, typeof(string), "product_two"),
			new SQLOnlyRule.MicrocellFormat(4, typeof(int), "conflicts"),
			new SQLOnlyRule.MicrocellFormat(5, typeof(string), "sample_conflict"),
		};

		public ServerRoleConflicts2008(RuleGroup rule_group)
			: base(rule_group)
		{ }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			// The resource is read again on every call and the replacements run in order.
			// {APP_TIDS} is filled from caller.ApplicationIDs first, then {OS_ID} becomes the
			// function-call text.
			SQLOnlyRule.ProcessApplications(
				tran, caller, Resource.GetStringResource(sql_resource_name).
				Replace("{APP_TIDS}", caller.ApplicationIDs).
				Replace("{OS_ID}", "dbo.snap_os_windows_server_2008()"), cell_fields_def, this);
		}
	}
}
