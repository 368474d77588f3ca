/*
 * Builds the rule-module overview for a set of applications. GetQuery and GetRawQuery fill
 * placeholders in embedded SQL scripts with the licensed rule modules and the application ids.
 * GetDataSet and GetRawDataSet run that text on the caller's transaction through a data adapter.
 * GetDataSet then pivots the result rows into wide tables through GetOverViewDataSet, using column
 * layouts from MakeOverViewTable and flag lookups from HiddenRecordsDictionary, while RagIsHigher
 * keeps the highest RAG per module group. Each query build adds every module to the shared
 * module_name map, so a second build on the same instance throws on duplicate keys unless the
 * module list is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using asm_common = BriveTor.ASM.Common;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;


namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    using RuleModule = BriveTor.ASM.BusinessLogic.Objects.RuleModule;

    /// <summary>
    /// Each instance is tied to one rule module list. The constructor fills the filter and RAG
    /// count maps with zero counts, and query building fills the module_name map.
    /// </summary>
    public class OverviewSummary
    {
        List<RuleModule> rule_modules = new List<RuleModule>();
        string user = "";
        /// <summary>
        /// Maps module identifier to module name; GetQuery and GetRawQuery fill it with Add, so an
        /// identifier already present throws ArgumentException.
        /// </summary>
        Dictionary<string, string> module_name = new Dictionary<string, string>();
        /// <summary>
        /// Count per rag_to_int value, seeded with zero for all five members by
        /// initialise_rag_summary.
        /// </summary>
        Dictionary<int, int> rag_summary = new Dictionary<int, int>();
        /// <summary>
        /// Counts keyed by the letters A to Z plus "0", all zero after the constructor; being
        /// sorted, the "0" key enumerates before "A".
        /// </summary>
        SortedDictionary<string, int> application_filters = new SortedDictionary<string, int>();
        SortedDictionary<string, int> manufacturer_filters = new SortedDictionary<string, int>();
        /// <summary>
        /// Skips leading whitespace and captures in group 1 the first character when it is a letter
        /// or digit; IgnoreCase lets lower-case letters match too, and text starting with any other
        /// character does not match.
        /// </summary>
        System.Text.RegularExpressions.Regex regex_first_character = new System.Text.RegularExpressions.Regex(@"^\s*([A-Z0-9]{1}).*", RegexOptions.IgnoreCase);

        /// <summary>
        /// Numeric RAG codes, used as rag_summary keys and compared in RagIsHigher; hidden is
        /// Int32.MinValue, which RagIsHigher's hierarchy does not contain.
        /// </summary>
        private enum rag_to_int : int
        {
            undefined = 99,
            hidden = Int32.MinValue,
            green = 0,
            amber = 5,
            red = 10
        }

        /// <summary>
        /// Upper-case hex digit lookup used by GetEncryptedAppIDs; index n gives the digit for a
        /// nibble of value n.
        /// </summary>
        private static char[] hex = new char[] {'0', '1', '2', '3', '4', '5', '6', '7',
                                            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};

        /// <summary>
        /// Seeds the filter and RAG count maps, then stores the user; the module list is kept by
        /// reference, so later changes the caller makes to it show up in queries built afterwards.
        /// </summary>
        public OverviewSummary(Transaction tr, List<RuleModule> rule_mods, string usr = "")
        {
            rule_modules = rule_mods;
            initialise_filters();
            initialise_rag_summary();
            user = usr;
        }

        private void initialise_filters()
        {
            // char.Parse of a one-character string returns that character, so the loop covers 'A'
            // through 'Z' inclusive, 26 keys, and the "0" entry below makes 27 per map.
            char fr = char.Parse("A");
            for (char lt = char.Parse("Z"); fr <= lt; fr++)
            {
                application_filters.Add(fr.ToString(), 0);
                manufacturer_filters.Add(fr.ToString(), 0); 
            }
            application_filters.Add("0", 0);
            manufacturer_filters.Add("0", 0); 
        }

        private void initialise_rag_summary()
        {
            // Adds the five enum values as keys with zero counts; the five values are distinct, so
            // no Add meets a duplicate key.
            rag_summary.Add((int)rag_to_int.green, 0);
            rag_summary.Add((int)rag_to_int.amber, 0);
            rag_summary.Add((int)rag_to_int.red, 0);
            rag_summary.Add((int)rag_to_int.undefined, 0);
            rag_summary.Add((int)rag_to_int.hidden, 0);
        }


        /// <summary>
        /// Returns a DataSet whose first three tables come from GetOverViewDataSet and whose fourth
        /// is a keyed copy of the module list. An empty app_ids list makes the {APP_SIDS}
        /// substitution empty text.
        /// </summary>
        public DataSet GetDataSet(Transaction tran, List<ApplicationId> app_ids)
        {
            // Each id is converted to its sticky id through GetSticky and joined with commas, e.g.
            // three ids give text like "4,9,12"; the doubled semicolon is an empty statement.
            string application_ids = string.Join(",", (from a in app_ids select a.GetSticky(tran).ToString()).ToArray()); ;
            string query = GetQuery(application_ids);
            

            // The adapter comes from the transaction's provider factory so it matches the
            // connection's provider, and it runs the fresh command assigned to Cmd below.
            DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            // Called with the same transaction and the same sticky id list before the overview
            // query text is assigned to the command.
            BriveTor.ASM.DataLayer.EntityLayer.asm_application.ReadModuleApplicationComplexities(tran.DBL_Transaction, application_ids);
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = tran.DBL_Transaction.Cmd;

            DataSet full_set = new DataSet();
            // The script returns several result sets, and Fill stores them in order as Tables[0],
            // Tables[1] and so on; GetOverViewDataSet reads Tables[0], Tables[1] and Tables[3].
            adapter.Fill(full_set);
            DataSet overview_set = new DataSet();

            overview_set = GetOverViewDataSet(full_set, tran);
            // A DataTable can belong to only one DataSet, and Tables[1] already belongs to
            // full_set, so it is copied, with a primary key on its first column, before becoming
            // the fourth table.
            overview_set.Tables.Add(CopyDataTable(full_set.Tables[1]));

            return overview_set;
        }

        /// <summary>
        /// Runs the fuller script from GetRawQuery and returns its result sets as the database
        /// produced them, without pivoting.
        /// </summary>
        public DataSet GetRawDataSet(Transaction tran, List<ApplicationId> application_ids)
        {
            string raw_query = GetRawQuery(tran, application_ids);

            DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            // Built with the true flag, the same form that GetRawQuery puts into {APP_SIDS}, and
            // passed to ReadModuleApplicationComplexities.
            string app_ids = ApplicationId.BuildAppIDString(tran, application_ids, true);
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            BriveTor.ASM.DataLayer.EntityLayer.asm_application.ReadModuleApplicationComplexities(tran.DBL_Transaction, app_ids);
            tran.DBL_Transaction.Cmd.CommandText = raw_query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = tran.DBL_Transaction.Cmd;

            DataSet raw_set = new DataSet();
            adapter.Fill(raw_set);

            return raw_set;
        }

        /// <summary>
        /// Copy takes both schema and rows; the primary key on the first column lets callers use
        /// Rows.Find on it. A table with no columns throws at Columns[0].
        /// </summary>
        DataTable CopyDataTable(DataTable in_table)
        {
            DataTable out_table = new DataTable();
            out_table = in_table.Copy();

            DataColumn[] primary_key = new DataColumn[1];
            primary_key[0] = out_table.Columns[0];
            out_table.PrimaryKey = primary_key;

            return out_table;
        }

        /// <summary>
        /// Pivots the query results into three tables, added in this order: OverView from Tables[0]
        /// with one row per application_id, GroupApps from Tables[3] with one row per
        /// application_id, and CollectionApps from Tables[3] with one row per application_id and
        /// application_group_id pair. A result row counts only if its module name has a key in
        /// licenses_used.
        /// </summary>
        DataSet GetOverViewDataSet(DataSet full_data, Transaction tr)
        {
            // Column layout comes from the module list in Tables[1]; the primary key on
            // application_id makes Rows.Contains and Rows.Find below work.
            DataTable overview = MakeOverViewTable(full_data.Tables[1], null, true);

            Dictionary<string, Dictionary<int, Use>> licenses_used = new Dictionary<string, Dictionary<int, Use>>();
            // One entry per module row, keyed by name plus "_assessment"; a module name repeated
            // in Tables[1] makes the dictionary Add throw ArgumentException.
            foreach (DataRow row in full_data.Tables[1].Rows)
            {
                HiddenRecordsDictionary(tr, row, licenses_used);
            }
            DataSet summary = new DataSet();

            {
                DataTable kk = full_data.Tables[0];
                foreach (DataRow kr in kk.Rows)
                {
                    // Result rows for modules absent from Tables[1] are skipped, since only those
                    // names have keys and columns.
                    if (licenses_used.ContainsKey(kr["name"].ToString() + "_assessment"))
                    {
                        Dictionary<int,Use> assessment = licenses_used[kr["name"].ToString() + "_assessment"];
                        Dictionary<int, Use> remediation = licenses_used[kr["name"].ToString() + "_remediation"];
                        // A new row is built for each result row but is added only when this
                        // application has no row yet; otherwise the values are written to the
                        // existing row.
                        DataRow new_row = overview.NewRow();                        
                        new_row["application_id"] = kr["application_id"];
                        new_row["sticky_application_id"] = kr["sticky_application_id"];
                        new_row["Application"] = kr["product_name"];
                        new_row["Manufacturer"] = kr["manufacturer"];
                        new_row["Version"] = kr["version"];
                        new_row["Source"] = kr["type"];
                        new_row[kr["name"].ToString()] = kr["custom_rag"];
                        new_row["Source Path"] = kr["original_src_file"];
                        // Contains searches by the primary key, application_id. A second row with
                        // the same id would throw ConstraintException, so the first module seen
                        // for an application creates the row and later modules update it.
                        if (!overview.Rows.Contains(kr["application_id"]))
                        {
                            // The flag is "0" when the sticky application id is a key in the
                            // module group's uses dictionary and "1" when it is not.
                            new_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                            new_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                            new_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                            new_row["application_group_name"] = kr["application_group_name"];
                            new_row["application_group_id"] = kr["application_group_id"];
                            new_row[kr["name"].ToString() + "_trust"] = kr["trust"];

                            // Only groups that MakeOverViewTable gave a Module RAG column are
                            // summarised; IndexOf returns -1 for an absent column name, and
                            // writing to an absent column would throw.
                            if (overview.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                            {
                                // The first module seen for the application seeds its group
                                // summary with that module's own custom RAG.
                                new_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                            }
                            overview.Rows.Add(new_row);
                        }
                        else
                        {
                            // Find returns the row with this application_id, which Contains has
                            // just shown exists.
                            DataRow mod_row = overview.Rows.Find(kr["application_id"]);
                            mod_row[kr["name"].ToString()] = kr["custom_rag"];
                            mod_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                            mod_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                            mod_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                            mod_row[kr["name"].ToString() + "_trust"] = kr["trust"];

                            if (overview.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                            {
                                // An empty cell means no module of this group has set the summary
                                // for this row yet. -1 is stored first because Convert.ToInt32
                                // throws FormatException on empty text, and -1 ranks just above
                                // undefined (99) in RagIsHigher, so a green, amber or red value
                                // replaces it.
                                if (mod_row[kr["module_group"].ToString() + " Module RAG"].ToString() == "")
                                {
                                    mod_row[kr["module_group"].ToString() + " Module RAG"] = -1;
                                }
                                // custom_rag must be integer text; a DBNull value becomes empty
                                // text and throws FormatException here.
                                int existing_rag = Convert.ToInt32(kr["custom_rag"].ToString());
                                int stored_rag = Convert.ToInt32(mod_row[kr["module_group"].ToString() + " Module RAG"].ToString());
                                // Keeps the higher-ranked value: with stored 5 (amber, index 3),
                                // an incoming 10 (red, index 4) stores "10", while an incoming 0
                                // (green, index 2) leaves "5".
                                if (RagIsHigher(existing_rag, stored_rag))
                                {
                                    mod_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                                }
                            }

                        }
                        // These two assignments run after either branch; for a row just added by
                        // Rows.Add they change the table's row, since new_row is that same object.
                        new_row["Overall RAG"] = kr["overall_rag"];
                        new_row["Complexity RAG"] = kr["complexity_rag"];
                    }
                }
                // Added before the next two tables are built, so OverView is always
                // summary.Tables[0].
                summary.Tables.Add(overview);

                // GroupApps and CollectionApps both take their rows from the fourth result set,
                // Tables[3].
                kk = full_data.Tables[3];
                
                {
                    // Same layout and key as OverView, so an application in several groups still
                    // gets one row, and its group name and id come from the first result row seen
                    // for it.
                    DataTable groupapp_sum_table = MakeOverViewTable(full_data.Tables[1], "GroupApps", true);
                    foreach (DataRow kr in kk.Rows)
                    {
                        {
                            if (licenses_used.ContainsKey(kr["name"].ToString() + "_assessment"))
                            {
                                Dictionary<int, Use> assessment = licenses_used[kr["name"].ToString() + "_assessment"];
                                Dictionary<int, Use> remediation = licenses_used[kr["name"].ToString() + "_remediation"];
                                DataRow new_row = groupapp_sum_table.NewRow();
                                new_row["application_id"] = kr["application_id"];
                                new_row["sticky_application_id"] = kr["sticky_application_id"];
                                new_row["Application"] = kr["product_name"];
                                new_row["Manufacturer"] = kr["manufacturer"];
                                new_row["Version"] = kr["version"];
                                new_row["Source"] = kr["type"];
                                new_row[kr["name"].ToString()] = kr["custom_rag"];
                                // The first row for an application creates it and later rows
                                // update it, as in OverView; Source Path is not filled in this
                                // table.
                                if (!groupapp_sum_table.Rows.Contains(kr["application_id"]))
                                {
                                    new_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                    new_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                    new_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                                    new_row[kr["name"].ToString() + "_trust"] = kr["trust"];
                                    new_row["application_group_name"] = kr["application_group_name"];
                                    new_row["application_group_id"] = kr["application_group_id"];

                                    if (groupapp_sum_table.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                                    {
                                        new_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                                    }

                                    groupapp_sum_table.Rows.Add(new_row);
                                }
                                else
                                {
                                    DataRow mod_row = groupapp_sum_table.Rows.Find(kr["application_id"]);
                                    mod_row[kr["name"].ToString()] = kr["custom_rag"];
                                    mod_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                    mod_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                    mod_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                                    mod_row[kr["name"].ToString() + "_trust"] = kr["trust"];



                                    if (groupapp_sum_table.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                                    {
                                        // Same -1 seeding and RagIsHigher comparison as in
                                        // OverView, applied to this table's rows.
                                        if (mod_row[kr["module_group"].ToString() + " Module RAG"].ToString() == "")
                                        {
                                            mod_row[kr["module_group"].ToString() + " Module RAG"] = -1;
                                        }
                                        int existing_rag = Convert.ToInt32(kr["custom_rag"].ToString());
                                        int stored_rag = Convert.ToInt32(mod_row[kr["module_group"].ToString() + " Module RAG"].ToString());
                                        if (RagIsHigher(existing_rag, stored_rag))
                                        {
                                            mod_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                                        }
                                    }
                                    
                                }
                                new_row["Overall RAG"] = kr["overall_rag"];
                                new_row["Complexity RAG"] = kr["complexity_rag"];
                            }
                        }
                       }
                    summary.Tables.Add(groupapp_sum_table);

                    kk = full_data.Tables[3];

                    {
                        // No primary key here, because an application can hold one row per group;
                        // rows are matched with a Select filter on both ids instead of Find.
                        DataTable coll_sum_table = MakeOverViewTable(full_data.Tables[1], "CollectionApps", false);
                        foreach (DataRow kr in kk.Rows)
                        {
                            {
                                if (licenses_used.ContainsKey(kr["name"].ToString() + "_assessment"))
                                {
                                    Dictionary<int,Use> assessment = licenses_used[kr["name"].ToString() + "_assessment"];
                                    Dictionary<int, Use> remediation = licenses_used[kr["name"].ToString() + "_remediation"];
                                    DataRow new_row = coll_sum_table.NewRow();
                                    new_row["application_id"] = kr["application_id"];
                                    new_row["sticky_application_id"] = kr["sticky_application_id"];
                                    new_row["Application"] = kr["product_name"];
                                    new_row["Manufacturer"] = kr["manufacturer"];
                                    new_row["Version"] = kr["version"];
                                    new_row["Source"] = kr["type"];
                                    new_row[kr["name"].ToString()] = kr["custom_rag"];
                                    // The filter is built from the raw values, e.g. application 42
                                    // in group 3 gives "application_id = 42 and
                                    // application_group_id = 3"; a result of length 0 means this
                                    // pair has no row yet.
                                    if (coll_sum_table.Select("application_id = " + kr["application_id"] + " and application_group_id = " + kr["application_group_id"]).Length == 0)
                                    {
                                        new_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                        new_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                        new_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                                        new_row[kr["name"].ToString() + "_trust"] = kr["trust"];
                                        new_row["application_group_name"] = kr["application_group_name"];
                                        new_row["application_group_id"] = kr["application_group_id"];

                                        if (coll_sum_table.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                                        {
                                            new_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                                        }

                                        coll_sum_table.Rows.Add(new_row);
                                    }
                                    else
                                    {
                                        // Select runs again and its first match is taken; a match
                                        // exists because the same filter returned rows just above.
                                        DataRow mod_row = coll_sum_table.Select("application_id = " + kr["application_id"] + " and application_group_id = " + kr["application_group_id"])[0];
                                        mod_row[kr["name"].ToString()] = kr["custom_rag"];
                                        mod_row[kr["name"].ToString() + "_assessment"] = assessment.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                        mod_row[kr["name"].ToString() + "_remediation"] = remediation.ContainsKey((int)kr["sticky_application_id"]) ? "0" : "1";
                                        mod_row[kr["name"].ToString() + "_ext_rag"] = kr["ext_rag"];
                                        mod_row[kr["name"].ToString() + "_trust"] = kr["trust"];

                                        if (coll_sum_table.Columns.IndexOf(kr["module_group"].ToString() + " Module RAG") != -1)
                                        {
                                            if (mod_row[kr["module_group"].ToString() + " Module RAG"].ToString() == "")
                                            {
                                                mod_row[kr["module_group"].ToString() + " Module RAG"] = -1;
                                            }
                                            int existing_rag = Convert.ToInt32(kr["custom_rag"].ToString());
                                            int stored_rag = Convert.ToInt32(mod_row[kr["module_group"].ToString() + " Module RAG"].ToString());
                                            if (RagIsHigher(existing_rag, stored_rag))
                                            {
                                                mod_row[kr["module_group"].ToString() + " Module RAG"] = kr["custom_rag"].ToString();
                                            }
                                        }
                                    }
                                    new_row["Overall RAG"] = kr["overall_rag"];
                                    new_row["Complexity RAG"] = kr["complexity_rag"];
                                }
                            }
                        }
                        summary.Tables.Add(coll_sum_table);
                        return summary;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the empty wide table. Fixed application columns come first, then five string
        /// columns per row of module in row order, and a "&lt;group&gt; Module RAG" column after
        /// each group that qualifies. Complexity RAG, Overall RAG and the two group columns come
        /// last. A null TableName gives "OverView".
        /// </summary>
        DataTable MakeOverViewTable(DataTable module, string TableName, bool primarykey)
        {
            DataTable overview;
            if (TableName == null)
            {
                overview = new DataTable("OverView");
            }
            else
            {
                overview = new DataTable(TableName);
            }


            DataColumn id = new DataColumn();
            id.DataType = System.Type.GetType("System.Int32");
            id.ColumnName = "sticky_application_id";
            overview.Columns.Add(id);
            
            DataColumn app = new DataColumn();
            app.DataType = System.Type.GetType("System.Int32");
            app.ColumnName = "application_id";
            overview.Columns.Add(app);
            
            DataColumn app_name = new DataColumn();
            app_name.DataType = System.Type.GetType("System.String");
            app_name.ColumnName = "Application";
            // Rows that never set Application show the text "Application".
            app_name.DefaultValue = "Application";
            overview.Columns.Add(app_name);

            DataColumn manufacturer = new DataColumn();
            manufacturer.DataType = System.Type.GetType("System.String");
            manufacturer.ColumnName = "Manufacturer";
            overview.Columns.Add(manufacturer);

            DataColumn version = new DataColumn();
            version.DataType = System.Type.GetType("System.String");
            version.ColumnName = "Version";
            overview.Columns.Add(version);

            DataColumn source = new DataColumn();
            source.DataType = System.Type.GetType("System.String");
            source.ColumnName = "Source";
            overview.Columns.Add(source);

            DataColumn source_path = new DataColumn();
            source_path.DataType = System.Type.GetType("System.String");
            source_path.ColumnName = "Source Path";
            overview.Columns.Add(source_path);

            // module must have at least one row: with none, Rows[Count - 1] and Rows[0] throw
            // IndexOutOfRangeException.
            DataRow last_row = module.Rows[module.Rows.Count - 1];
            // Counts rows seen in the current group beyond the first: -1 before any row, 0 after
            // one and 1 after two. So a count of 1 or more at a group change means the group just
            // closed had at least two modules.
            int column_name_count = -1;
            string cur_col = module.Rows[0]["module_group"].ToString();
            foreach (DataRow row in module.Rows)
            {
                // Group names compare case-insensitively, but the column name uses cur_col, the
                // spelling on the closed group's last row.
                if (row["module_group"].ToString().ToUpper() == cur_col.ToUpper())
                {
                    column_name_count++;
                }
                else
                {
                    // Trace for groups X, X, Y: the X rows take the count from -1 to 0 and then 1;
                    // the Y row sees a change with count 1, adds "X Module RAG" and restarts the
                    // count at 0 for itself. Rows must arrive grouped by module_group, since a
                    // group split into two qualifying runs would add the same column twice and
                    // throw DuplicateNameException.
                    if (column_name_count >= 1)
                    {
                        DataColumn module_summary_rag = new DataColumn();
                        module_summary_rag.DataType = System.Type.GetType("System.String");
                        module_summary_rag.AllowDBNull = true;
                        module_summary_rag.ColumnName = cur_col + " Module RAG";
                        overview.Columns.Add(module_summary_rag);
                    }
                    column_name_count = 0;
                }
                cur_col = row["module_group"].ToString();
                DataColumn dr = new DataColumn();
                dr.DataType = System.Type.GetType("System.String");
                dr.AllowDBNull = true;
                // Column names are the module names as they stand, so two modules with the same
                // name throw DuplicateNameException at the second Add.
                dr.ColumnName = row["name"].ToString();
                overview.Columns.Add(dr);

                DataColumn dr1 = new DataColumn();
                dr1.DataType = System.Type.GetType("System.String");
                dr1.AllowDBNull = true;
                dr1.ColumnName = row["name"].ToString() + "_remediation";
                overview.Columns.Add(dr1);

                DataColumn dr2 = new DataColumn();
                dr2.DataType = System.Type.GetType("System.String");
                dr2.AllowDBNull = true;
                dr2.ColumnName = row["name"].ToString() + "_assessment";
                overview.Columns.Add(dr2);

                DataColumn dr3 = new DataColumn();
                dr3.DataType = System.Type.GetType("System.String");
                dr3.AllowDBNull = true;
                dr3.ColumnName = row["name"].ToString() + "_ext_rag";
                overview.Columns.Add(dr3);

                DataColumn dr4 = new DataColumn();
                dr4.DataType = System.Type.GetType("System.String");
                dr4.AllowDBNull = true;
                dr4.ColumnName = row["name"].ToString() + "_trust";
                overview.Columns.Add(dr4);

            }

            // After the loop cur_col holds the last row's group, so this test always passes and
            // the count rises once more before the final group is checked.
            if (last_row["module_group"].ToString().ToUpper() == cur_col.ToUpper())
            {
                column_name_count++;
            }
            // With that extra increment the final group qualifies even with one module: a single
            // group X of one row ends at count 1 and still gets "X Module RAG".
            if (column_name_count >= 1)
            {
                DataColumn module_summary_rag = new DataColumn();
                module_summary_rag.DataType = System.Type.GetType("System.String");
                module_summary_rag.AllowDBNull = true;
                module_summary_rag.ColumnName = cur_col + " Module RAG";
                overview.Columns.Add(module_summary_rag);
            }

            DataColumn row5 = new DataColumn();
            row5.DataType = System.Type.GetType("System.String");
            row5.ColumnName = "Complexity RAG";
            overview.Columns.Add(row5);

            DataColumn row6 = new DataColumn();
            row6.DataType = System.Type.GetType("System.String");
            row6.ColumnName = "Overall RAG";
            overview.Columns.Add(row6);

            // The key is set before the two group columns are added; with primarykey false, as for
            // CollectionApps, application_id may repeat.
            if (primarykey)
            {
                DataColumn[] primary_key = new DataColumn[1];
                primary_key[0] = app;
                overview.PrimaryKey = primary_key;
            }

            DataColumn row14 = new DataColumn();
            row14.DataType = System.Type.GetType("System.String");
            row14.ColumnName = "application_group_name";
            overview.Columns.Add(row14);

            DataColumn row15 = new DataColumn();
            row15.DataType = System.Type.GetType("System.Int32");
            row15.ColumnName = "application_group_id";
            overview.Columns.Add(row15);

            return overview;
        }

        /// <summary>
        /// Fetches the uses dictionary for the row's module_group through Synchronisation.GetUses
        /// and stores it under the module name plus "_assessment". GetOverViewDataSet sets the "0"
        /// or "1" flags by whether the sticky id is a key there. Add throws ArgumentException if
        /// the key already exists.
        /// </summary>
        public static void HiddenRecordsDictionary(Transaction cbol_tran, DataRow dr, Dictionary<string, Dictionary<int, Use>> license_usage)
        {
            Dictionary<int, Use> license_status = new Dictionary<int, Use>();
            license_status = Synchronisation.GetUses(cbol_tran, dr["module_group"].ToString());
            license_usage.Add(dr["name"].ToString() + "_assessment", license_status);
        }

        /// <summary>
        /// Looks up one report_id by identifier through a bound parameter, sending a null
        /// identifier as DBNull. If no row matches, Rows[0] throws IndexOutOfRangeException; TOP 1
        /// without ORDER BY leaves the choice among several matches to the server.
        /// </summary>
        string GetReportIdAsString(Transaction tran, string report_identifier)
        {
            string query = "select top 1 report_id from [dbo].[rep_report] where identifier=@identifier";
            DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = query;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            DbParameter identifier = tran.DBL_Transaction.Cmd.CreateParameter();
            identifier.ParameterName = "@identifier";
            identifier.Value = (object)report_identifier ?? DBNull.Value;
            tran.DBL_Transaction.Cmd.Parameters.Add(identifier);

            adapter.SelectCommand = tran.DBL_Transaction.Cmd;
            DataSet id = new DataSet();
            adapter.Fill(id);
            return id.Tables[0].Rows[0]["report_id"].ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a T-SQL '...' literal, e.g. it's
        /// becomes it''s; null becomes empty text.
        /// </summary>
        static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills three placeholders in the embedded OverviewSummary.sql script; app_sids is
        /// inserted as given, so the caller supplies the finished comma-separated list.
        /// </summary>
        string GetQuery(string app_sids)
        {
            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.OverviewSummary.sql");


            StringBuilder insert_rule_modules = new StringBuilder();
            List<string> module_identifiers = new List<string>();
            // For each module this adds a quoted identifier to the licensed list, one INSERT into
            // the @rule_modules table variable and a module_name entry. Id is written unquoted,
            // and ProductName fills [module_group]. E.g. Id 3, Name Core, Identifier core.id,
            // ProductName P gives VALUES (3,'Core','core.id','P');
            foreach (RuleModule mod in rule_modules)
            {
                module_identifiers.Add("'" + EscapeSqlLiteral(mod.Identifier) + "'");
                insert_rule_modules.Append("INSERT INTO @rule_modules( [id], [name], [identifier], [module_group]) " +
                    "VALUES (" + mod.Id + ",'" + EscapeSqlLiteral(mod.Name) + "','" + EscapeSqlLiteral(mod.Identifier) + "','" + EscapeSqlLiteral(mod.ProductName) + "');" + System.Environment.NewLine);
                // Throws ArgumentException on an identifier already in module_name, including one
                // added by an earlier GetQuery or GetRawQuery call on this instance.
                module_name.Add(mod.Identifier, mod.Name);
            }
            string license_modules = String.Join(",", module_identifiers.ToArray());

            // With no modules, the fixed quoted literal 'arm.identifier' is used, so
            // {LICENSED_MODULES} is never replaced by empty text.
            license_modules = license_modules.Length == 0 ? @"'arm.identifier'" : license_modules;
            query = query.Replace(@"{LICENSED_MODULES}", license_modules);
            query = query.Replace(@"{INSERT_RULE_MODULES}", insert_rule_modules.ToString());

            query = query.Replace(@"{APP_SIDS}", app_sids);

            return query;
        }

        /// <summary>
        /// Builds the raw script from the same OverviewSummary.sql and module substitutions as
        /// GetQuery. It also inserts the AppConflictsBuild and
        /// AppGroupSummaryModuleRagWithConflictCheck fragments and the sticky, plain and encrypted
        /// id lists.
        /// </summary>
        string GetRawQuery(Transaction tran, List<ApplicationId> application_ids)
        {
            string app_conflicts_build = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppConflictsBuild.sql");
            string rule_rag_summary = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppGroupSummaryModuleRagWithConflictCheck.sql");
            // The boolean picks the id form BuildAppIDString produces: the true form fills
            // {APP_SIDS}, and the false form fills {APP_TIDS} and feeds GetEncryptedAppIDs.
            string app_sids = ApplicationId.BuildAppIDString(tran, application_ids, true);
            string app_tids = ApplicationId.BuildAppIDString(tran, application_ids, false);
            // {REPORT_ID} in the fragment becomes a subquery for the InteroperabilityRuleModule
            // report rather than a fetched id.
            rule_rag_summary = rule_rag_summary.Replace(@"{REPORT_ID}", "( SELECT TOP 1 [report_id] FROM [dbo].[rep_report] where Identifier = 'InteroperabilityRuleModule' )");

            string query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.OverviewSummary.sql");

            #region licensed modules
            StringBuilder insert_rule_modules = new StringBuilder();
            List<string> module_identifiers = new List<string>();
            foreach (RuleModule mod in rule_modules)
            {
                // Same module loop as GetQuery, so module_name.Add throws here too if GetQuery
                // already ran on this instance with the same modules.
                module_identifiers.Add("'" + EscapeSqlLiteral(mod.Identifier) + "'");
                insert_rule_modules.Append("INSERT INTO @rule_modules( [id], [name], [identifier], [module_group]) " +
                    "VALUES (" + mod.Id + ",'" + EscapeSqlLiteral(mod.Name) + "','" + EscapeSqlLiteral(mod.Identifier) + "','" + EscapeSqlLiteral(mod.ProductName) + "');" + System.Environment.NewLine);
                module_name.Add(mod.Identifier, mod.Name);
            }
            string license_modules = String.Join(",", module_identifiers.ToArray());

            license_modules = license_modules.Length == 0 ? @"'arm.identifier'" : license_modules;
            #endregion

            // The plain id list is split, and each id is encrypted to a hex literal before
            // substitution.
            string encrypted_app_ids = GetEncryptedAppIDs(app_tids);
            query = query.Replace(@"{LICENSED_MODULES}", license_modules);
            query = query.Replace(@"{INSERT_RULE_MODULES}", insert_rule_modules.ToString());
            // The two fragments are inserted before the id placeholders are replaced, so any
            // {APP_TIDS}, {APP_SIDS} or {ENCRYPTED_APP_TIDS} inside them is filled by the later
            // calls as well.
            query = query.Replace(@"{APP_CONFLICTS_BUILD}", app_conflicts_build);
            query = query.Replace(@"{MODULE_RAG}", rule_rag_summary);
            query = query.Replace(@"{APP_TIDS}", app_tids);
            query = query.Replace(@"{APP_SIDS}", app_sids);
            query = query.Replace(@"{ENCRYPTED_APP_TIDS}", encrypted_app_ids);

            return query;
        }

        /// <summary>
        /// Turns an id list into SQL binary literals. It splits on commas, brackets and spaces and
        /// skips empty pieces. Each id is taken as UTF-16 little-endian bytes, passed to
        /// rep_datum.EncryptData and written as 0x plus two upper-case hex digits per byte, and the
        /// literals are joined with ", ". Empty input returns empty text.
        /// </summary>
        internal static string GetEncryptedAppIDs(string app_ids)
        {
            if (app_ids.Length == 0)
                return "";
            string[] strs = app_ids.Split(new char[] {',', '[', ']', ' '});
            StringBuilder hex_data = new StringBuilder();
            foreach (string str in strs)
            {
                if (str.Length > 0)
                {
                    // Encoding.Unicode is UTF-16 little-endian, so "12" becomes the bytes 0x31
                    // 0x00 0x32 0x00 before encryption.
                    byte[] data = Encoding.Unicode.GetBytes(str);
                    data = rep_datum.EncryptData(data);
                    hex_data.Append("0x");
                    foreach (byte b in data)
                    {
                        // High nibble first, then low nibble: byte 0xAB gives hex[10] = 'A', then
                        // hex[11] = 'B'.
                        hex_data.Append(hex[(b & 0xF0) >> 4]);
                        hex_data.Append(hex[b & 0x0F]);
                    }
                    hex_data.Append(", ");
                }
            }
            // Drops the last ", " separator. If the input held only separators, e.g. "[ ]",
            // nothing was appended, and a length of -2 throws ArgumentOutOfRangeException.
            return hex_data.ToString(0, hex_data.Length - 2);
        }

        /// <summary>
        /// Ranks RAG codes by position in a fixed list and returns true only when test_rag sits
        /// strictly later, so equal values keep the stored one. The order is 99, -1, 0, 5, 10, 40,
        /// 20, 30, which ignores numeric size: 10 against 40 is index 4 against 5, true. A value
        /// not in the list, hidden included, gets IndexOf -1 and ranks below all of them.
        /// </summary>
        private bool RagIsHigher(int test_rag, int comparison_rag)
        {
            List<int> rag_hierarchy = new List<int>{(int)rag_to_int.undefined, -1, (int)rag_to_int.green, (int)rag_to_int.amber, (int)rag_to_int.red, 40, 20, 30};
            return rag_hierarchy.IndexOf(test_rag) > rag_hierarchy.IndexOf(comparison_rag);
        }
    }
}
