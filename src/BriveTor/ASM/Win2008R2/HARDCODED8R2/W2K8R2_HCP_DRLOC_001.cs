using System;

namespace BriveTor.ASM.Win2008R2.HARDCODED8R2
{
    using DataLayer.BaseLayer;
    using BusinessLogic.RuleModuleArchitecture.Rules;
    using BusinessLogic.RuleModuleArchitecture.Reports;

    /// <summary>
    /// Generation report of registry keys hardcoded as drive letters for Server 2008 R2 suspect
    /// </summary>
    class W2K8R2_HCP_DRLOC_001 : Common.RuleModules.RulePropertiesImplementation
    {
        /// <summary>
        /// Construct a rule passing its parameters to the base constructor.
        /// </summary>
        /// <param name="rule_group">The RuleGroup to which this rule belongs.</param>
        public W2K8R2_HCP_DRLOC_001(RuleGroup rule_group) : base(rule_group) { }

        #region Define the range string

        /// <summary>
        /// The name must match the embedded resource exactly. Its {APP_IDS} token is replaced on
        /// every call.
        /// </summary>
        static string sql_resource_name = "BriveTor.ASM.Win2008R2.HARDCODED.W2K8R2_HCP_DRLOC_001.sql";
        /// <summary>
        /// These formats are static, shared by all instances of this rule, and passed to
        /// SQLOnlyRule on every call.
        /// </summary>
        static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[] {
            new SQLOnlyRule.MicrocellFormat(1, typeof(string), "signature"),
            new SQLOnlyRule.MicrocellFormat(2, typeof(string), "path"),
           
            };
        #endregion

        /// <summary>
        /// Calls the sproc to get the data and creates the microcell objects then places them in the report.
        /// </summary>
        /// <param name="tran">A transaction instance to use to access the database</param>
        /// <param name="caller">Report Generator callback interface</param>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Grouping and reporting are left to SQLOnlyRule, and this rule supplies only the
            // substituted SQL text and the field formats.
            SQLOnlyRule.ProcessApplications(tran, caller, Common.Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }


    }
}
