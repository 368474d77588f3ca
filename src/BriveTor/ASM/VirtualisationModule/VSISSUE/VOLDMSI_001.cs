/*
 * Hands all the work to the static SQLOnlyRule.ProcessApplications, giving it the embedded SQL
 * with {APP_IDS} replaced by the caller's application ids, a fixed four-field microcell layout and
 * this rule instance.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.VirtualisationModule.VSISSUE
{
    [AppVVersion(AppVVersion.V5_Full)]
    class VOLDMSI_001 : RulePropertiesImplementation
    {
        private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VSISSUE.VOLDMSI_001.sql";

        /// <summary>
        /// Static layout shared by every instance: three string fields, and a fourth,
        /// version_number, declared as long with the Int64 value type.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = {
            new SQLOnlyRule.MicrocellFormat(1, typeof(string), "filename"),
            new SQLOnlyRule.MicrocellFormat(2, typeof(string), "path"),
            new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
            new SQLOnlyRule.MicrocellFormat(4, typeof(long), "version_number", BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int64ValueType)};

        public VOLDMSI_001(RuleGroup rule_group) : base(rule_group) { }

        public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            // The resource is reloaded and its marker replaced on every call.
            SQLOnlyRule.ProcessApplications(tran, caller,
                Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs),
                cell_fields_def, this);
        }
        
    }
}
