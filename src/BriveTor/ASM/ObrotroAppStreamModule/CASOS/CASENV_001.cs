/*
 * Reports environment variables per application by passing an embedded SQL query, with the
 * caller's application ID list put into {APP_IDS}, to the shared SQLOnlyRule processor along with
 * a fixed three-field Microcell layout.
 */
using System;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASOS
{
    public class CASENV_001 : RulePropertiesImplementation
    {
        private static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASOS.CASENV_001.sql";
        /// <summary>
        /// Each entry pairs a result column position with a value type and field name: columns 1 to
        /// 3 become environment_variable_name, value and environment_table_id, all read as strings.
        /// </summary>
        private static BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat[] cell_fields_def = new BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat[]
            {
                new BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat(1, typeof(string),"environment_variable_name"),
                new BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat(2, typeof(string),"value"),
                new BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat(3, typeof(string),"environment_table_id")
            };
        public CASENV_001(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // The resource is loaded and filled in on every call, then passed to SQLOnlyRule
            // together with the field layout and this rule instance.
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }
    }
}
