/*
 * Adds rule queries to act_suggestion. One method reads suggestions for a rule module through an
 * embedded SQL script. Another copies a rule's suggestions under new module, group and rule ids.
 * Both work through the caller's Transaction and do not commit.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class act_suggestion
	{
        #region GetByContext
        public static DataTable GetByContext(Transaction dal_tran, string rule_module_identifier, string rule_group_identifier, string rule_identifier)
        {
            // The embedded script carries the {%RULE_MODULE_IDENTIFIER%} placeholder.
            string act_suggestion_by_context_proc_file = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.act_suggestion_by_context.sql");

            // Quotes are doubled to keep the value inside a SQL string literal, e.g. a'b becomes
            // a''b. A null identifier makes Replace delete the placeholder.
            string safe_rule_module_identifier = rule_module_identifier == null ? null : rule_module_identifier.Replace("'", "''");
            act_suggestion_by_context_proc_file = act_suggestion_by_context_proc_file.Replace("{%RULE_MODULE_IDENTIFIER%}", safe_rule_module_identifier);

            DbDataAdapter dba = dal_tran.ProviderFactory.CreateDataAdapter();
            dba.SelectCommand = dal_tran.CreateCommand();
            dba.SelectCommand.CommandText = act_suggestion_by_context_proc_file;

            DataTable result_values = new DataTable();
            dba.Fill(result_values);

            return result_values;
        }
        #endregion

        public static void CloneByRuleID(Transaction tran, int old_rule_id, int new_rule_id, int new_rule_group_id, int new_rule_module_id)
        {
            try
            {
                // Each suggestion of the old rule is copied as a new row keeping sub_action_id and
                // is_system. The copy takes the three new ids, whatever module and group the
                // source row had. suggestion_id is left for the table to supply.
                string query = "INSERT INTO [dbo].[act_suggestion] (sub_action_id, rule_module_id, rule_group_id, rule_id, is_system) " +
                "SELECT [sub_action_id], " + new_rule_module_id + ", " + new_rule_group_id + ", " + new_rule_id + ", [is_system] " +
                "FROM [dbo].[act_suggestion] WHERE rule_id = " + old_rule_id.ToString();

                tran.CreateCommand();
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception that lists all four ids and the
                // original message.
                throw new Exception("Unable to Clone the Action Suggestions given old_rule_id: " + old_rule_id
                    + ", new_rule_id: " + new_rule_id + ", new_rule_group_id: " + new_rule_group_id
                    + ", new_rule_module_id: " + new_rule_module_id + " because of the following exception: " + ex.Message);
            }
        }
	}
}
