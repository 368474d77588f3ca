/*
 * Builds a CSV report of rule issues for a rule module's applications, with a header line followed
 * by one line per issue row. GetReport keeps only requested applications whose sticky ID appears
 * in the module product's uses, runs the report SQL for their transient IDs through Execute, and
 * loads the module's application attributes. It then writes each result row as fixed application
 * and rule columns, one column per distinct attribute name, and field/value pairs taken from the
 * extra result columns. The header line is built last, once the widest row is known, and placed in
 * front of the data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using System.Data;
using System.Data.Common;
using System.Xml;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Globalization;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    class AllAppIssueDetails : ReportQuery
    {
        /// <summary>
        /// Report whose ID is placed into the SQL and whose RuleModule resolves the rule group and
        /// rule named in each result row.
        /// </summary>
        Report _report;

        internal AllAppIssueDetails(Report report)
        {
            _report = report;
        }

        internal int Execute(Transaction bol_tran, string app_id_filter)
        {
            DataLayer.BaseLayer.Transaction tran = bol_tran.DBL_Transaction;
            tran.Cmd = tran.CreateCommand();
            // The embedded SQL holds {REPORT_ID} and {APP_IDS} placeholders that are replaced as
            // plain text before the query runs.
            string sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AllAppIssueDetail.sql");
            sql = sql.Replace("{REPORT_ID}", _report.ReportID.ToString());
            // app_id_filter goes into the SQL verbatim, so it must already be a comma-separated ID
            // list such as "12,15".
            sql = sql.Replace("{APP_IDS}", app_id_filter);

            // The int result of the base query is returned, and GetReport does not use it.
            return base.Execute(bol_tran, sql);
        }


        private DataTable GetApplicationAttributes(Transaction tran, int module_id)
        {
            // Attributes whose module_id is NULL belong to every module, so they are returned
            // alongside the given module's own attributes. The outer joins keep attributes that
            // have no pick value or no matching RAG entry.
            string sql = @"SELECT aa.*, pv.[value] AS pick_value, rr.[type] AS rag_type
                                    FROM [dbo].[vw_application_attributes] aa
                                    LEFT OUTER JOIN [dbo].[atr_pick_value] pv ON aa.[pick_value_id] = pv.[pick_value_id]
                                    LEFT OUTER JOIN [dbo].[repository_rag] rr ON aa.[rag_value] = rr.[hierachy]
                                    WHERE aa.module_id IS NULL OR aa.module_id = " + module_id.ToString();

            DbDataAdapter data_adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            data_adapter.SelectCommand = tran.DBL_Transaction.CreateCommand();
            data_adapter.SelectCommand.CommandText = sql;

            DataTable dt = new DataTable();
            data_adapter.Fill(dt);
            return dt;
        }


        public string GetReport(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, RuleModule rule_module)
        {
            Dictionary<int, Use> dict_valid_app_ids = new Dictionary<int, Use>();
            // Keys are sticky application IDs for the module's product; only applications found
            // here are treated as unlocked and reported.
            dict_valid_app_ids = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);

            XmlDocument doc = new XmlDocument();
            doc.CreateDocumentFragment();

            StringBuilder headers_row = new StringBuilder();
            StringBuilder data_rows = new StringBuilder();

            // Filter down to unlocked applications
            DataTable dtApplicationAttributes = GetApplicationAttributes(tran, rule_module.Id);
            StringBuilder app_ids_filter = new StringBuilder();
            foreach (ApplicationId app_id in app_ids)
            {
                // Membership is checked on the sticky ID, but the SQL filter is built from the
                // transient ID.
                if (dict_valid_app_ids.ContainsKey((int)app_id.GetSticky(tran)))
                {
                    app_ids_filter.AppendFormat("{0},", app_id.GetTransient(tran));
                }
            }

            if (app_ids_filter.Length == 0)
                return "There are no unlocked applications for this Module";
            
            // Drops the trailing comma, so "12,15," becomes "12,15".
            Execute(tran, app_ids_filter.ToString(0, app_ids_filter.Length - 1));

            // Work out how many attribute columns we need
            int attribute_columns_needed = 0;

            List<string> attributeheaders = new List<string>();

            // Collects attribute names without duplicates, ignoring case; the first spelling seen
            // becomes the header text, so "Owner" and "OWNER" give one column.
            foreach (DataRow attr_row in dtApplicationAttributes.Rows)
            {
                bool known = false;
                foreach (string s in attributeheaders)
                {
                    if (s.ToUpper() == attr_row["name"].ToString().ToUpper())
                    {
                        known = true;
                    }
                }
                if (!known)
                {
                    attributeheaders.Add(attr_row["name"].ToString());
                }
            }

            // Column 0 of each result row is the sticky application ID, columns 1 to 7 are
            // application and rule details, and columns from 8 on are module attributes. Columns 1
            // to 7 are cast to string, so a DBNull in any of them would make the cast throw.
            foreach (DataTable data_table in data_set.Tables)
            {
                foreach (DataRow current_row in data_table.Rows)
                {
                    int sticky = (int)current_row[0];

                    if (!dict_valid_app_ids.ContainsKey(sticky))
                    {
                        // break, not continue, so the first row for an application outside the
                        // dictionary ends processing of the rest of this table.
                        break;
                    }

                    // get all the attributes and Rag values for this applciation
                    DataRow[] dr = dtApplicationAttributes.Select("sticky_application_id = " + sticky.ToString());

                    // Counts the 8 fixed columns plus one per pair of extra columns; a table with
                    // 14 columns gives 8 + (14 - 8) / 2 = 11.
                    int module_columns = 8 + (data_table.Columns.Count - 8) / 2;

                    attribute_columns_needed = Math.Max(module_columns, attribute_columns_needed);

                    // Basic application details
                    data_rows.Append(CSVItem((string)current_row[1]));
                    data_rows.Append(",");
                    data_rows.Append(CSVItem((string)current_row[2]));
                    data_rows.Append(",");
                    data_rows.Append(CSVItem((string)current_row[3]));
                    data_rows.Append(",");
                    data_rows.Append(CSVItem((string)current_row[4]));
                    data_rows.Append(",");

                    // Basic rule details
                    RuleGroup rule_group = _report.RuleModule.GetRuleGroup((string)current_row[5]);
                    Rule rule = rule_group.GetRule((string)current_row[6]);
                    data_rows.Append(CSVItem((string)current_row[6]));
                    data_rows.Append(",");
                    data_rows.Append(CSVItem(rule.Name(culture)));
                    data_rows.Append(",");

                    string standard_rag = rule.rag.ToString();
                    data_rows.Append(CSVItem(standard_rag));
                    data_rows.Append(",");

                    string custom_rag = (string)current_row[7];

                    // "unset" means no custom risk was chosen, so the column repeats the standard
                    // risk.
                    if (custom_rag.CompareTo("unset") == 0)
                    {
                        custom_rag = standard_rag;
                    }
                    data_rows.Append(CSVItem(custom_rag));

                    // app attributes
                    foreach (string header in attributeheaders)
                    {
                    // Remembering the length lets the code tell afterwards whether this
                    // application had a value for the header.
                    int before = data_rows.Length;
                    foreach (DataRow r in dr)
                    {
                        // Names are compared without case, matching how the headers were
                        // collected.
                        if (r["name"].ToString().ToUpper() != header.ToUpper())
                        {
                            continue;
                        }

                        bool found = false;

                        foreach (string s in attributeheaders)
                        {
                            if (s.ToUpper() == r["name"].ToString().ToUpper())
                            {
                                found = true;
                            }
                        }

                        // Each type appends a comma and the value from its own column, so the
                        // attribute value lands under its header.
                        if (r["data_type"].ToString().ToUpper() == "DATE")
                        {
                            data_rows.Append(",");
                            data_rows.Append(CSVItem(r["date_value"].ToString()));
                            if (!found)
                            {
                                attributeheaders.Add(r["name"].ToString());
                            }
                        }

                        if (r["data_type"].ToString().ToUpper() == "STRING")
                        {
                            data_rows.Append(",");
                            data_rows.Append(CSVItem(r["text_value"].ToString()));
                            if (!found)
                            {
                                attributeheaders.Add(r["name"].ToString());
                            }
                        }

                        if (r["data_type"].ToString().ToUpper() == "FLOAT")
                        {
                            data_rows.Append(",");
                            data_rows.Append(CSVItem(r["float_value"].ToString()));
                            if (!found)
                            {
                                attributeheaders.Add(r["name"].ToString());
                            }
                        }

                        if (r["data_type"].ToString().ToUpper() == "RAG")
                        {
                            data_rows.Append(",");
                            // The RAG type is stripped of "CUSTOMISED", trimmed and title-cased,
                            // so "CUSTOMISED RED" becomes "Red".
                            data_rows.Append(CSVItem(CultureInfo.CurrentCulture.TextInfo.ToTitleCase(r["rag_type"].ToString().ToUpper().Replace("CUSTOMISED", "").Trim().ToLower())));
                            if (!found)
                            {
                                attributeheaders.Add(r["name"].ToString());
                            }
                        }

                        if (r["data_type"].ToString().ToUpper() == "BOOLEAN")
                        {
                            data_rows.Append(",");
                            string boolvalue = r["boolean_value"].ToString().ToUpper();
                            // A value containing TRUE gives "Yes" and FALSE gives "No"; any other
                            // value leaves only the separating comma.
                            if (boolvalue.Contains("TRUE"))
                            {
                                data_rows.Append(CSVItem("Yes"));
                            }
                            if (boolvalue.Contains("FALSE"))
                            {
                                data_rows.Append(CSVItem("No"));
                            }

                            if (!found)
                            {
                                attributeheaders.Add(r["name"].ToString());
                            }
                        }
                        // Only the first attribute row matching the header is written.
                        break;
                    }
                    // An empty column still needs its separator, so every row keeps one column per
                    // header even when the application lacks the attribute or its data type is
                    // unrecognised.
                    if (data_rows.Length == before)
                    {
                        data_rows.Append(",");
                    }
                    }

                    // module attributes
                    for (int i = 8; i < data_table.Columns.Count; i += 2)
                    {
                        // Every second column from index 8 is written as its own column name
                        // followed by the row's value in that column; the columns in between are
                        // not read, and a column named conflicting_application_id is left out.
                        if (!data_table.Columns[i].ColumnName.Equals("conflicting_application_id"))
                        {
                            if (!data_table.Columns[i].ColumnName.Equals("__TRANSFORM_FIXES__"))
                            {
                                data_rows.Append(",");
                                data_rows.Append(CSVItem(data_table.Columns[i].ColumnName));
                                data_rows.Append(",");
                                data_rows.Append(CSVItem(current_row[i].ToString()));
                            }
                            else
                            {
                                // originally we show don't show the fix value, just that something was fixed
                                // so we use Yes for the value and Fixed for the attribute name
                                data_rows.Append(",");
                                // These two cells are not passed through CSVItem, so they are
                                // written unquoted.
                                data_rows.Append("Fixed");
                                data_rows.Append(",");
                                data_rows.Append("Yes");
                            }
                        }
                    }
                    // AppendLine uses Environment.NewLine as the row terminator.
                    data_rows.AppendLine();
                }
            }

            // The header is built only now because the number of Field/Value pairs depends on the
            // widest row; the data lines are then appended after it.
            headers_row.Append(BuildCsvHeaders(attribute_columns_needed, attributeheaders));

            headers_row.Append(data_rows);
            return headers_row.ToString();
        }

        private string BuildCsvHeaders(int column_count, List<string> attributeheaders)
        {
            StringBuilder headers_row = new StringBuilder();
            // The eight fixed headers line up with the four application and four rule columns
            // written for each row.
            headers_row.Append(CSVItem("Product Name"));
            headers_row.Append(",");
            headers_row.Append(CSVItem("Manufacturer"));
            headers_row.Append(",");
            headers_row.Append(CSVItem("Version"));
            headers_row.Append(",");
            headers_row.Append(CSVItem("Filename"));
            headers_row.Append(",");

            headers_row.Append(CSVItem("Rule"));
            headers_row.Append(",");
            headers_row.Append(CSVItem("Rule Description"));
            headers_row.Append(",");
            headers_row.Append(CSVItem("Standard Risk"));
            headers_row.Append(",");
            headers_row.Append("Custom Risk");

            // With column_count 11 this gives 4 Field/Value pairs; with 0, when there were no
            // rows, it is negative and the loop below adds none.
            int additional_columns = column_count - 7;
            // headers for the standard application attributes

            foreach (string s in attributeheaders)
            {
                headers_row.Append(",");
                headers_row.Append(CSVItem(s));
            }

            for (int j = 1; j <= additional_columns ; j++)
            {
                headers_row.Append(",");
                headers_row.Append(CSVItem(string.Format("Field {0}", j)));
                headers_row.Append(",");
                headers_row.Append(CSVItem(string.Format("Value {0}", j)));
            }

            headers_row.AppendLine();
            return headers_row.ToString();
        }

        /// <summary>
        /// Quotes a value for CSV: "\r\n" pairs are removed, embedded quotes are doubled and the
        /// result is wrapped in quotes, so ab"c becomes "ab""c". A null value is returned as null.
        /// </summary>
        internal static string CSVItem(string value)
        {
            if (value != null)
            {
                // Only the CR-LF pair is removed; a lone CR or LF stays inside the quoted value.
                value = value.Replace("\r\n", "");
                value = string.Format("\"{0}\"", value.Replace("\"", "\"\""));
            }
            return value;
        }
    }
}
