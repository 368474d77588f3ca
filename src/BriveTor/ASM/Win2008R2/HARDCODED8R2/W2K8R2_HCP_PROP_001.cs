/*
 * Reports property and value pairs for each application by passing an embedded SQL query, with the
 * caller's application ids put in place of {APP_IDS}, together with a two-column microcell format,
 * to the shared SQLOnlyRule.ProcessApplications helper.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Win2008R2.HARDCODED8R2;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    // W2K8R2_HCP_PROP_001 Property HC paths

    using SQLOnlyRule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

    internal class W2K8R2_HCP_PROP_001 : RulePropertiesImplementation
    {
        public W2K8R2_HCP_PROP_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Manifest resource name of the query text that ProcessApplications loads on every call.
        /// </summary>
        static private string sql_resource_name = "BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_PROP_001.sql";


        // As rules are run in paraellel, these fields are read-only

        static private SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
        {
                new SQLOnlyRule.MicrocellFormat(1, typeof(string), "property"),
                new SQLOnlyRule.MicrocellFormat(2, typeof(string), "value")
        };

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // The query text is loaded and filled in anew on each call, and this rule instance is
            // passed along with it.
            SQLOnlyRule.ProcessApplications(
                tran,
                caller,
                Resource.GetStringResource(W2K8R2_HCP_PROP_001.sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs),
                cell_fields_def,
                this);

        }
    }
}
