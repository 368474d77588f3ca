#region Using Statements
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using System.Xml;

using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

#endregion
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    /// <summary>
    /// Class to get the assesment by action report
    /// </summary>
    internal class AssessmentByAction : ReportQuery
    {
        /// <summary>
        /// Column ordinals of the action-count table read by GetReport. Per-action count columns
        /// start at action_start, so reordering the SQL columns shifts every attribute read by
        /// position.
        /// </summary>
        enum app_cols
        {
            tid = 0, identifier = 1, sid = 2, prod = 3, manu = 4, ver = 5, src = 6,
            app_comp_rag = 7,  sticky_app_state = 8, post_act_rag = 9, act_comp_rag = 10, action_start = 11
        }

        /// <summary>
        /// Report constructor.  Pass _report at creation
        /// </summary>
        internal AssessmentByAction(Report report) { _report = report; }

        /// <summary>
        /// Report instance
        /// </summary>
        private Report _report;

        /// <summary>
        /// Override the base Execute method to pass the correct report_id
        /// if we're doing Desktop or Web
        /// </summary>
        /// <param name="cbol_tran">Asset Store Manager Transaction</param>
        /// <param name="app_id_filter">List of application Ids to filter</param>
        /// <returns>count of the number of results in this query</returns>
        protected override int Execute(Transaction cbol_tran, string app_id_filter)
        {
  
            // Create the transaction object
            DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;
            dbl_tran.Cmd = dbl_tran.CreateCommand();

            // Get the Query from the calling Report
            String query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AssessmentByAction.sql");

            // Check if we need to add the IE Module site completion query snippet
            if (BriveTor.ASM.Common.Reporting.ReportHelper.IsReportWeb(_report.Identifier))
            {
                query = AddIEModuleQuerySubstitutions(query);
            }
            else
            {
                // Not a web report so remove the IEModule related sql
                query = RemoveIEModuleQuerySubsititions(query);
            }

            // Specific Substitutions for this Report
            query = query.Replace("{REPORT_ID}", _report.ReportID.ToString());
            // The filter is spliced in as raw SQL text, not as a parameter.
            query = query.Replace("{APP_TIDS}", app_id_filter);

            // Execute the Query
            return base.Execute(cbol_tran, query);
        }

        /// <summary>
        /// Removing the IE Module site completion sql as it's not required in the Desktop Report
        /// </summary>
        /// <param name="query">AssessmentByAction.sql query to be substituted</param>
        /// <returns>Query with the IE Module SQL removed</returns>
        private static string RemoveIEModuleQuerySubsititions(string query)
        {
            // Every placeholder must be replaced, even with an empty string, or the braces reach
            // the server as literal text.
            query = query.Replace("{IE_MODULE_JOIN}", "");
            query = query.Replace("{IE_MODULE_GROUP_BY}", "");
            query = query.Replace("{IE_MODULE_COLUMNS}", "");
            return query;
        }

        /// <summary>
        /// Add the IE Module Site completion into the report query
        /// </summary>
        /// <param name="query">AssessmentByAction.sql query to be substituted</param>
        /// <returns>Query with the IE Module SQL added</returns>
        private static string AddIEModuleQuerySubstitutions(string query)
        {
            // This doesnt look having the double quotes in the right place but it's output is correct
            // Do not remove it as it properly handles the sitemap link does not add the value if it is
            // no value in the sitemap table
            query = query.Replace("{IE_MODULE_JOIN}", "+ ' LEFT JOIN [dbo].[iemodule_sitemap] SITEMAP ON SITEMAP.app_id = a.[app_tid]'");
            // The leading comma appends to an existing GROUP BY list. The empty replacement in the
            // desktop path leaves that list unchanged.
            query = query.Replace("{IE_MODULE_GROUP_BY}", ",ISNULL(SITEMAP.[site_completion],0)");

            // The site completion will be output in the SQl as Site Completion in Inverted widths
            query = query.Replace("{IE_MODULE_COLUMNS}", "'+' cast(ISNULL(sitemap.site_completion,0) as varchar(10)) + ''%'' AS ''Site Completion'',");
            return query;
        }
        /// <summary>
        /// Gets the active rule modules
        /// </summary>
        /// <param name="tran">ASM Transaction context</param>
        /// <param name="app_id">Application id</param>
        /// <param name="culture">Culture for server content</param>
        /// <returns>Data set holding the active rule modules</returns>
        public DataSet GetActionDetailReportData(Transaction tran, ApplicationId app_id, CultureInfo culture, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module, string[] merged_report_identifiers, string Token)
        {
            DataSet dsFile = new DataSet();
            DataLayer.BaseLayer.Transaction dbl_tran = tran.DBL_Transaction;
            dbl_tran.Cmd = dbl_tran.CreateCommand();

            base.Execute(tran, "SELECT * from dbo.[asm_rule_module] WHERE dbo.[asm_rule_module].active = 1");

            return data_set;
        }

        /// <summary>
        /// Gets the full assessment report data
        /// </summary>
        /// <param name="tran">ASM Transaction context</param>
        /// <param name="app_ids">List of applications</param>
        /// <param name="culture">Culture for server content</param>
        /// <returns>Full assessment report element</returns>
        public DataSet GetReportData(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module)
        {
            DataSet dataSet = new DataSet();

            DataColumn[] pkColumn = new DataColumn[1];

            // This is the list of filters to get the rows in the query
            string app_string = ApplicationId.BuildAppIDString(tran, app_ids, true);

            //------------------------------------------------------------
            // Create the Table of RAGS by Application
            //------------------------------------------------------------
            AppModuleRAG rag = new AppModuleRAG();
            // Estate view is passed, so no axis remapping or 99/-1 overrides happen here. Table 1
            // of the result is the per-app RAG table.
            rag.Execute(tran, _report.ReportID, app_string, true);

            dataSet.Tables.Add(rag.data_set.Tables[1].Copy());
            dataSet.Tables[0].TableName = "Rags";
            // The primary key on app_tid is what lets UpdateRows call Rows.Contains and Rows.Find.
            // A duplicate app_tid would make setting the key throw.
            pkColumn[0]=dataSet.Tables[0].Columns["app_tid"];
            dataSet.Tables[0].PrimaryKey = pkColumn;

            // Execute replaces base.data_set, so its tables are copied into positions 1 and 2.
            // UpdateRows depends on this order: Rags at 0, group rows at 1, application rows at 2.
            Execute(tran, app_string);

            dataSet.Tables.Add(base.data_set.Tables[0].Copy());

            dataSet.Tables.Add(base.data_set.Tables[1].Copy());

            // Columns added by name are typed as string, so the numbers assigned later are stored
            // as text.
            dataSet.Tables[1].Columns.Add("Before_Action");
            dataSet.Tables[1].Columns.Add("Remediation");
            dataSet.Tables[1].Columns.Add("Assessment");
            dataSet.Tables[1].Columns.Add("Trust");

            dataSet.Tables[2].Columns.Add("Before_Action");
            dataSet.Tables[2].Columns.Add("Remediation");
            dataSet.Tables[2].Columns.Add("Assessment");
            dataSet.Tables[2].Columns.Add("Trust");

            // Constraints are off, so child rows whose application_group_id has no parent do not
            // throw.
            DataRelation drl2 = new DataRelation("Collections", dataSet.Tables[1].Columns["application_group_id"], dataSet.Tables[2].Columns["application_group_id"], false);

            dataSet.Relations.Add(drl2);

            return (UpdateRows(dataSet, tran, rule_module));
        }
        
        /// <summary>
        /// Fill in the before action rag and the licensing values of the report rows
        /// </summary>
        /// <param name="ds">dataset</param>
        /// <param name="tran">tran</param>
        /// <param name="rule_module">rule module</param>
        private DataSet UpdateRows(DataSet ds, Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module)
        {
            // Get all the licensed apps
            Dictionary<int, Use> uses = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);
            // Before_Action precedence: journal_rag first (0 becomes 50), then the composite
            // external RAG, then custom_rag. An app with no Rags row keeps Before_Action unset
            // unless it is unlicensed.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                if (ds.Tables[0].Rows.Contains(dr["app_tid"]))
                {
                    DataRow row = ds.Tables[0].Rows.Find(dr["app_tid"]);
                    // if user journal rag exists use it
                    if (row["journal_rag"] != DBNull.Value)
                    {
                        //if user has set the rag to 0 then recommendation is 50
                        if ((int)row["journal_rag"] == 0)
                        {
                            dr["Before_Action"] = 50;
                        }
                        else
                        {
                            dr["Before_Action"] = row["journal_rag"];
                        }
                    }
                    else
                    {
                        //EIU Externel rag
                        if (row["ext_rag"] != DBNull.Value)
                        {
                            dr["Before_Action"] = createExternalRAG(row);
                            dr["Trust"] = row["ext_trust"];
                        }
                        else
                        {
                            dr["Before_Action"] = row["custom_rag"];
                        }
                    }
                    dr["max_post_action_rag"] = row["max_post_action_rag"];
                }

                // Check the set of rows in the list to see if the row is there.
                if (uses.ContainsKey((int)dr["app_sid"]))
                {
                    dr["Assessment"] = 0;
                    dr["Remediation"] = 1;
                }
                else
                {
                    // These are all lost - hence the value for unlicensed (UI translates to 'unlicensed')
                    // Colourises them Red and removes them from the counts
                    dr["Assessment"] = 0;
                    dr["max_post_action_rag"] = 99;
                    dr["app_comp_rag"] = 99;
                    dr["Remediation"] = 99;
                    dr["Before_Action"] = 99;
                    dr["max_act_comp_rag"] = "Unlicensed";
                }
            }

            // second update so that the application rows are updated
            foreach (DataRow dr in ds.Tables[2].Rows)
            {
                if (ds.Tables[0].Rows.Contains(dr["app_tid"]))
                {
                    DataRow row = ds.Tables[0].Rows.Find(dr["app_tid"]);
                    // if user journal rag exists use it
                    if (row["journal_rag"] != DBNull.Value)
                    {
                        //if user has set the rag to 0 then recommendation is 50
                        if ((int)row["journal_rag"] == 0)
                        {
                            dr["Before_Action"] = 50;
                        }
                        else
                        {
                            dr["Before_Action"] = row["journal_rag"];
                        }
                    }
                    else
                    {
                        //EIU Externel rag
                        if (row["ext_rag"] != DBNull.Value)
                        {
                            dr["Before_Action"] = createExternalRAG(row);
                            dr["Trust"] = row["ext_trust"];
                        }
                        else
                        {
                            dr["Before_Action"] = row["custom_rag"];
                        }
                    }
                }

                // Check the set of rows in the list to see if the row is there.
                if (uses.ContainsKey((int)dr["app_sid"]))
                {
                    dr["Remediation"] = 1;
                    dr["Assessment"] = 0;
                }
                else
                {
                    // These are all lost - hence the value for unlicensed (UI translates to 'unlicensed')
                    // Colourises them Red and removes them from the counts
                    dr["max_post_action_rag"] = 99;
                    dr["Assessment"] = 0;
                    dr["app_comp_rag"] = 99;
                    dr["Remediation"] = 99;
                    dr["Before_Action"] = 99;
                    dr["max_act_comp_rag"] = "Unlicensed";
                }
            }
            return ds;
        }

        /// <summary>
        /// Create the third part of the external rag EIU Rag Convension BRS 2.10.07.x
        /// </summary>
        /// <param name="row">Rag to be processed</param>
        /// <returns>String of external rag</returns>
        public String createExternalRAG(DataRow row)
        {
            StringBuilder sb = new StringBuilder("1");
            switch (row["ext_rag"].ToString())
            {
                case "0":
                    sb.Append("00");
                    break;
                case "5":
                    sb.Append("05");
                    break;
                case "10":
                    sb.Append("10");
                    break;
                default:
                    sb.Append("99");
                    break;
            }
            switch (row["custom_rag"].ToString())
            {
                case "0":
                    sb.Append("00");
                    break;
                case "5":
                    sb.Append("05");
                    break;
                case "10":
                    sb.Append("10");
                    break;
                default:
                    sb.Append("99");
                    break;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Get the report
        /// </summary>
        /// <param name="tran">ASM transaction</param>
        /// <param name="app_ids">list of application ids</param>
        /// <param name="culture">culture</param>
        /// <returns>Xml string containing the report</returns>
        public string GetReport(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module, bool mode_remediation, DataSet repoDataSet)
        {
            // This is the list of filters to get the rows in the query
            string app_string = ApplicationId.BuildAppIDString(tran, app_ids, true);

            //------------------------------------------------------------
            // Create the Table of RAGS by Application
            //------------------------------------------------------------
            AppModuleRAG rag = new AppModuleRAG();
            // Only the RAG table is queried here. The action counts come from repoDataSet, which
            // the caller supplies.
            rag.Execute(tran, _report.ReportID, app_string, true);

            // Get all the licensed apps
            Dictionary<int, Use> uses = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);

            // Create the report document
            XmlDocument doc = Report.CreateReportDocument();

            // Get the report element (the root element of the report)
            // This will vary from report to report depending on what we need to produce
            XmlElement report_element = _report.GetReportElement(tran, doc, Rules.RuleModuleManager.Resolution.app_group_summary, DateTime.Now, "", "", culture);
            // The value is "True" or "False" from bool.ToString().
            report_element.Attributes.Append(doc.CreateAttribute("mode-remedation")).Value = mode_remediation.ToString();

            // Attach the report element to the document
            doc.AppendChild(report_element);
            // Get the data table from the collection
            DataTable action_counts = repoDataSet.Tables[0];

            // Get the Actions - this is a little more tricky in this case 
            // because we need to iterate through the actions and actions info
            XmlElement actions = doc.CreateElement("actions");

            // Layout: action columns run from action_start up to the column before TOTAL, and info
            // columns run from after TOTAL to the end. Example: with TOTAL at ordinal 18 and 22
            // columns, actions are 11..17, total is 18 and info is 19..21. A table with no TOTAL
            // column throws on Ordinal.
            int action_start = (int)app_cols.action_start;
            int action_end = action_counts.Columns["TOTAL"].Ordinal - 1;
            int info_start = action_end + 2;
            int info_end = action_counts.Columns.Count;


            for (int x = action_start; x <= action_end; x++)
            {
                XmlElement node = doc.CreateElement("action");
                // The id is the column ordinal. Each app's idr attributes below repeat it, so
                // actions and apps link by position.
                node.Attributes.Append(doc.CreateAttribute("id")).Value = x.ToString();
                node.InnerText = action_counts.Columns[x].ToString();
                actions.AppendChild(node);
            }

            // OK, now we do the same for the action info
            for (int x = info_start; x < info_end; x++)
            {
                XmlElement node = doc.CreateElement("info");
                node.Attributes.Append(doc.CreateAttribute("id")).Value = x.ToString();
                node.InnerText = action_counts.Columns[x].ToString();
                actions.AppendChild(node);
            }

            // Actions done - we can attach this to the report element
            report_element.AppendChild(actions);

            // Build up the apps node (note we're iterating through the rows of the report first now)
            XmlElement apps = doc.CreateElement("apps");
            for (int x = 0; x < action_counts.Rows.Count; x++)
            {
                DataRow dr_apps = action_counts.Rows[x];

                XmlElement app = doc.CreateElement("app");
                int app_tid = (int)dr_apps[0];
                int app_sid = (int)dr_apps[2];
                app.Attributes.Append(doc.CreateAttribute("tid")).Value = app_tid.ToString();
                app.Attributes.Append(doc.CreateAttribute("sid")).Value = app_sid.ToString();
                app.Attributes.Append(doc.CreateAttribute("prod")).Value = dr_apps[3].ToString();
                app.Attributes.Append(doc.CreateAttribute("manu")).Value = dr_apps[4].ToString();
                app.Attributes.Append(doc.CreateAttribute("ver")).Value = dr_apps[5].ToString();
                app.Attributes.Append(doc.CreateAttribute("src")).Value = dr_apps[6].ToString();
                app.Attributes.Append(doc.CreateAttribute("app_comp_rag")).Value = dr_apps[7].ToString();
                // Apps with no RAG row are left out of the apps element entirely.
                DataRow[] arow = rag.data_set.Tables[1].Select(string.Format("app_tid={0}", app_tid));
                if (arow.Length >= 1)
                {
                    DataRow dr_app2 = arow[0];
                    // Note these are calculated rags not rolled up rags suitable for local display
                    app.Attributes.Append(doc.CreateAttribute("std_mod_rag")).Value = ((int)dr_app2[1]).ToString();
                    app.Attributes.Append(doc.CreateAttribute("cst_mod_rag")).Value = ((int)dr_app2[2]).ToString();

                    object temp = dr_app2[4];
                    if (!(temp is DBNull))
                    {
                        app.Attributes.Append(doc.CreateAttribute("user_journal_rag")).Value = ((int)temp).ToString();
                    }

                    object temp2 = dr_app2[5];
                    if (!(temp2 is DBNull))
                    {
                        app.Attributes.Append(doc.CreateAttribute("ext_trust")).Value = temp2.ToString();
                        app.Attributes.Append(doc.CreateAttribute("ext_rag")).Value = ((int)dr_app2[6]).ToString();
                    }
                    app.Attributes.Append(doc.CreateAttribute("max_post_action_rag")).Value = dr_apps[9].ToString();
                    app.Attributes.Append(doc.CreateAttribute("max_act_comp_rag")).Value = dr_apps[10].ToString();


                    XmlElement action_list = doc.CreateElement("actions");
                    for (int y = action_start; y <= action_end; y++)
                    {
                        XmlElement action_info = doc.CreateElement("action");
                        action_info.Attributes.Append(doc.CreateAttribute("idr")).Value = y.ToString();
                        action_info.Attributes.Append(doc.CreateAttribute("count")).Value = dr_apps[y].ToString();
                        action_list.AppendChild(action_info);
                    }

                    // Append the total attribute
                    action_list.Attributes.Append(doc.CreateAttribute("total")).Value = dr_apps[info_start - 1].ToString();

                    // Now we can do the info as well
                    for (int y = info_start; y < info_end; y++)
                    {
                        XmlElement action_info = doc.CreateElement("info");
                        action_info.Attributes.Append(doc.CreateAttribute("idr")).Value = y.ToString();
                        action_info.Attributes.Append(doc.CreateAttribute("count")).Value = dr_apps[y].ToString();
                        action_list.AppendChild(action_info);
                    }
                    app.AppendChild(action_list);
                    // locked and allow_remediation are always complements, both driven by the same
                    // licence lookup.
                    app.Attributes.Append(doc.CreateAttribute("locked")).Value = uses.ContainsKey(app_sid) ? "0" : "1";
                    app.Attributes.Append(doc.CreateAttribute("allow_remediation")).Value = uses.ContainsKey(app_sid) ? "1" : "0";

                    apps.AppendChild(app);
                }
            }

            report_element.AppendChild(apps);
            return doc.OuterXml;
        }

        /// <summary>
        /// Get the report
        /// </summary>
        /// <param name="tran">ASM transaction</param>
        /// <param name="app_ids">Apps to query</param>
        /// <param name="culture">Culture</param>
        /// <returns>Report data as a CSV</returns>
        public string GetCSVReport(Transaction tran, List<ApplicationId> app_ids, CultureInfo culture, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rule_module)
        {
            // This is the list of filters to get the rows in the query
            string app_string = ApplicationId.BuildAppIDString(tran, app_ids, false);

            ExecuteCSV(tran, app_string);

            // Get all the licensed apps
            Dictionary<int, Use> uses = Synchronisation.GetUses(tran, rule_module.ProductIdentifier);

            // Get the data table from the collection
            DataTable app_details = base.data_set.Tables[0];

            StringBuilder csv = new StringBuilder();
            csv.Append("Product Name,Manufacturer,Version,appRAG,ActionRAG,MAXAPP,add testing,auto,changeos,exception,redeve,repackage,shim,totalactions,norem");

            for (int x = 0; x < app_details.Rows.Count; x++)
            {
                DataRow dr_apps = app_details.Rows[x];
                csv.AppendLine();
                csv.Append(dr_apps[0].ToString());
            }

            return csv.ToString();
        }


        private int ExecuteCSV(Transaction cbol_tran, string app_id_filter)
        {

            // Create the transaction object
            DataLayer.BaseLayer.Transaction dbl_tran = (DataLayer.BaseLayer.Transaction)cbol_tran;
            dbl_tran.Cmd = dbl_tran.CreateCommand();

            // Get the Query from the calling Report
            String query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AssessmentByActionCSV.sql");

            // Specific Substitutions for this Report
            query = query.Replace("{REPORT_ID}", _report.ReportID.ToString());
            query = query.Replace("{APP_TIDS}", app_id_filter);

            // Execute the Query
            return base.Execute(cbol_tran, query);
        }

    }
}
