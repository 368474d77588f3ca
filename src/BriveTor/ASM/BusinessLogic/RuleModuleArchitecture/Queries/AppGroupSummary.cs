/*
 * Builds and runs the application group summary report as a single SQL batch assembled from
 * embedded script resources. Both entry points first run a columns script through the
 * transaction's command. That script returns a rule group column list in the output parameter
 * @rule_groups, and the list is spliced into the main query as dynamic columns. Each entry point
 * then fills the report, module RAG, app filter and module placeholders, appends a drop-tables
 * script and passes the text to the inherited Execute. Execute also gathers a raw column list and
 * accepts caller filter and sort text. ExcuteDataSet fixes filter and sort and either fills or
 * blanks the IE placeholders, depending on the module identifier. Each call replaces the
 * transaction's current command with a new one.
 */
using System;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    internal class AppGroupSummary : ReportQuery
    {
        internal AppGroupSummary()
        {
        }

        /// <summary>
        /// Null or empty filter and sort text fall back to defaults. The filter becomes 1=1, a
        /// condition that is always true. The sort becomes cst_mod_rag then product_name, both
        /// ascending.
        /// </summary>
        internal int Execute(Transaction cbol_tran, int report_id, string app_id_filter, string filter_expression, string sort_expression, BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module)
        {

            BriveTor.ASM.DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;

            if (string.IsNullOrEmpty(filter_expression))
            {
                filter_expression = "1=1";
            }

            if (string.IsNullOrEmpty(sort_expression))
            {
                sort_expression = "cst_mod_rag asc, product_name asc";
            }

            dbl_tran.Cmd = dbl_tran.CreateCommand();
            // The columns script hands its list back through this parameter, which is sized at
            // 4000 characters, so the value read back is bounded by that size.
            var p_output_rule_groups = dbl_tran.Cmd.CreateParameter();
            p_output_rule_groups.DbType = System.Data.DbType.String;
            p_output_rule_groups.Direction = System.Data.ParameterDirection.Output;
            p_output_rule_groups.ParameterName = "@rule_groups";
            p_output_rule_groups.Size = 4000;
            dbl_tran.Cmd.Parameters.Add(p_output_rule_groups);


            #region Create module rag query

            string sql_module_rag = "";

            sql_module_rag = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryModuleRag.sql");

            // The module RAG script is not run on its own; it is a fragment spliced into the main
            // query at {MODULE_RAG}. Its {REPORT_ID} must be filled here because the main query
            // replaces {REPORT_ID} before {MODULE_RAG} is inserted. An unfilled token would
            // therefore stay in the final SQL.
            sql_module_rag = sql_module_rag.Replace("{REPORT_ID}", report_id.ToString());

            #endregion Create module rag query

            #region Dynamic Columns

            string sql_dynamic_columns = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryColumns.sql");

            // This SQL is used to create an output parameter containing a list of rule group names that will 
            //be turned into columns for the select statement                                               
            dbl_tran.Cmd.CommandText = sql_dynamic_columns.Replace("{REPORT_ID}", report_id.ToString());
            dbl_tran.Cmd.CommandType = System.Data.CommandType.Text;
            // ExecuteNonQuery is what populates the output parameter, so the value can only be
            // read after this call.
            dbl_tran.Cmd.ExecuteNonQuery();

            // If the script leaves the parameter as DBNull, this cast throws.
            string output_rule_groups = (string)dbl_tran.Cmd.Parameters["@rule_groups"].Value;

            #endregion Dynamic Columns

            #region Raw Columns

            string sql_raw_columns = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryColumnNames.sql");

            // The same command object is reused, so only the text changes and @rule_groups stays
            // in its Parameters collection.
            dbl_tran.Cmd.CommandText = sql_raw_columns.Replace("{REPORT_ID}", report_id.ToString());
            dbl_tran.Cmd.CommandType = System.Data.CommandType.Text;

            string raw_cols = "";

            // The first column of every row is concatenated with no separator added. Each row must
            // therefore carry its own commas, and no rows leaves raw_cols empty. A DBNull in that
            // column makes GetString throw.
            using (System.Data.Common.DbDataReader dataReader = dbl_tran.Cmd.ExecuteReader())
            {
                if (dataReader.HasRows)
                {
                    while (dataReader.Read())
                    {
                        raw_cols += dataReader.GetString(0);
                    }
                }

                dataReader.Close();
            }

            #endregion Raw Columns

            #region Main Select Statement
            var sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryQuery.sql");
            var sql_common = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryCommon.sql");

            // The common script is inserted first so that the placeholders inside it ({REPORT_ID},
            // {APP_SIDS} and the rest) are filled by the replacements that follow.
            sql = sql.Replace("{APP_GROUP_COMMON}", sql_common);
            sql = sql.Replace("{REPORT_ID}", report_id.ToString());
            sql = sql.Replace("{RAW_COLS}", raw_cols);
            sql = sql.Replace("{DYNAMIC_COLUMNS}", output_rule_groups);
            sql = sql.Replace("{MODULE_RAG}", sql_module_rag);
            sql = sql.Replace("{APP_SIDS}", app_id_filter);
            sql = sql.Replace("{FILTER_EXPRESSION}", filter_expression);
            sql = sql.Replace("{SORT_EXPRESSION}", sort_expression);
            sql = sql.Replace("{MODULE_IDENTIFIER}", rule_module.Identifier);

            #endregion Main Select Statement

            //remove temporary tables
            sql += Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.app_group_summary_drop_tables.sql");

            // The argument list matches the inherited ReportQuery.Execute(Transaction, string),
            // not the Execute overload above.
            return Execute(cbol_tran, sql);
        }


        /// <summary>
        /// Follows the same pipeline as Execute but skips the raw column step. It always uses the
        /// 1=1 filter and sorts by s.module_rag descending then [Application] ascending. It also
        /// resolves the IE placeholders in the data-set script.
        /// </summary>
        internal int ExcuteDataSet(Transaction cbol_tran, int report_id, string app_id_filter, BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module)
        {
            BriveTor.ASM.DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;

            string filter_expression = "1=1";
            dbl_tran.Cmd = dbl_tran.CreateCommand();

            var p_output_rule_groups = dbl_tran.Cmd.CreateParameter();
            p_output_rule_groups.DbType = System.Data.DbType.String;
            p_output_rule_groups.Direction = System.Data.ParameterDirection.Output;
            p_output_rule_groups.ParameterName = "@rule_groups";
            p_output_rule_groups.Size = 4000;
            dbl_tran.Cmd.Parameters.Add(p_output_rule_groups);


            #region Create module rag query

            string sql_module_rag = "";

            sql_module_rag = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryModuleRag.sql");

            sql_module_rag = sql_module_rag.Replace("{REPORT_ID}", report_id.ToString());

            #endregion Create module rag query

            #region Dynamic Columns

            string sql_dynamic_columns = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryColumns.sql");
            // This SQL is used to create an output parameter containing a list of rule group names that will become columns for the select statement                                               
            dbl_tran.Cmd.CommandText = sql_dynamic_columns.Replace("{REPORT_ID}", report_id.ToString());
            dbl_tran.Cmd.CommandType = System.Data.CommandType.Text;
            dbl_tran.Cmd.ExecuteNonQuery();

            string output_rule_groups = (string)dbl_tran.Cmd.Parameters["@rule_groups"].Value;

            #endregion Dynamic Columns

            #region Main Select Statement

            var p_select = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupDataSetSummaryQuery.sql");
            var common = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryCommon.sql");

            // As in Execute, the common script goes in first so that the replacements below also
            // reach its placeholders.
            p_select = p_select.Replace("{APP_GROUP_COMMON}", common);
            p_select = p_select.Replace("{REPORT_ID}", report_id.ToString());
            p_select = p_select.Replace("{DYNAMIC_COLUMNS}", output_rule_groups);
            p_select = p_select.Replace("{MODULE_RAG}", sql_module_rag);
            p_select = p_select.Replace("{APP_SIDS}", app_id_filter);
            p_select = p_select.Replace("{FILTER_EXPRESSION}", filter_expression);
            p_select = p_select.Replace("{SORT_EXPRESSION}", "s.module_rag desc, [Application] asc");
            p_select = p_select.Replace("{MODULE_IDENTIFIER}", rule_module.Identifier);

            #region Internet Explorer Data Set Report


            // Either branch must run, so that no {IE_...} token is left in the SQL. Web reports
            // get the sitemap join and columns, and all other reports get the tokens removed.
            if (BriveTor.ASM.Common.Reporting.ReportHelper.IsReportWeb(rule_module.Identifier))
            {
                p_select = Add_IE_Replaceables(p_select);
            }
            else
            {
                p_select = Remove_IE_Replaceables(p_select);
            }
                      


            #endregion Internet Explorer Data Set Report

            #endregion Main Select Statement

            //remove temporary tables
            p_select += Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.app_group_summary_drop_tables.sql");

            return Execute(cbol_tran, p_select);
        }

        /// <summary>
        /// Replaces all four IE tokens with empty text, leaving the select list, group by and joins
        /// as if the fragments were absent.
        /// </summary>
        private static string Remove_IE_Replaceables(string query)
        {
            query = query.Replace("{IE_MODULE_COLUMNS}", "");
            query = query.Replace("{IE_MODULE_GROUP_BY}", "");
            query = query.Replace("{IE_MODULE_JOIN1}", "");
            query = query.Replace("{IE_MODULE_JOIN2}", "");
            return query;
        }

        private static string Add_IE_Replaceables(string query)
        {
            // The two join fragments link the same sitemap table on different keys, s.app_tid and
            // s.application_id, to match the alias columns where each token sits in the script.
            query = query.Replace("{IE_MODULE_JOIN1}", "LEFT JOIN  [dbo].[iemodule_sitemap] sitemap ON sitemap.app_id = s.app_tid");
            query = query.Replace("{IE_MODULE_JOIN2}", "LEFT JOIN  [dbo].[iemodule_sitemap] sitemap ON sitemap.app_id = s.application_id");

            var ie_module_columns = new StringBuilder();
            string completion_alias = "Site Completion";
            // Renders the completion as text with a percent sign: a site_completion of 75 gives
            // '75%'.
            string completion_value = "cast(sitemap.site_completion as varchar(10)) + '%' ";

            ie_module_columns.Append(String.Format("{0} AS '{1}'", completion_value, completion_alias));
            // The trailing comma lets the fragment sit ahead of the following columns in the
            // select list.
            ie_module_columns.Append(",");
            query = query.Replace("{IE_MODULE_COLUMNS}", ie_module_columns.ToString());

            var ie_module_group_by = new StringBuilder();
            // The group by repeats the same expression because the select list now contains this
            // non-aggregated value.
            ie_module_group_by.Append(String.Format("{0}", completion_value));
            ie_module_group_by.Append(",");
            query = query.Replace("{IE_MODULE_GROUP_BY}", ie_module_group_by.ToString());

            return query;
        }

    }
}
