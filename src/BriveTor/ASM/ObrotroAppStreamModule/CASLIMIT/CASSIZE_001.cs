/*
 * Reports size figures per application by handing all work to SQLOnlyRule.ProcessApplications. The
 * rule supplies the SQL text from an embedded resource, with {APP_IDS} replaced by the caller's
 * application ids, plus a static table that maps result columns to typed microcell fields.
 */
#define TRACE

namespace BriveTor.ASM.ObrotroAppStreamModule.CASLIMIT
{
    using System;
    using System.Data;

    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using RuleAttribute = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes.RuleAttribute;

    [Rule]
    class CASSIZE_001: RulePropertiesImplementation
    {
        public CASSIZE_001( RuleGroup rule_group ): base( rule_group )
        {
        }

        /// <summary>
        /// Resource names must match the embedded resource exactly, including namespace and
        /// extension.
        /// </summary>
        private static string sql_resource_name = "BriveTor.ASM.ObrotroAppStreamModule.CASLIMIT.CASSIZE_001.sql";
        /// <summary>
        /// Positions 1 to 3 of each result row map to two Int64 sums and one string. Position 0 is
        /// not mapped here, and the array is shared by every instance.
        /// </summary>
        static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
            new SQLOnlyRule.MicrocellFormat[]
            {
	            new SQLOnlyRule.MicrocellFormat( 1, typeof(Int64), "application_filesize_sum"),
	            new SQLOnlyRule.MicrocellFormat( 2, typeof(string), "estimated_package_bloat"),
	            new SQLOnlyRule.MicrocellFormat( 3, typeof(Int64), "total_estimated_package_size")
            };

        public override void ProcessApplications( Transaction tran, ReportDataGenerator caller )
        {
            // The resource is loaded and its placeholder replaced on every call, then passed on
            // with this rule instance.
            SQLOnlyRule.ProcessApplications( tran, caller,
                Resource.GetStringResource( sql_resource_name ).Replace( "{APP_IDS}", caller.ApplicationIDs ),
                cell_fields_def, this );
        }

    }
}
