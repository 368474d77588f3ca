/*
 * Provides the module's single rule, which fills report data from an embedded SQL script. The
 * caller's application IDs are substituted into the script, and the script text and
 * cell_fields_def are then handed to SQLOnlyRule.ProcessApplications together with this rule.
 */
using System;
using System.Data.SqlClient;
using System.Resources;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ASM_OpenQueryModule.STUB
{
    class STUB_001 : RulePropertiesImplementation
    {
        private static String sql_resource_name = "BriveTor.ASM.OpenQueryModule.STUB.STUB_001.sql";

        /// <summary>
        /// Five cell formats, numbered 1 to 5. version_number is typed Int64 and marked NUMERIC,
        /// and the other four are strings.
        /// </summary>
        static private SQLOnlyRule.MicrocellFormat[] cell_fields_def = new []
        {
            new SQLOnlyRule.MicrocellFormat( 1, typeof(String), "long_filename" ),
            new SQLOnlyRule.MicrocellFormat( 2, typeof(String), "target_path" ),
            new SQLOnlyRule.MicrocellFormat( 3, typeof(String), "version" ),
            new SQLOnlyRule.MicrocellFormat( 4, typeof(Int64), "version_number", ValueTypeEnum.NUMERIC ),
            new SQLOnlyRule.MicrocellFormat( 5, typeof(String), "language" )
        };


	    public STUB_001( RuleGroup rule_group ) : base( rule_group )
        {
            
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // String.Replace swaps every {APP_IDS} placeholder in the script for the text of
            // caller.ApplicationIDs before the script is passed on.
            SQLOnlyRule.ProcessApplications(tran,
                caller,
                Resource.GetStringResource(STUB_001.sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs),
                STUB_001.cell_fields_def,
                this);

        }

    }
}
