/*
 * Builds this rule's report cells entirely through SQLOnlyRule. The embedded query has its
 * {APP_IDS} token replaced by the caller's application id list. It is then passed, with a
 * three-column layout, to the shared routine, which reads the rows and writes them to the report.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using RuleModules = BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASAS_001 : RuleModules.RulePropertiesImplementation
    {
        // Fields

        static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASAS_001.sql";

        /// <summary>
        /// Position, type and name of each result column copied into a microcell. The positions
        /// must match the column order of the embedded query.
        /// </summary>
        static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
            {
                new SQLOnlyRule.MicrocellFormat(1,typeof(System.String),"root"),
                new SQLOnlyRule.MicrocellFormat(2,typeof(System.String),"key")  ,
                new SQLOnlyRule.MicrocellFormat(3,typeof(System.String),"resolved_value")
            };


        public CASAS_001(RuleGroup rule_group)
            : base(rule_group)
        { }


        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Loads the resource, inserts the id list and delegates all reading and cell writing,
            // passing this rule as the owner.
            SQLOnlyRule.ProcessApplications(tran, caller, Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs), cell_fields_def, this);
        }
    }
}
