/*
 * Produces a CSV report of action details for the applications licensed for a rule module.
 * GetReport filters the ids by the module's uses and joins their transient ids into a comma list.
 * Execute fills the AllAppActionDetail SQL resource with that list and runs it through the base
 * ReportQuery's ExecuteReader. GetReport then writes a header line and one line per row from
 * data_reader.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;
    using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

    using System;
    using System.Collections.Generic;

    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.BusinessLogic;
    using DBL = BriveTor.ASM.DataLayer.BaseLayer;

    class AllAppActionDetails : ReportQuery
    {
        Report _report;

        #region CTOR
        internal AllAppActionDetails(Report report)
        {
            _report = report;
        }
        #endregion

        #region Execute
        /// <summary>
        /// The new modifier hides the base Execute, so calls through a ReportQuery reference reach
        /// the base version instead. {APP_TIDS} takes the comma list exactly as given.
        /// </summary>
        internal new int Execute(Transaction cbol_tran, string app_tids_string)
        {
            DBL.Transaction tran = cbol_tran.DBL_Transaction;
            tran.Cmd = tran.CreateCommand();

            string sql;

            sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AllAppActionDetail.sql");
            sql = sql.Replace("{REPORT_IDENTIFIER}", _report.Identifier);
            sql = sql.Replace("{APP_TIDS}", app_tids_string);

            return this.ExecuteReader(cbol_tran, sql);
        }
        #endregion

        #region Get Report
        public string GetReport(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, RuleModule rule_module)
        {
            Dictionary<int, Use> uses = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);
            StringBuilder result = new StringBuilder();

            // Create filtered list of licensed apps
            StringBuilder app_tids_string = new StringBuilder();
            foreach (ApplicationId app_id in app_ids)
            {
                // An application counts as licensed when its sticky id is a key in uses, and its
                // transient id joins the list; "12,15," is trimmed to "12,15" below.
                if (uses.ContainsKey((int)app_id.GetSticky(tran)))
                {
                    app_tids_string.AppendFormat("{0},", app_id.GetTransient(tran));
                }
            }

            // With no licensed apps, a fixed message is returned in place of CSV and no query
            // runs.
            if (app_tids_string.Length == 0)
            {
                return "There are no licensed applications for this Module";
            }

            Execute(tran, app_tids_string.ToString(0, app_tids_string.Length - 1));

            // With no rows the result is an empty string, since not even the header is written.
            if (this.data_reader.HasRows)
            {
                StringBuilder csv_item;
                // Append Column Names:
                DataTable schesmaTable = this.data_reader.GetSchemaTable();
                csv_item = new StringBuilder();
                // Each schema row describes one result column and its first field is the column
                // name, so the header follows the column order.
                foreach (DataRow row in schesmaTable.Rows)
                {
                    csv_item.Append(AllAppIssueDetails.CSVItem((string)row[0]));
                    csv_item.Append(",");
                }
                result.AppendLine(csv_item.ToString(0, csv_item.Length - 1));

                while (this.data_reader.Read())
                {
                    csv_item = new StringBuilder();
                    var values = new object[this.data_reader.FieldCount];
                    this.data_reader.GetValues(values);

                    foreach (object item in values)
                    {
                        // Every value must be a string or DBNull. DBNull becomes null before
                        // CSVItem sees it.
                        csv_item.Append(AllAppIssueDetails.CSVItem(ConvertFromDBVal<string>(item)));
                        csv_item.Append(",");
                    }

                    result.AppendLine(csv_item.ToString(0, csv_item.Length - 1));
                }
            }
            this.data_reader.Close();


            return result.ToString();
       }

        /// <summary>
        /// Converts from DB Val to an instance of correct type; inserting the default value if obj is System.DBNull
        /// </summary>
        /// <typeparam name="T">The type of the return value</typeparam>
        /// <param name="obj">the object to cast</param>
        /// <returns>Returns cast object, or default(T) if object is null</returns>
        public static T ConvertFromDBVal<T>(object obj)
        {
            // Null and DBNull both map to default(T), which is null for string and 0 for int. Any
            // other object is cast directly, so a mismatched type throws InvalidCastException.
            if (obj == null || obj == DBNull.Value)
            {
                return default(T);
            }
            else
            {
                return (T)obj;
            }
        }

        #endregion
    }
}
