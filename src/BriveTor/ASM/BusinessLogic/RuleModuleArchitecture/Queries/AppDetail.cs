/*
 * Builds an application detail report. Execute fills a SQL template resource with module, image,
 * user, selection and application ids, runs it through the base ReportQuery, names the returned
 * tables and wraps them in an AppDetailDataSetWrapper. For merged reports, the template's
 * {TRIGGERED_CELLS} and {RAG_CELLS} markers are expanded once per module identifier, and each
 * block leaves the marker behind for the next one. For web modules, page-reference and page-count
 * tables are appended to the result. GetReport calls Execute for one application and turns the
 * rows into an XML document of groups, rules, microcells, page coverage and attributes. Execute
 * must run before any method that reads data_set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.DataLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Xml;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using Rule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    using RuleModule = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule;

    /// <summary>
    /// Holds one report's query results between Execute and the XML building done by GetReport,
    /// AddMicrocells and AddPageReferenceCells, which all read the shared wrapper.
    /// </summary>
    internal class AppDetail : ReportQuery
    {
		/// <summary>
		/// The report whose ReportID fills {REPORT_ID}, and which GetReport uses for the root
		/// element, the module attributes and the active check.
		/// </summary>
		readonly Report _report;
        /// <summary>
        /// Replaced on each Execute that returns at least one table; otherwise it keeps its
        /// previous value, which is null before the first such call.
        /// </summary>
        AppDetailDataSetWrapper _data_set_wrapper;

        internal AppDetail(Report report)
    	{
			_report = report;
		}

		/// <summary>
		/// Fills the AppDetail.sql template and runs it within tran, returning base.Execute's
		/// result. app_ids supply the transient ids for {APP_TIDS} and the user selection, and
		/// selectedAppIds supply the sticky ids for {APP_SIDS}. A null or single-entry
		/// mergedReportIdentifiers uses ruleModule with the image ids passed in. Otherwise each
		/// identifier's default profile supplies its own image ids, overwriting the ones passed in.
		/// </summary>
		internal int Execute(Transaction tran, ICollection<ApplicationId> app_ids, string sortExpression, List<ApplicationId> selectedAppIds, RuleModule ruleModule, int userId, int? imageId, int? preImageId, string[] mergedReportIdentifiers)
    	{
            bool isWebModule;
            // The commit ends the caller's transaction before CreateAxisMappings runs, and
            // everything after it runs in the new long transaction opened next.
            tran.CommitTran(); // need to commit now existing updates so that image attribute cache data becomes visible
            AxisMappings.CreateAxisMappings(tran);

            tran.BeginTran(Transaction.TransactionLengthEnum.Long);
            // Decided once here and reused for the IE markers, the wrapper and the page-reference
            // step; for open-query modules this costs a database query.
            isWebModule = IsWebModule(tran, ruleModule);

            tran.DBL_Transaction.Cmd = tran.CreateCommand();
            // The expression is pasted into the SQL unescaped, so only word characters, brackets,
            // whitespace, commas and dots pass. E.g. "[rule] desc, [group]" passes, but anything
            // with a semicolon or quote falls back to the default ordering by RAG, then rule, then
            // group.
            if (string.IsNullOrEmpty(sortExpression) || !Regex.IsMatch(sortExpression, @"^[\w\[\]\s,\.]+$"))
            {
                sortExpression = "[std_rule_rag] desc, [rule], [group]";
            }

            // The file-time suffix (100-nanosecond ticks since 1601 UTC) gives each call its own
            // selection name. The same name is used to delete the selection after the query.
            string selection = Selection.AppDetailReport + DateTime.Now.ToFileTimeUtc().ToString();
            int? selectionId = UserSelectedApplicationsHelper.SetSelection(tran, userId, selection, app_ids.ToList());

			// Each {NAME} marker in this embedded resource is replaced below by plain string
			// substitution, so every value lands in the SQL text exactly as it is formatted here.
			string sql = Resource.GetStringResource(GetType().Namespace + ".AppDetail.sql");
            
			// Sticky ids come from selectedAppIds and transient ids from app_ids; the two lists
			// can differ.
			string appStickyIdString = asm_application.BuildAppIDString(selectedAppIds.Select(app => (int)app.GetSticky(tran)).ToArray());
			string appTransientIdString = asm_application.BuildAppIDString(app_ids.Select(app => (int)app.GetTransient(tran)).ToArray());

            // Single-module path. A one-entry array still uses ruleModule.Identifier, not the
            // entry itself.
            if (mergedReportIdentifiers == null || mergedReportIdentifiers.Count() == 1)
            {
                // The identifier is escaped and quoted, e.g. A'B becomes 'A''B'.
                sql = sql.Replace("{MODULE_IDENTIFIERS}", string.Format("'{0}'", EscapeSqlLiteral(ruleModule.Identifier)));

                // build SP params string
                const string specificTriggeredCellsSql = @"--Get the triggered cells
                SELECT *
                INTO #triggered_cells
                FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                CREATE INDEX temp_triggered_cells_cell_idx ON #triggered_cells(cell_id);
                ";                                        

                // Unlike the merged path, these blocks do not end with a marker, so the later
                // removal of {TRIGGERED_CELLS} and {RAG_CELLS} finds nothing from this path.
                string productRagSql = @"
                SELECT *
                INTO #rag_cells
                FROM dbo.fn_remediation_rag_cell2({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), N'{APP_TIDS}')
                CREATE INDEX temp_rag_cells_cell_idx ON #rag_cells(cell_id);";

                // The blocks must be inserted first, because their own markers ({PRE_IMAGE_ID},
                // {MODULE}, {APP_TIDS}, {SELECTION_ID}) are filled by the replacements that
                // follow.
                sql = sql.Replace("{TRIGGERED_CELLS}", specificTriggeredCellsSql);
                sql = sql.Replace("{RAG_CELLS}", productRagSql);
                // A null image id becomes the literal NULL argument to the table functions.
                sql = sql.Replace("{PRE_IMAGE_ID}", preImageId == null ? "NULL" : preImageId.ToString());
                sql = sql.Replace("{IMAGE_ID}", imageId == null ? "NULL" : imageId.ToString());
                sql = sql.Replace("{USER_ID}", userId.ToString(CultureInfo.InvariantCulture));
                // {MODULE} sits inside quotes in the blocks and is escaped; {MODULE_VAR} gets the
                // raw identifier.
                sql = sql.Replace("{MODULE}", string.Format("{0}", EscapeSqlLiteral(ruleModule.Identifier)));
                sql = sql.Replace("{MODULE_VAR}", string.Format("{0}", ruleModule.Identifier));
            }
            else
            {
                // this is a merged report so lookup the datasource inmage and preImageId of the first in the list
                String moduleList = string.Join(",", mergedReportIdentifiers.Select(i => string.Format("''{0}''", EscapeSqlLiteral(EscapeSqlLiteral(i)))).ToArray());
                // moduleList, built above, escapes each identifier twice and wraps it in doubled
                // quotes (''A'',''B''), so the list is valid when placed inside another SQL string
                // literal. moduleQuotesList gives 'A','B' for direct use in {MODULE_IDENTIFIERS}.
                String moduleQuotesList = string.Join(",", mergedReportIdentifiers.Select(i => string.Format("'{0}'", EscapeSqlLiteral(i))).ToArray());
                sql = sql.Replace("{MODULE_IDENTIFIERS}", moduleQuotesList);
                // set module variable to the first in list or if just one the actual module identifier
                sql = mergedReportIdentifiers.Length > 1 ? sql.Replace("{MODULE_VAR}", moduleList) : sql.Replace("{MODULE_VAR}", ruleModule.Identifier);

                // An empty array also reaches this branch. The ternary above then uses
                // ruleModule.Identifier, the loop never runs, and both cell markers are removed
                // later without any SQL creating #triggered_cells or #rag_cells.
                bool first = true;
                //loop through looking for baseline image to get the imageId and preImageId from
                foreach (string ri in mergedReportIdentifiers)
                {
                    // Each identifier's "default" profile supplies that module's post and pre
                    // image ids, replacing the values passed in.
                    DataTable dt = prod_image_profile.FetchProfileForUserModule((BriveTor.ASM.DataLayer.BaseLayer.Transaction)tran, "default", ri);
                    if (dt.Rows.Count > 0)
                    {
                        // A DBNull field prints as an empty string, so both null and DBNull map to
                        // a null id, which later becomes SQL NULL.
                        imageId = dt.Rows[0]["post_image_id"] == null || dt.Rows[0]["post_image_id"].ToString() == "" ? null : (int?)dt.Rows[0]["post_image_id"];
                        preImageId = dt.Rows[0]["pre_image_id"] == null || dt.Rows[0]["pre_image_id"].ToString() == "" ? null : (int?)dt.Rows[0]["pre_image_id"];
                    }
                    else
                    {
                        // Without a profile row, this module's functions receive NULL for both
                        // images.
                        imageId = null;
                        preImageId = null;
                    }
                    // The first module creates the temp tables with SELECT INTO and indexes them;
                    // later modules INSERT into them. Every inserted block ends with its marker
                    // again, so the next pass appends after it. For A then B: marker, then [create
                    // A]{M}, then [create A][insert B]{M}; the trailing marker is removed after
                    // the loop.
                    if (first)
                    {
                        const string specificTriggeredCellsAndRagSql = @"
                        --Get the triggered cells
                        SELECT *
                        INTO #triggered_cells
                        FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                        CREATE INDEX temp_triggered_cells_cell_idx ON #triggered_cells(cell_id);

                        {TRIGGERED_CELLS}
                        "; 
                    //append to the triggered cells
                        sql = sql.Replace("{TRIGGERED_CELLS}", specificTriggeredCellsAndRagSql);

                        sql = sql.Replace("{RAG_CELLS}", @"
                        SELECT *
                        INTO #rag_cells
                        FROM dbo.fn_remediation_rag_cell2({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), N'{APP_TIDS}')
                        CREATE INDEX temp_rag_cells_cell_idx ON #rag_cells(cell_id);

                        {RAG_CELLS}
                        "); 

                        first = false;
                    }
                    else
                    {
                        const string triggeredCells = @"
                        --Get the triggered cells
                        INSERT INTO #triggered_cells
                        SELECT *
                        FROM dbo.fn_triggered_rep_cells({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), {USER_ID}, '{MODULE}', {SELECTION_ID})
                        {TRIGGERED_CELLS}
                        "; 

                        //append triggered cells to the previous image
                        sql = sql.Replace("{TRIGGERED_CELLS}", triggeredCells);
                        sql = sql.Replace("{RAG_CELLS}", @"
                        INSERT INTO #rag_cells
                        SELECT *
                        FROM dbo.fn_remediation_rag_cell2({PRE_IMAGE_ID}, {IMAGE_ID}, (select report_id FROM rep_report where identifier = '{MODULE}'), N'{APP_TIDS}')
                        {RAG_CELLS}
                        ");
                    }
                    // These replacements run inside the loop, so the block just inserted is bound
                    // to this identifier's images and module before the next block, with fresh
                    // markers, is added. {SELECTION_ID} and {APP_TIDS} stay as markers and are
                    // filled once for all blocks after the loop.
                    sql = sql.Replace("{PRE_IMAGE_ID}", preImageId == null ? "NULL" : preImageId.ToString());
                    sql = sql.Replace("{IMAGE_ID}", imageId == null ? "NULL" : imageId.ToString());
                    sql = sql.Replace("{USER_ID}", userId.ToString(CultureInfo.InvariantCulture));
                    sql = sql.Replace("{MODULE}", string.Format("{0}", EscapeSqlLiteral(ri)));
                    sql = sql.Replace("{MODULE_VAR}", string.Format("{0}", ri));
                }

                
            }

			// Shared by both paths; {APP_TIDS} also fills every RAG block inserted above.
			sql = sql.Replace("{APP_SIDS}", appStickyIdString);
			sql = sql.Replace("{APP_TIDS}", appTransientIdString);
			sql = sql.Replace("{REPORT_ID}", _report.ReportID.ToString(CultureInfo.InvariantCulture));
			sql = sql.Replace("{SORT_EXPRESSION}", sortExpression);
            // selectionId.Value throws InvalidOperationException if SetSelection returned null.
            sql = sql.Replace("{SELECTION_ID}", selectionId.Value.ToString());

            //Add IE MODULE specific query text
            if (isWebModule)
            {
                // For web modules, the four IE markers add a site_completion column such as "85%
                // (17 pages visted of 20 unique pages)". It comes from a left join on
                // iemodule_sitemap by application id, and missing page counts show as 0 through
                // isnull.
                sql = sql.Replace("{IE_MODULE_SELECT}", "site_completion, ");
                sql = sql.Replace("{IE_MODULE_DECLARE}", "site_completion NVARCHAR(MAX),");
                sql = sql.Replace("{IE_MODULE_COLUMNS}", "cast(sitemap.site_completion as varchar(10)) + '% (' + cast(isnull(sitemap.successfulpages, 0) as varchar(10)) + ' pages visted of ' + cast(isnull(sitemap.uniquepages, 0) as varchar(10)) + ' unique pages)' as site_completion,");
                sql = sql.Replace("{IE_MODULE_JOIN}", "LEFT JOIN   [dbo].[iemodule_sitemap] sitemap\t\t\tON  sitemap.app_id\t\t\t\t\t\t= a.application_id");
            }
            else
            {
                // Other modules get the markers removed, so no marker text reaches the server.
                sql = sql.Replace("{IE_MODULE_SELECT}", "");
                sql = sql.Replace("{IE_MODULE_DECLARE}", "");
                sql = sql.Replace("{IE_MODULE_COLUMNS}", "");
                sql = sql.Replace("{IE_MODULE_JOIN}", "");
            }


            // Clears any marker still left: the trailing ones from the merged loop, or all of them
            // when that loop did not run.
            sql = sql.Replace("{TRIGGERED_CELLS}", "");
            sql = sql.Replace("{RAG_CELLS}", "");

			sql = sql.Replace("{LCID}", Globalization.LocaleID.ToString(CultureInfo.InvariantCulture));

    		// Runs the finished batch and fills base.data_set, which the checks below read.
    		int result = base.Execute(tran, sql);

            // The query reads the selection through {SELECTION_ID}, so it is removed only after
            // base.Execute returns.
            UserSelectedApplicationsHelper.DeleteSelection(tran, userId, selection);

            // The wrapper is rebuilt only when tables came back; otherwise the previous wrapper
            // stays.
            if (base.data_set != null && base.data_set.Tables.Count > 0)
            {
                _data_set_wrapper = new AppDetailDataSetWrapper(isWebModule, base.data_set);

                // An empty first table means no row for the application. The tables then keep the
                // names they came with, and GetReport stops when it sees this.
                if (base.data_set.Tables[0].Rows.Count == 0)
                {
                        return result;
                }

                //give table a name
                base.data_set.Tables[0].TableName = "Application";

                // Table 0 is in this loop too and is renamed if it matches a test. The tests run
                // in order: more than two columns including unique_identifier gives Attributes; a
                // second column named module gives Module; cell_id then rule as the first two
                // columns gives Rules. Any other table keeps its name. A table reaching the second
                // test needs at least two columns, or Columns[1] throws.
                foreach (DataTable table in base.data_set.Tables)
                {
                    if ((table.Columns.Count > 2) && (table.Columns.Contains("unique_identifier")))
                    {
                        table.TableName = "Attributes";
                    }
                    else if (table.Columns[1].ColumnName == "module")
                    {
                        table.TableName = "Module";
                    }
                        //need to check if there are no sibling tables so we can get the first table i.e rules and not triggeredrules
                    else if ((table.Columns[0].ColumnName == "cell_id") && (table.Columns[1].ColumnName == "rule"))
                    {
                        table.TableName = "Rules";
                    }
                }

                // if this is an IE module then we need to handle the page references and the page caches
                if (isWebModule)
                {
                    // Runs after naming, so the added tables come after all query tables.
                    GetPageReferenceData(tran, app_ids);
                }
            }

            return result;
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal, e.g. it's becomes it''s; null
        /// stays null.
        /// </summary>
        static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// A module counts as web when ReportHelper recognizes its identifier. For open-query
        /// modules it also counts when their rules link to web module rules; the || means that
        /// database check runs only when the first test is false.
        /// </summary>
        bool IsWebModule(Transaction tran, RuleModule ruleModule)
    	{
            return ReportHelper.IsReportWeb(ruleModule.Identifier) || OpenQueryModuleUsesWeb(tran, ruleModule);
		}

        /// <summary>
        /// Runs Execute with the default sort and returns the underlying DataSet, including any
        /// page-reference tables added for web modules.
        /// </summary>
        public DataSet GetAppDetailReportData(Transaction tran, ICollection<ApplicationId> appIds, List<ApplicationId> selectedAppIds, CultureInfo culture, RuleModule ruleModule, List<Objects.RuleModule> modules,int userId,  int? imageId, int? preImageId, string[] mergedReportIdentifiers)
        {
            Execute(tran, appIds, null, selectedAppIds, ruleModule, userId, imageId, preImageId, mergedReportIdentifiers);
            
            return data_set.DataSet;
        }

        /// <summary>
        /// Reports whether any rule in the given open-query module links, through
        /// linked_identifier, to a rule in FFModule, IEModule or WebKitModule. Both temp tables are
        /// dropped at the end of the batch, so a later call in the same session can recreate them.
        /// If the provider gives no data adapter, the table stays empty and the result is false.
        /// </summary>
        static bool DoesOpenQueryModuleUseWebRules(Transaction tran, int ruleModuleId)
        {
            string sql = @"
select ar.linked_identifier into #ruletemp from [dbo].[asm_rule] ar
	inner join [dbo].[asm_rule_group] arg on ar.rule_group_id = arg.rule_group_id
	inner join [dbo].[asm_rule_module] arm on arg.rule_module_id = arm.rule_module_id
where arm.rule_module_id = {RULE_MODULE_ID} -- this is the openquery rule_module_id
select ar.identifier into #origtemp from [dbo].[asm_rule] ar
	inner join [dbo].[asm_rule_group] arg on ar.rule_group_id = arg.rule_group_id
	inner join [dbo].[asm_rule_module] arm on arg.rule_module_id = arm.rule_module_id
where arm.identifier = 'FFModule' or arm.identifier = 'IEModule' or arm.identifier = 'WebKitModule'

select * from #ruletemp rt
	inner join #origtemp ot on rt.linked_identifier = ot.identifier

DROP TABLE #ruletemp
DROP TABLE #origtemp
            ";
            // ruleModuleId is an int, so only digits (and a possible minus sign) enter the SQL.
            sql = sql.Replace("{RULE_MODULE_ID}", ruleModuleId.ToString(CultureInfo.InvariantCulture));
            tran.DBL_Transaction.Cmd = tran.CreateCommand();
            var tr = tran.DBL_Transaction;
            var da = tr.ProviderFactory.CreateDataAdapter();
            tr.Cmd = tr.CreateCommand();
            tr.Cmd.CommandText = sql;
            tr.Cmd.CommandType = CommandType.Text;
            if (da != null) da.SelectCommand = tr.Cmd;

            DataTable table = new DataTable();
            if (da != null) da.Fill(table);
            if (table.Rows.Count > 0) return true;
            return false;
        }

        static bool OpenQueryModuleUsesWeb(Transaction tran, RuleModule ruleModule)
        {
            // Modules that are not open-query skip the database check.
            if(!ruleModule.OpenQuery) return false;
            return DoesOpenQueryModuleUseWebRules(tran, ruleModule.Id); 
        }

        /// <summary>
        /// Adds some extra tables to the dataset, 1 containing unique filenames of all pagereferences and 1 containing the total count of unique pages per application
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="appids"></param>		
        void GetPageReferenceData(Transaction tran, IEnumerable<ApplicationId> appids)
		{
			//get the unique filenames of the pagereferences
			string app_ids = asm_application.BuildAppIDString(appids.Select(id => (int) id.GetSticky(tran)).ToArray());

            // One table is added for each detail table, in order. When a detail table has no
            // file_id column, an empty table with one DUMMY column is added instead. This keeps
            // the added tables lined up index for index with DetailTables, which
            // AddPageReferenceCells relies on when it indexes PageRefTables with a detail table's
            // position.
            foreach (DataTable table in data_set.DetailTables)
			{
				string fileidindex = "";
				bool bFileIdColumnExists = false;

				foreach (DataColumn column in table.Columns)
				{
					if (column.ColumnName == "file_id") { bFileIdColumnExists = true; break; }
				}

				if (bFileIdColumnExists)
				{
					foreach (DataRow row in table.Rows)
					{
						// Builds an IN list from the row values, e.g. file ids 7 and 9 give "7,9".
						if (fileidindex.Length > 0) fileidindex += ",";

						fileidindex += row["file_id"];
					}
					// With no rows the list is NULL, which keeps "in (NULL)" valid SQL while
					// matching nothing.
					if (fileidindex.Length == 0) fileidindex = "NULL";

					// reference_file_id comes back as micro_cell_id, so each row is a page file
					// linked to a detail file and keyed by that detail file's id. micro_cell_id is
					// the last column, which the pagerefcell loop depends on.
					string referenceFilenames = String.Format(
						@" select cast(mf.file_id as varchar(20)) as file_id, mf.long_filename as filename, mf.target_path as path, cast(ref.reference_file_id as bigint) as micro_cell_id from [dbo].[iemodule_page_refcache] ref inner join [dbo].msi_file mf on ref.file_id = mf.file_id where ref.reference_file_id in ({0})", fileidindex);

					tran.DBL_Transaction.Cmd = tran.CreateCommand();
					var tr2 = tran.DBL_Transaction;
					var da = tr2.ProviderFactory.CreateDataAdapter();
					tr2.Cmd = tr2.CreateCommand();
					tr2.Cmd.CommandText = referenceFilenames;
					tr2.Cmd.CommandType = CommandType.Text;
					if (da != null) da.SelectCommand = tr2.Cmd;
					var pageReferences = new DataTable();
					if (da != null) da.Fill(pageReferences);
					data_set.DataSet.Tables.Add(pageReferences);
				}
				else
				{
					var pageReferences = new DataTable();
					pageReferences.Columns.Add("DUMMY", typeof (string));
					data_set.DataSet.Tables.Add(pageReferences);
				}
			}
            //Get the overall application site completion
            string siteCompletion = string.Format("SELECT app_id, COUNT(*) FROM [dbo].[iemodule_page_cache] where filetype_id = 0 and app_id IN ( {0} ) GROUP BY app_id", app_ids);
            // The last added table counts page-cache rows with filetype_id 0 for each sticky
            // application id. It comes after all the per-detail page-reference tables.
            tran.DBL_Transaction.Cmd = tran.CreateCommand();
            var tr3 = tran.DBL_Transaction;
            var da1 = tr3.ProviderFactory.CreateDataAdapter();
            tr3.Cmd = tr3.CreateCommand();
            tr3.Cmd.CommandText = siteCompletion;
            tr3.Cmd.CommandType = CommandType.Text;
            if (da1 != null) da1.SelectCommand = tr3.Cmd;
            var completions = new DataTable();
            if (da1 != null) da1.Fill(completions);
            data_set.DataSet.Tables.Add(completions);
        }
		
		/// <summary>
		/// Builds an &lt;attribute&gt; element with name, value, datatype and uniqueKey attributes.
		/// module_id is written only when given, so application-wide attributes omit it.
		/// </summary>
		public static XmlElement AddAttributeNode(XmlDocument doc, string name, string value, AttributeDataType datatype,
													string uniqueKey, int? module_id = null)
		{
			XmlElement node = doc.CreateElement("attribute");
			node.Attributes.Append(doc.CreateAttribute("name")).Value = name;
			node.Attributes.Append(doc.CreateAttribute("value")).Value = value;
			node.Attributes.Append(doc.CreateAttribute("datatype")).Value = datatype.ToString();
			node.Attributes.Append(doc.CreateAttribute("uniqueKey")).Value = uniqueKey;

			if (module_id.HasValue)
				node.Attributes.Append(doc.CreateAttribute("module_id")).Value = module_id.Value.ToString();
			
			return node;
		}

    	/// <summary>
    	/// Null until an Execute call returns tables.
    	/// </summary>
    	public AppDetailDataSetWrapper data_set { get { return _data_set_wrapper; } }

		/// <summary>
		/// Returns the report XML for one application, or null when the query finds no row for it.
		/// Any failure other than the licensing message produces a document holding only an
		/// &lt;error reason&gt; element; the licensing message is rethrown. mergedReportIdentifiers
		/// must be non-null here, because it is counted and searched before Execute runs.
		/// </summary>
		public string GetReport(Transaction tran, ApplicationId appSid, string sortExpression, CultureInfo culture, 
            List<ApplicationId> selectedAppIds, RuleModule ruleModule, List<Objects.RuleModule> modules, int userId, 
            int? imageId, int? preImageId, string[] mergedReportIdentifiers)
		{
			XmlDocument doc = new XmlDocument();
            
            try
			{
                // Captured in UTC for the root element, the seconds attribute and report_date.
                DateTime start = DateTime.Now.ToUniversalTime();
				// This is the element for the entire report

				XmlElement report_element = _report.GetReportElement(tran, doc, 
				                                                     RuleModuleManager.Resolution.app_group_summary, 
				                                                     start, "", "", culture);

                // Starts with the report's own module and gains each merged module found below.
                // The attribute lookup at the end uses this list, so an id can appear twice when
                // ruleModule is also in the merged list.
                List<int> moduleIds = new List<int>();
                moduleIds.Add(ruleModule.Id);

                XmlElement attributes = doc.CreateElement("attributes");

				// get the rule modules with their groups and rules...
				RuleModuleManager rule_module_manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);
				List<BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule> rule_modules = rule_module_manager.GetRuleModules();

				report_element.Attributes.Append(doc.CreateAttribute("module-group")).Value = _report.RuleModule.ProductIdentifier;
				report_element.Attributes.Append(doc.CreateAttribute("module_id")).Value = _report.RuleModule.Id.ToString(CultureInfo.InvariantCulture);
                // The name is Merged when more than one identifier is passed.
                report_element.Attributes.Append(doc.CreateAttribute("module_name")).Value = mergedReportIdentifiers.Count() > 1 ? "Merged" : _report.RuleModule.Name(culture);

                //add the ModuleIcons elements
                XmlElement moduleIcons = doc.CreateElement("merged_report_modules_icon");
                // Matched without regard to case; identifiers with no loaded module produce no
                // icon.
                foreach(RuleModule r in rule_modules.Where(r => mergedReportIdentifiers.Contains(r.Identifier, StringComparer.InvariantCultureIgnoreCase)))
                {
                    moduleIds.Add(r.Id);
                    XmlElement temp = doc.CreateElement("module_identifier");
                    XmlAttribute title = doc.CreateAttribute("title");
                    // Open-query modules share the customreports icon name; the others use their
                    // identifier in lower case.
                    temp.InnerText =  r.OpenQuery ? "customreports" : r.Identifier.ToLower();
                    title.Value = r.Name(culture);
                    temp.Attributes.Append(title);
                    moduleIcons.AppendChild(temp);
                }
                report_element.AppendChild(moduleIcons);

				// Checked after the header is built but before the query runs; the exception
				// becomes the <error> element through the catch below.
				if (!_report.Active)
				{
					throw new ApplicationException(string.Format("The rule module {0} is not active.", _report.RuleModule.Name(culture)));
				}

			    // Queries only this one application; its transient id also forms the temporary
			    // selection.
			    Execute(tran, new[] {appSid}, sortExpression, selectedAppIds, ruleModule, userId, imageId, preImageId, mergedReportIdentifiers);
				// Also guards the reads below, since ApplicationTable row 0 is read only past this
				// point.
				if (data_set.DataSet.Tables.Count > 0 && (data_set.DataSet.Tables[0].Rows.Count == 0)) {
					return null;
					// There is no data for the application.
				}

				DataRow application = data_set.ApplicationTable.Rows[0];
				ApplicationId app_id = appSid;
				
				// These string casts throw on DBNull, and the catch then turns the failure into an
				// error document.
				report_element.Attributes.Append(doc.CreateAttribute("application")).Value = (string)application["product_name"];
				attributes.AppendChild(AddAttributeNode(doc, "Application", (string)application["product_name"], AttributeDataType.STRING, "brivetor_product_name", null));
				attributes.AppendChild(AddAttributeNode(doc, "Manufacturer", (string)application["manufacturer"], AttributeDataType.STRING, "brivetor_manufacturer", null));
				attributes.AppendChild(AddAttributeNode(doc, "Version", (string)application["version"], AttributeDataType.STRING, "brivetor_version", null));
				attributes.AppendChild(AddAttributeNode(doc, "Package Type", (string) application["source_category"], AttributeDataType.STRING, "brivetor_source_category", null));

                report_element.Attributes.Append(doc.CreateAttribute("app_tid")).Value = app_id.GetTransient(tran).ToString();
				report_element.Attributes.Append(doc.CreateAttribute("source_image")).Value = BriveTor.ASM.Common.BusinessLogic.StickyApplication.WebImage((string)application["source_category"], (string)application["original_src_file"]);
                string src_file = (string)application["original_src_file"];
                string source_link = (string)application["source"];
                // Appends everything from the first '<' of the source column to the file name,
                // unless that '<' is at position 0. E.g. setup.msi with source "share <b>x</b>"
                // gives "setup.msi <b>x</b>".
                int find = source_link.IndexOf('<');
                if (find > 0) {
                    src_file = src_file + " " + source_link.Substring(find);
                }
                attributes.AppendChild(AddAttributeNode(doc, "Source", src_file, AttributeDataType.STRING, "brivetor_original_src_file", null));
                
				report_element.Attributes.Append(doc.CreateAttribute("ext_trust")).Value = application["trust"].ToString();
				report_element.Attributes.Append(doc.CreateAttribute("ext_rag")).Value = application["ext_rag"].ToString();

				//The attribute site_completion for internet web app
                if (IsWebModule(tran, ruleModule)) 
				{
					// IsWebModule runs again above, querying again for open-query modules. The
					// site_completion column exists only when Execute added the IE columns.
					report_element.Attributes.Append(doc.CreateAttribute("site_completion")).Value = application["site_completion"].ToString();
				}

                // Ignores case, like the icon lookup; Add throws if two loaded modules have
                // identifiers that differ only in case.
                Dictionary<string, RuleModule> rule_module_map = new Dictionary<string, RuleModule>(StringComparer.InvariantCultureIgnoreCase);
				foreach (RuleModule module in rule_modules)
				{
					rule_module_map.Add(module.Identifier, module);
				}

				// The application's own rag and cust_rag seed the two maxima, and each rule row
				// can only raise them. E.g. app rag 1 with rule rags 0 and 2 gives std_mod_rag 2.
				// A DBNull rule cust_rag leaves the custom value unchanged.
				int app_std_cust_rag = int.Parse(application["rag"].ToString());
				int module_std_cust_rag = int.Parse(application["cust_rag"].ToString());

				// Each Module row becomes a <col> for its group with one <row> for its rule, so a
				// group appears once per listed rule. The map indexer throws KeyNotFoundException
				// when a row names a module that is not loaded.
				foreach (DataRow row in data_set.ModulesTable.Rows)
				{
					XmlElement col = doc.CreateElement("col");
					string module_identifier = (string)row["identifier"];
					string group_identifier = (string)row["group_identifier"];

					RuleModule module = rule_module_map[module_identifier];
					RuleGroup group = module.GetRuleGroup(group_identifier);

					col.Attributes.Append(doc.CreateAttribute("id")).Value = group_identifier;
					col.Attributes.Append(doc.CreateAttribute("name")).Value = group.Name(culture);
					col.Attributes.Append(doc.CreateAttribute("desc")).Value = group.Description(culture);

					col.Attributes.Append(doc.CreateAttribute("report-name")).Value = module.Name(culture);
					col.Attributes.Append(doc.CreateAttribute("report-desc")).Value = module.Description(culture);
					col.Attributes.Append(doc.CreateAttribute("module-name")).Value = module.ProductIdentifier;
					
					report_element.AppendChild(col);

					//add module
					XmlElement rowel = (XmlElement) col.AppendChild(doc.CreateElement("row"));
					string rule_identifier = (string)row["rule"];
					string automated_rag = ((int)row["rag"]).ToString(CultureInfo.InvariantCulture);

					rowel.Attributes.Append(doc.CreateAttribute("id")).Value = rule_identifier;
					rowel.Attributes.Append(doc.CreateAttribute("std_rule_rag")).Value = automated_rag;

					app_std_cust_rag = Math.Max((int)row["rag"], app_std_cust_rag);

					object stdRag = row["cust_rag"];
					if(stdRag != DBNull.Value)
					{
						int std_cust_rag = (int)stdRag;
						rowel.Attributes.Append(doc.CreateAttribute("cst_rule_rag")).Value = std_cust_rag.ToString(CultureInfo.InvariantCulture);
						if (std_cust_rag > module_std_cust_rag)
							module_std_cust_rag = std_cust_rag;
					}	

					Rule rule = group.GetRule(rule_identifier);
					rowel.Attributes.Append(doc.CreateAttribute("name")).Value = rule.Name(culture);
					rowel.Attributes.Append(doc.CreateAttribute("desc")).Value = rule.Name(culture);
					rowel.Attributes.Append(doc.CreateAttribute("manifestation")).Value = rule.Manifestation(culture);
					rowel.Attributes.Append(doc.CreateAttribute("remediation")).Value = rule.Remediation(culture);

					// Attaches this rule's microcell details from the detail tables.
					AddMicrocells(tran, app_id, doc, rowel, rule_identifier); 
				}

				report_element.Attributes.Append(doc.CreateAttribute("std_mod_rag")).Value = app_std_cust_rag.ToString(CultureInfo.InvariantCulture);
				report_element.Attributes.Append(doc.CreateAttribute("cst_mod_rag")).Value = module_std_cust_rag.ToString(CultureInfo.InvariantCulture);

				// get the rule module names that should be greyed out due to stacking...
				if (!ruleModule.Stack)
				{
					Dictionary<BriveTor.ASM.BusinessLogic.Objects.RuleModule, bool> enabledRuleModules = RemediationByAction.FilterRuleModules(tran, data_set.ApplicationTable, modules, appSid.GetSticky(tran), true);
					RemediationByAction.AppendRuleModuleNames(tran, enabledRuleModules, appSid, report_element);
				}

				// add the additional id's to scoop over after the user has been picked...

				XmlElement selected_app_ids = doc.CreateElement("selected_application_ids");

                // Each selected id is written as its sticky id under app-sid.
                foreach (var app in selectedAppIds)
				{
					XmlElement selected_app_id = doc.CreateElement("selected_application_id");
					selected_app_id.Attributes.Append(doc.CreateAttribute("app-sid")).Value = app.GetSticky(tran).ToString();
					selected_app_ids.AppendChild(selected_app_id);
				}

				report_element.AppendChild(selected_app_ids);

				// The external-data elements are always written with empty values.
				XmlElement external_data_match = doc.CreateElement("external_data_matched_details");
				XmlElement app_name = doc.CreateElement("application_name");
				app_name.Attributes.Append(doc.CreateAttribute("app_name")).Value = "";
				app_name.Attributes.Append(doc.CreateAttribute("app_name_matched")).Value = "";
				external_data_match.AppendChild(app_name);

				XmlElement app_version = doc.CreateElement("application_version");
				app_version.Attributes.Append(doc.CreateAttribute("app_version")).Value = "";
				app_version.Attributes.Append(doc.CreateAttribute("app_version_matched")).Value = "";
				external_data_match.AppendChild(app_version);

				XmlElement app_manufacturer = doc.CreateElement("application_manufacturer");
				app_manufacturer.Attributes.Append(doc.CreateAttribute("app_manufacturer")).Value = "";
				app_manufacturer.Attributes.Append(doc.CreateAttribute("app_manufacturer_matched")).Value = "";
				external_data_match.AppendChild(app_manufacturer);

				report_element.AppendChild(external_data_match);

				DataTable attributesTable = data_set.AttributesTable;

				// A missing attribute table ends in the <error> document through the catch.
				if (attributesTable == null) throw new Exception("Unable to retrieve application attributes. Possibly removed from database?");

                // Yields (attribute, value) pairs for every id in moduleIds.
                foreach (var attrib in Remediation.GetAppAttributes(attributesTable, moduleIds)) {
                    var attribute = attrib.Item1;
                    string value = attrib.Item2;

					if (attribute.DataType == AttributeDataType.DATE)
					{
						// Format the date to the defined appropriate format, local time and short date-time format
						string dateString = value;
						DateTime date;
						if (DateTime.TryParse(dateString, out date))
						{
							// System dates use a day, abbreviated month, year pattern with a
							// 12-hour clock and no AM/PM, so 14:30 prints as 02:30. Other dates
							// use the current culture's short date. Values that fail to parse are
							// kept as stored.
							dateString = attribute.IsSystem ? date.ToString("dd MMM yyyy, hh:mm") : date.ToShortDateString();
							value = dateString;
						}
					}

					attributes.AppendChild(AddAttributeNode(doc, attribute.Name, value, attribute.DataType, attribute.UniqueIdentifier, attribute.ModuleID));
				}

                report_element.AppendChild(attributes);

                // Output the report duration.
                report_element.Attributes.Append(doc.CreateAttribute("seconds")).Value = string.Format("{0:0.00}", DateTime.Now.ToUniversalTime().Subtract(start).TotalSeconds);

                report_element.Attributes.Append(doc.CreateAttribute("report_date")).Value = start.ToUniversalTime().ToShortDateString();

                // The root is added only after every step succeeds, so after a failure the
                // document is still empty and can take the <error> element as its root.
                doc.AppendChild(report_element);
			}
			catch (Exception e)
			{
				// Matched on the exact message text. Any other exception, including the
				// inactive-module one, becomes <error reason=...>, and the method still returns
				// XML.
				if (e.Message == "The selected application does not appear have been unlocked or licensed to the required level.")
				{
					throw;
				}
				else
				{
					XmlElement error = doc.CreateElement("error");
					error.SetAttribute("reason", e.Message);
					doc.AppendChild(error);
				}
			}
            return doc.OuterXml;

        }

        /// <summary>
        /// Appends to xml_rule one &lt;cell&gt; element holding a microcell for each detail row
        /// that matches. A row matches when its application_tid is this application's transient id
        /// and its cell_id is the rule's cell id from the Rules table.
        /// </summary>
        void AddMicrocells(Transaction tr, ApplicationId app_id, XmlDocument xml_doc, XmlElement xml_rule, string rule_identifier)
		{
            // Stays empty when no Rules row has this rule; only the first matching row is used.
            string cell_id = string.Empty;
			XmlElement cells = xml_doc.CreateElement("cell");

			// get the cell id
			foreach (DataRow row in data_set.RulesTable.Rows)
			{
                if (row["rule"].ToString().Equals(rule_identifier))
				{
                    cell_id = row["cell_id"].ToString();
                    break;
				}
			}
				
			// index tracks the position in DetailTables and is passed on, so AddPageReferenceCells
			// reads the matching page-reference table.
			int index = -1;
			
			// get the table that this cell belongs to...
			foreach (DataTable details in data_set.DetailTables)
			{
				index++;		// need to save off the index for paging the query results.

				// get the rows that have this cell id in them..
				foreach (DataRow detailsRow in details.Rows) {
					// The (int) casts require application_tid to hold a non-null integer.
					if (((int)detailsRow["application_tid"] == (int) app_id.GetTransient(tr)) && (detailsRow["cell_id"].ToString().Equals(cell_id)))
					{				
						XmlElement cell = xml_doc.CreateElement(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Microcell.ElementName);

						// iterate the columns in this table...
						for (int j = 0; j < details.Columns.Count; j++) {
							DataColumn column = details.Columns[j];

							if (column.ColumnName == "application_tid") continue;
							if (column.ColumnName == "cell_id") continue;
							if(column.ColumnName == "micro_cell_id") continue;

							XmlElement temp = xml_doc.CreateElement(column.ColumnName);
							temp.SetAttribute("type", detailsRow[j+1].ToString());
						    if (detailsRow[j+1] == null) break;
						    switch (detailsRow[j + 1].ToString())
						    {
						        // InnerXml throws XmlException on text that is not well-formed,
						        // which GetReport's catch turns into an error document.
						        case "xml": temp.InnerXml = detailsRow[j].ToString(); break;
						        default:    temp.InnerText = detailsRow[j].ToString(); break;
						    }

						    cell.AppendChild(temp);
							j++; // skip the column with the column type in it.
						}

                        //Add the page references
                        AddPageReferenceCells(app_id, xml_doc, cell, index, detailsRow["micro_cell_id"].ToString());

						cells.AppendChild(cell);
					}

				}

				// The same cells element is appended once per detail table. Because XML DOM
				// AppendChild moves a node that is already in the tree, xml_rule ends with a
				// single <cell> holding all matches, and gets none when DetailTables is empty.
				xml_rule.AppendChild(cells);
			}

        }

        /// <summary>
        /// Adds a Coverage element and one pagerefcell per referring page to a microcell, but only
        /// when its detail table has a file_id column.
        /// </summary>
        void AddPageReferenceCells(ApplicationId app_id, XmlDocument xml_doc, XmlElement xml_micro_cell, int detail_table_idx, string microcell_identifier)
        {
            DataTable detailsTable = data_set.DetailTables[detail_table_idx];

            //If this is a micro_cell that doesn't have file_id then ignore the pagerefcells
            bool bFileIdExists = false;
            for (int i = 0; i < detailsTable.Columns.Count && bFileIdExists == false; i++)
            {
                DataColumn column = detailsTable.Columns[i];
                if (column.ColumnName == "file_id")
                    bFileIdExists = true;
            }

            if (bFileIdExists == false)
            {
                return;
            }

            //Get the file id of the microcell                
			string file_id = string.Empty;

            // The first row with this micro_cell_id gives the file id; it stays empty if there is
            // none.
            foreach (DataRow row in detailsTable.Rows)
            {
                if (row["micro_cell_id"].ToString().Equals(microcell_identifier))
                {
                    file_id = row["file_id"].ToString();
                    break;
                }
            }

			//Get the page references
			DataTable referencesTable = data_set.PageRefTables[detail_table_idx];

			//Get the count of page referenced for the cell
			int totalReferences = 0;
			// Page-reference rows carry the referenced detail file id in micro_cell_id, so
			// comparing with file_id counts the pages that refer to this microcell's file.
			foreach(DataRow row in referencesTable.Rows)
			{
				if(row["micro_cell_id"].ToString().Equals(file_id))
				{
					totalReferences++;
				}
			}

			//Get the site completion as a percentage of the application
			int totalUniqueWebPages = 0;
			try
			{
				// Any failure of the lookup leaves the count at 0, which gives Not Applicable.
				totalUniqueWebPages = data_set.GetTotalWebPageCount((int)app_id.GetSticky());
			}
			catch
			{
			}

			String percentage = "Not Applicable";
			if(totalUniqueWebPages>0)
			{
				// E.g. 3 references over 40 pages give 300/40 = 7.5; 1 over 3 gives 33.33 after
				// rounding to two places.
				double percentageTemp = totalReferences*100f/totalUniqueWebPages;
				percentage = Math.Round(percentageTemp,2).ToString(CultureInfo.InvariantCulture);
			}

			//Add the element
			XmlElement xml_page_coverage = xml_doc.CreateElement("Coverage");
			xml_page_coverage.SetAttribute("type", "string");
			xml_page_coverage.InnerText = percentage;
			xml_micro_cell.AppendChild(xml_page_coverage);

            foreach (DataRow row in referencesTable.Rows)
            {
                if (row["micro_cell_id"].ToString().Equals(file_id))
                {
                    XmlElement pagerefcell = xml_doc.CreateElement("pagerefcell");
                    // Every column except micro_cell_id becomes a child element typed string.
                    // row[j + 1] is read for each of them, so micro_cell_id must stay the last
                    // column of the reference query or the index runs past the row.
                    for (int j = 0; j < referencesTable.Columns.Count; j++)
                    {
                        DataColumn column = referencesTable.Columns[j];

                        if (column.ColumnName == "micro_cell_id") continue;

                        XmlElement temp = xml_doc.CreateElement(column.ColumnName);
                        temp.SetAttribute("type", "string");
                        if (row[j + 1] == null) break;
                        switch (row[j + 1].ToString())
                        {
                            case "xml": temp.InnerXml = row[j].ToString(); break;
                            default: temp.InnerText = row[j].ToString(); break;
                        }
                        pagerefcell.AppendChild(temp);
                    }

                    xml_micro_cell.AppendChild(pagerefcell);
                }

            }          
        }
    }
}
