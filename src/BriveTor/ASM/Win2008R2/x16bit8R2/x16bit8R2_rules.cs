/*
 * Two rules for Windows Server 2008 R2 images that differ only in the embedded SQL resource they
 * run. Each loads its SQL, replaces {APP_IDS} with the caller's application ids, and hands the
 * text to SQLOnlyRule.ProcessApplications. It passes a four-field microcell layout with the call.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win2008R2.x16bit8R2
{
    internal class W2K8R2_x16bit_DOS_001 : RulePropertiesImplementation
    {
        public W2K8R2_x16bit_DOS_001(RuleGroup rule_group) : base(rule_group) { }

        private static string sql_resource_name = "BriveTor.ASM.Win2008R2.x16bit.DOS_001.sql";
        /// <summary>
        /// Three string fields and version_number, which is read as long and stored as Int64.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
            {
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "long_filename"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target_path"),
                new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
                new SQLOnlyRule.MicrocellFormat(4, typeof(long), "version_number", ValueTypeEnum.Int64)
            };

        /// <summary>
        /// Only {APP_IDS} is substituted; any other placeholder in the resource stays as written.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql_template = Resource.GetStringResource(sql_resource_name);
            string sql_text = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);

            SQLOnlyRule.ProcessApplications(tran, caller, sql_text, cell_fields_def, this);
        }
    }

    /// <summary>
    /// Same as W2K8R2_x16bit_DOS_001 apart from the resource name, with its own copy of the field
    /// layout.
    /// </summary>
    internal class W2K8R2_x16bit_DOS_001b : RulePropertiesImplementation
    {
        public W2K8R2_x16bit_DOS_001b(RuleGroup rule_group) : base(rule_group) { }

        private static string sql_resource_name = "BriveTor.ASM.Win2008R2.x16bit.DOS_001b.sql";
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
            {
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "long_filename"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target_path"),
                new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
                new SQLOnlyRule.MicrocellFormat(4, typeof(long), "version_number", ValueTypeEnum.Int64)
            };

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            string sql_template = Resource.GetStringResource(sql_resource_name);
            string sql_text = sql_template.Replace("{APP_IDS}", caller.ApplicationIDs);

            // The substituted SQL, the field layout and this rule are all passed to the shared
            // handler.
            SQLOnlyRule.ProcessApplications(tran, caller, sql_text, cell_fields_def, this);
        }
    }
}
