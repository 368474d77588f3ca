/*
 * Loads an embedded SQL text and replaces each {APP_IDS} with caller.ApplicationIDs. It passes the
 * result, this rule and a three-field string layout to SQLOnlyRule.ProcessApplications.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Win7Logo.DEPLOY7 {
    internal class W7_MSI_DEPLOY_004 : RulePropertiesImplementation {

        public W7_MSI_DEPLOY_004( RuleGroup rule_group ) : base( rule_group ) { }

        public override void ProcessApplications ( Transaction tran, ReportDataGenerator caller ) {

            SQLOnlyRule.ProcessApplications ( tran, caller, Resource.GetStringResource (sql_resource_name).Replace ("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);       
        }
        
        private static string sql_resource_name = "BriveTor.ASM.Win7.DEPLOY.W7_MSI_DEPLOY_004.sql";
        /// <summary>
        /// Static, so all instances share this layout; entries are numbered 1 to 3 in the order
        /// table_name, filename, target_path.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[] {
                new SQLOnlyRule.MicrocellFormat (1, typeof (string), "table_name"),
                new SQLOnlyRule.MicrocellFormat (2, typeof (string), "filename"),
                new SQLOnlyRule.MicrocellFormat (3, typeof (string), "target_path")
                };
    }
}
