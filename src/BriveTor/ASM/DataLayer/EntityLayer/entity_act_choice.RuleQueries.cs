/*
 * Adds rule queries to act_choice. One method reads the choices for a rule module through an
 * embedded SQL script. The others delete, repair or copy act_choice rows with text commands. Every
 * command is built through the caller's Transaction, so the work joins whatever the caller has
 * open there, and nothing in these methods commits.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class act_choice
	{
        //***********************************************************************************************************************
        #region GetByContext
        public static DataTable GetByContext(Transaction dal_tran, string rule_module_identifier, string rule_group_identifier, string rule_identifier)
        {
            // The script text is an embedded resource and contains the {%RULE_MODULE_IDENTIFIER%}
            // placeholder filled in below.
            string act_choice_by_context_proc_file = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.act_choice_by_context.sql");

            // Single quotes are doubled so the value stays inside a quoted SQL string literal,
            // e.g. a'b becomes a''b. With a null identifier, string.Replace is handed null and
            // removes the placeholder instead of filling it.
            string safe_rule_module_identifier = rule_module_identifier == null ? null : rule_module_identifier.Replace("'", "''");
            act_choice_by_context_proc_file = act_choice_by_context_proc_file.Replace("{%RULE_MODULE_IDENTIFIER%}", safe_rule_module_identifier);

            DbDataAdapter dba = dal_tran.ProviderFactory.CreateDataAdapter();
            dba.SelectCommand = dal_tran.CreateCommand();
            dba.SelectCommand.CommandText = act_choice_by_context_proc_file;

            DataTable result_values = new DataTable();
            // Fill runs the query and loads its rows into the new table, with columns taken from
            // what the script selects; an empty result gives a table with no rows.
            dba.Fill(result_values);

            return result_values;
        }
        #endregion

        public static void CleanByRuleID(Transaction tran, int rule_id)
        {
            // The id is an int, so the text joined into the statement holds only digits and a
            // possible minus sign. A rule with no choices deletes nothing and raises no error.
            string rule_id_value = Convert.ToString(rule_id);
            string query = "DELETE FROM act_choice where rule_id = " + rule_id_value;

            // CreateCommand prepares tran.Cmd, which the next lines configure and run.
            tran.CreateCommand();
            tran.Cmd.CommandText = query;
            tran.Cmd.CommandType = CommandType.Text;
            tran.Cmd.ExecuteNonQuery();
        }

        //***********************************************************************************************************************
        /// <summary>
        /// Runs the repair script for action choices missing the openQuery option.
        /// </summary>
        public static void ValidateOpenQueryActionChoices(Transaction tran)
        {
            // The script comes from an embedded resource and runs as one text command; what it
            // changes is decided entirely by the script.
            string Query = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.act_choice_repair_openquery.sql");

            tran.CreateCommand();
            tran.Cmd.CommandText = Query;
            tran.Cmd.CommandType = CommandType.Text;
            tran.Cmd.ExecuteNonQuery();
        }
        //***********************************************************************************************************************

        public static void CloneByRuleID(Transaction tran, int old_rule_id, int new_rule_id)
        {
            try
            {
                // Copies each choice of the old rule as a new row under new_rule_id, keeping
                // sub_action_id and is_system. choice_id is not in the column list, so the table
                // supplies it. An old rule with no choices adds no rows.
                string query = "INSERT INTO [dbo].[act_choice] (sub_action_id, rule_id, is_system) " +
                "SELECT [sub_action_id], " + new_rule_id.ToString() + ", [is_system] " +
                "FROM [dbo].[act_choice] WHERE rule_id = " + old_rule_id.ToString();

                tran.CreateCommand();
                tran.Cmd.CommandText = query;
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message names both rule ids
                // and carries the original message.
                throw new Exception("Unable to Clone the Action Choices for the Old Rule ID: " + old_rule_id + " with New Rule ID: " + new_rule_id + " because of the following exception: " + ex.Message);
            }
        }

        //***********************************************************************************************************************
    }
}
