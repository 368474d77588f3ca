using System;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Win7Logo.HARDCODED7
{
    class W7_HCP_ENV_001 : RulePropertiesImplementation
    {
        public W7_HCP_ENV_001(RuleGroup rule_group) : base(rule_group) { }

        private static String sql_resource_name = "BriveTor.ASM.Win7.HARDCODED.W7_HCP_ENV_001.sql";
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[] {
                                    new SQLOnlyRule.MicrocellFormat(1, typeof(string), "name")
                                   ,new SQLOnlyRule.MicrocellFormat(2, typeof(string), "value")
                                   ,new SQLOnlyRule.MicrocellFormat(3, typeof(string), "hardcoded_value")
                                };

        override public void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }

    }
}
