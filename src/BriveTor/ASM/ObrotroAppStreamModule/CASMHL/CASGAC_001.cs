/*
 * Runs a rule that is written entirely in SQL. It takes an embedded query resource, puts the
 * caller's application IDs into it and hands it, with a five-field row layout, to
 * SQLOnlyRule.ProcessApplications, which runs the query and writes the report.
 */
using System;

using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASMHL
{
    internal class CASGAC_001 : RulePropertiesImplementation
    {
        private static string sql_resource_name =
              "BriveTor.ASM.ObrotroAppStreamModule.CASMHL.CASGAC_001.sql";

        /// <summary>
        /// Sets the report row fields to filename, target_path, version, version_number and
        /// component, each with its number and .NET type; version_number is the only one given the
        /// LONG value type.
        /// </summary>
        private static SQLOnlyRule.MicrocellFormat[] cell_fields_def =
        {
		    new SQLOnlyRule.MicrocellFormat (1, typeof (string), "filename"),
			new SQLOnlyRule.MicrocellFormat (2, typeof (string), "target_path"),
            new SQLOnlyRule.MicrocellFormat (3, typeof (string), "version"),
			new SQLOnlyRule.MicrocellFormat (4, typeof (long), "version_number",
            ValueTypeEnum.LONG),
			new SQLOnlyRule.MicrocellFormat (5, typeof (string), "component"),
	    };

        /*-----------------------------------------------------------------
		 * THIS IS THE METHOD INVOKED BY ASM TO CREATE THIS RULE INSTANCE
		 -----------------------------------------------------------------*/
        public CASGAC_001(RuleGroup rule_group) : base(rule_group)
        {
        }  

        /*------------------------------------------------------------------
		 * RUN THIS SQL-ONLY RULE
		 * WITH THE FIELDS ASSOCIATED WITH THIS RULE.
		-------------------------------------------------------------------*/
        public override void ProcessApplications(Transaction tran,
            ReportDataGenerator caller)
        {
            // The {APP_IDS} placeholder is replaced on every run with caller.ApplicationIDs
            // exactly as given.
            SQLOnlyRule.ProcessApplications(tran, caller,
                Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs),
                cell_fields_def,
                this);
            
        }
    }
}
