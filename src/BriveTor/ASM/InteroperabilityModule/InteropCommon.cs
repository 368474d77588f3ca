using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;


using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic;


namespace BriveTor.ASM.InteroperabilityModule
{
    internal static class InteropCommon
    {
        /// <summary>
        /// Replaces one rule's stored links. It first deletes that rule's rows for this run's
        /// applications, then inserts one row per pair in conflicts. The delete runs even for an
        /// empty dictionary, so a pass with no conflicts clears old ones.
        /// </summary>
        public static void ProcessConflicts(Transaction tran, ReportDataGenerator caller, Dictionary<int, List<int>> conflicts, String rule_id )
        {
            // start with a fresh database command object
            tran.CreateCommand();

            //get the sql from the generic sql statment
            String sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.REMOVE_CONFLICTS.sql");

            //fill in apps (need to make sure we don't delete anyone elses conflicts)
            sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs );
            // worry only about this rule
            sql = sql.Replace("{RULE_IDENTIFIER}", rule_id);

            //assigne sql to command object
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            // excute the command
            tran.Cmd.ExecuteNonQuery();


            // build the inserts
            StringBuilder sb = new StringBuilder() ;
            // Example: {5: [7, 9]} appends two INSERT lines, for the pairs (5, 7) and (5, 9). Keys
            // with empty lists add nothing.
            foreach (int lhs_app_id in conflicts.Keys)
            {
                foreach (int rhs_app_id in conflicts[lhs_app_id] )
                {

                     // Nothing here binds @type_id or @rule_id, so the WRITE_CONFLICTS text around
                     // {INSERT_BLOCK} has to supply them.
                     sb.Append( "INSERT INTO [dbo].[asm_application_link]( [application_link_type_id], [lhs_application_id], [rhs_application_id], [rule_id] ) VALUES ( @type_id, ");
                     sb.Append(lhs_app_id );
                     sb.Append(",");
                     sb.Append(rhs_app_id);
                     sb.AppendLine (", @rule_id ) ;");
                }
            }


            // With no pairs this step is skipped and only the delete has run.
            if (sb.Length > 0)
            {
                //get the sql from the generic sql statment
                sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.WRITE_CONFLICTS.sql");

                // worry only about this rule
                sql = sql.Replace("{RULE_IDENTIFIER}", rule_id);

                //do the inserts
                sql = sql.Replace("{INSERT_BLOCK}", sb.ToString());

                //assigne sql to command object
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                // excute the command
                tran.Cmd.ExecuteNonQuery();
            }
        }

    }
}
