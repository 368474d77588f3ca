/*
 * Adds a bulk overwrite to the selected-application entity. OverwriteSelectedApps resolves a
 * selection ID, falling back to the row named "Default" when none is given. It then reduces the
 * caller's comma-separated list to integer entries, pastes both values into an embedded SQL
 * resource and runs it as one non-query command on the caller's transaction.
 */
using System;
using System.Linq;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class prod_product_selected_application
    {
        public void OverwriteSelectedApps(Transaction dal_tran, string stickyAppIDList, int? selectionID = null)
        {
            if (selectionID == null)
            {
                selectionID = this.GetDefaultSelection(dal_tran);
            }

            string sqlQuery = "";

            sqlQuery = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_selected_application_overwrite_app_list.sql");
            // The list is spliced into the SQL text rather than bound as a parameter, so it passes
            // through SanitizeIdList first.
            sqlQuery = sqlQuery.Replace("{STICKY_APP_IDS}", SanitizeIdList(stickyAppIDList));
            sqlQuery = sqlQuery.Replace("{SELECTION_ID}", selectionID.ToString());

            System.Data.Common.DbCommand comm = dal_tran.CreateCommand();
            comm.CommandText = sqlQuery;
            comm.ExecuteNonQuery();
        }

        private static string SanitizeIdList(string idList)
        {
            if (string.IsNullOrEmpty(idList))
            {
                return idList;
            }

            int parsed;
            // Example: " 3, x,7 " splits to " 3", " x" and "7 ", is trimmed, loses "x" and joins
            // to "3,7". A null or empty list comes back unchanged, and a list with no numeric
            // entries becomes an empty string.
            return string.Join(",", idList.Split(',').Select(id => id.Trim()).Where(id => int.TryParse(id, out parsed)).ToArray());
        }

        private int? GetDefaultSelection(Transaction dal_tran)
        {
            prod_product_selection selection = new prod_product_selection();
            prod_product_selection[] selections = selection.LookupWhere(dal_tran, ClauseBuilder.MakeClause<prod_product_selection>(s => s.name == ("Default")));
            
            if (selections.Length == 0)
            {
                // With no row named "Default" this returns int.MinValue, which is then written
                // into the SQL as the selection ID. With several matches, the first one returned
                // is used.
                return int.MinValue;
            }

            return selections.First().prod_product_selection_id;
        }
    }
}
