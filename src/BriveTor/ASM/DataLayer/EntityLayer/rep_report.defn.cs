/*
 * Adds two raw-SQL operations to rep_report. Each loads a script from embedded resources, fills
 * its placeholder tokens by string replacement and runs it on the caller's Transaction.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class rep_report
    {
        #region Extensions
        public static void PreApplicationDeletion(Transaction tran, string rep_identifier, int app_id)
        {
            // Both scripts run in order on the same tran.Cmd, the rep_report script first and the
            // repository script second, and each one reuses the command with new text.
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rep_report_pre_application_deleted.sql");
            // Single quotes are doubled, so O'Neil becomes O''Neil, and a null identifier replaces
            // the token with nothing.
            sql = sql.Replace("{REP_IDENTIFIER}", rep_identifier == null ? null : rep_identifier.Replace("'", "''"));
            sql = sql.Replace("{APP_ID}", app_id.ToString());
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;
            tran.Cmd.ExecuteNonQuery();
            
            sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.repository_pre_application_deleted.sql");
            sql = sql.Replace("{APP_ID}", app_id.ToString());
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;
            tran.Cmd.ExecuteNonQuery();
            
            return;
        }    

        public static DataTable GetTriggeredRules(Transaction tran, int stick_app_id)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rep_report_get_triggered_app_rules.sql");
            // The id is written as plain decimal text, so 42 replaces the token with 42. The
            // returned table has whatever columns the script selects.
            sql = sql.Replace("{%STICKY_APPLICATION_ID%}",stick_app_id.ToString());
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = sql;
            DataTable ret = new DataTable();
            da.Fill(ret);
            return ret;
        }
        #endregion Extensions
    }
}
