/*
 * Loads the ActionModuleSummary SQL resource, fills its placeholders with an optional set of
 * application ids, and runs it into a DataSet on the caller's transaction.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.BusinessLogic;

    public class ActionModuleSummary
    {

        #region Get DataSet
        public DataSet GetDataSet(Transaction tran, List<int> sticky_app_ids)
        {
            string sql = this.GetQuery(sticky_app_ids);

            DbDataAdapter dads = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            // Overwrites the underlying transaction's shared Cmd with a fresh command for this
            // query.
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = sql;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;

            dads.SelectCommand = tran.DBL_Transaction.Cmd;

            DataSet resultDataSet = new DataSet();
            dads.Fill(resultDataSet);

            return resultDataSet;
        }
        #endregion

        #region Get Query
        /// <returns>string containing a relevant query for this item</returns>
        private string GetQuery(List<int> app_sids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.ActionModuleSummary.sql");

            bool usingSelectedApps = false;
            string selectedAppValues = "";

            // Are there any apps in the selected App set??
            usingSelectedApps = ((app_sids != null) && (app_sids.Count > 0));

            // A null or empty list removes both placeholders, so the query runs with no
            // #selectedapps filter.
            if (!usingSelectedApps)
            {
                sql = sql.Replace("{SELECTEDAPPS}", "");
                sql = sql.Replace("{SELECTEDAPPSJOIN}", "");
            }
            else
            {
                // Each id becomes its own INSERT line; ids 3 and 7 give two inserts. The join then
                // keeps only rows whose sticky_application_id is in #selectedapps. The ids are
                // ints, so only digits reach the SQL.
                foreach (int app_id in app_sids)
                { selectedAppValues += "INSERT into #selectedapps VALUES (" + app_id.ToString() + ")" + System.Environment.NewLine; }

                sql = sql.Replace("{SELECTEDAPPS}", selectedAppValues);
                sql = sql.Replace("{SELECTEDAPPSJOIN}", "INNER JOIN  #selectedapps sel \tON sel.sticky_application_id = asa.sticky_application_id");
            }

            return sql;
        }
        #endregion

    }
}
