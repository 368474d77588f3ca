/*
 * Matches the applications a rule module asks about against that module's external data sources,
 * then records each match as a system journal comment on the application. CheckExtDataSource finds
 * the mapped sources and their settings and reads a product setting that can force the working
 * tables to be dropped. It then finds which requested applications the source/app map table lacks.
 * For those, GetMatches turns prepared criterion rows into batched INSERT…SELECT text, built with
 * StartSQL, CreateClause, RemoveTrailingFilter and CleanSQL, which RunQuery runs on parallel
 * threads. The result queries are then read back into ExtDataMatch values, and CheckCurrentJournal
 * and CreateJournal write journal and compatibility rows, using FileAppRAG and NormalRAG to pack
 * and unpack a combined RAG number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Data;
using System.Data.Common;


using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    /// <summary>
    /// Holds no static fields; all working state lives in locals of CheckExtDataSource and is
    /// handed down as dictionaries and structs, so concurrent calls share nothing here except the
    /// database tables.
    /// </summary>
    public static class ExternalDataSource
    {
        /// <summary>
        /// One result row from the match queries, filled field by field in CheckExtDataSource and
        /// passed by value to CheckCurrentJournal and CreateJournal, which build journal text from
        /// its notes, RAG, source and file fields.
        /// </summary>
        public struct ExtDataMatch
        {
            public string application;
            public string manufacturer;
            public string version;
            public string notes;
            public string moreInfo;

            /// <summary>
            /// RAG code from GetNumericRAGStatus: 0 for green or per app, 5 amber, 10 red, -1 for
            /// any other text; FileAppRAG turns any value outside 0, 5 and 10 into -1.
            /// </summary>
            public int rag;
            public int source_id;

            /// <summary>
            /// productVersion, binProductVersion, upToBinProductVersion and version are all filled
            /// from the same product_version column.
            /// </summary>
            public string productVersion;
            public string binProductVersion;
            public string upToBinProductVersion;
            public string matchingFilesXML;
            public string ragstring;
            public string rawData;
            public string statusDescription;
            public string statusComment;

            public string matchingFileVersion;
            public string matchingFileName;

            /// <summary>
            /// Transient application id from the result row; it is checked against the requested
            /// ids before any other field is filled.
            /// </summary>
            public int applicationID;
            public int productID;
            /// <summary>
            /// Key into the sticky id to RAG map; CheckCurrentJournal skips the match when the key
            /// is absent or mapped to -1.
            /// </summary>
            public int stickyApplicationID;
            /// <summary>
            /// True only when the row's deepmatch column is the text "1"; it selects file-based
            /// notes and journal description instead of the name/manufacturer/version text.
            /// </summary>
            public bool deepMatch;
        }

        /// <summary>
        /// Per-source matching options, cached once per source id in CheckExtDataSource; each
        /// starts true and is overridden only when a product setting row exists for it.
        /// </summary>
        public struct SOURCE_SETTINGS
        {
            public bool ignore_whitespace;
            public bool is_case_sensitive;
            /// <summary>
            /// When false, GetMatches leaves the manufacturer placeholder unfilled so CleanSQL
            /// drops that condition, and the journal description reports False.
            /// </summary>
            public bool match_manufacturer;
            /// <summary>
            /// When false, GetMatches leaves the version placeholder unfilled so CleanSQL drops
            /// that condition, and the journal description reports False.
            /// </summary>
            public bool match_version;
        }

        /// <summary>
        /// RAG values arrive keyed by ApplicationId and are re-keyed here by sticky id for the
        /// journal step, while transient ids drive the SQL. Returns without touching any
        /// transaction if the rule module has no source mapping or app_rag is empty; otherwise it
        /// commits the caller's transaction early and begins a new long one just before returning.
        /// </summary>
        public static void CheckExtDataSource(Transaction bol_tran,
                                                string rule_module_identifier, 
                                                Dictionary<ApplicationId, int> app_rag)
        {
            // bol_tran converted to the data-layer transaction type; the data-layer finders and
            // the short begin/commit pairs below go through this view, while raw SQL goes through
            // bol_tran.DBL_Transaction.
            DataLayer.BaseLayer.Transaction dl_tran = (DataLayer.BaseLayer.Transaction)bol_tran;
            // Holds transient ids in the order app_rag enumerates its keys; it is used for the SQL
            // id strings and for filtering result rows.
            ICollection<int> app_ids = new List<int>(0);

            // 1st get source IDs for request rule module
            data_source_rule_modules_mapping find_params = new data_source_rule_modules_mapping();
            find_params.identifier = rule_module_identifier;
            // Each mapping row ties one source_id to this rule module identifier; a source can
            // appear in several rows and is de-duplicated below.
            data_source_rule_modules_mapping[] ext_params = find_params.FindByRMIdentifier(dl_tran);

            if (ext_params.Length <= 0)
            {
                return;
            }

            // build list of app ids first
            Dictionary<int, int> sticky_app_rag = new Dictionary<int, int>();
            // If two ApplicationIds share a sticky id, the later one's RAG value overwrites the
            // earlier one in sticky_app_rag.
            foreach (ApplicationId id in app_rag.Keys)
            {
                app_ids.Add((int)id.GetTransient(bol_tran));
                sticky_app_rag[(int)id.GetSticky(bol_tran)] = app_rag[id];
            }
            
            if (app_ids.Count <= 0)
            {
                return;
            }

            SOURCE_SETTINGS db_settings;

            data_product_settings set_reader = new data_product_settings();
            data_product_settings[] settings;

            // cache each of our external data sources settings
            Dictionary<int, SOURCE_SETTINGS> sources_settings = new Dictionary<int, SOURCE_SETTINGS>();

            // source_ids keeps sources in first-seen order; source_ids_strings is the same list as
            // text, joined into IN (...) lists and used to filter result rows by source.
            List<int> source_ids = new List<int>();
            List<string> source_ids_strings = new List<string>();

            foreach (data_source_rule_modules_mapping rule in ext_params)
            {
                if (!source_ids.Contains(rule.source_id))
                {
                    source_ids.Add(rule.source_id);
                    source_ids_strings.Add(rule.source_id.ToString());

                    // default the values
                    db_settings.ignore_whitespace = true;
                    // All four options start as true before any stored setting is applied.
                    db_settings.is_case_sensitive = true;
                    db_settings.match_manufacturer = true;
                    db_settings.match_version = true;

                    if (sources_settings.ContainsKey(rule.source_id))
                    {
                        db_settings = sources_settings[rule.source_id];
                    }
                    else
                    {
                        sources_settings.Add(rule.source_id, db_settings);
                    }

                    set_reader = new data_product_settings();
                    // Each option comes from the description text of the first setting row
                    // returned; any further rows are ignored.
                    settings = set_reader.FindBySourceIDSettingName(dl_tran, rule.source_id, "ExternalDataIsCaseSensitive");
                    if (settings.Length > 0)
                    {
                        // Case sensitivity is the only option where an empty value means false;
                        // non-empty text must parse as true or false in any case, otherwise
                        // bool.Parse throws and the whole check stops.
                        db_settings.is_case_sensitive = (settings[0].description.ToString().Length > 0) && (bool.Parse(settings[0].description));
                    }
                    settings = set_reader.FindBySourceIDSettingName(dl_tran, rule.source_id, "ExternalDataIgnoreWhitespace");
                    if (settings.Length > 0)
                    {
                        // Here an empty value keeps the option on: an empty string gives true,
                        // "False" gives false, "TRUE" gives true.
                        db_settings.ignore_whitespace = (settings[0].description.ToString().Length <= 0 || (bool.Parse(settings[0].description)));
                    }
                    settings = set_reader.FindBySourceIDSettingName(dl_tran, rule.source_id, "ExternalDataMatchManufacturer");
                    if (settings.Length > 0)
                    {
                        db_settings.match_manufacturer = (settings[0].description.ToString().Length <= 0 || (bool.Parse(settings[0].description)));
                    }
                    settings = set_reader.FindBySourceIDSettingName(dl_tran, rule.source_id, "ExternalDataMatchVersion");
                    if (settings.Length > 0)
                    {
                        db_settings.match_version = (settings[0].description.ToString().Length <= 0 || (bool.Parse(settings[0].description)));
                    }

                    // db_settings is a struct, so the finished copy must be written back or the
                    // dictionary would keep the defaults stored earlier.
                    sources_settings[rule.source_id] = db_settings;
                }
            }

            // Sources 3 and 7 give "3,7", which is spliced unquoted into the IN (...) lists of the
            // queries below.
            string source_id_str = string.Join(",", source_ids_strings.ToArray());

            // do we need to regenerate - this is the control mechanism so a product can regenerate its external data
            DbDataAdapter adapter = bol_tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();

            // ok, if so run the queries
            bool regen = false;

            // Commits whatever the caller had open so that each settings step below can run in its
            // own short transaction.
            dl_tran.CommitTran();

            // look up setting if we should
            prod_setting s = new prod_setting();
            s.setting = "Regenerate External Data";
            dl_tran.BeginTran(false);

            // A null result means the "Regenerate External Data" setting has never been created.
            prod_setting s_look = s.FindBySetting(dl_tran);
            dl_tran.CommitTran();

            // First run: regeneration is forced, the setting is created, and a product value of
            // FALSE is stored, so later runs regenerate only when that value is set to TRUE.
            if (s_look == null)
            {
                dl_tran.BeginTran(false);
                regen = true;

                // create it 
                s.Create(dl_tran);

                dl_tran.CommitTran();
                dl_tran.BeginTran(false);

                prod_product_setting new_setting = new prod_product_setting();
                new_setting.setting_id = s.setting_id;
                new_setting.value = "FALSE";
                new_setting.Create(dl_tran);

                dl_tran.CommitTran();
                // created
            }
            else
            {
                // read it
                dl_tran.BeginTran(false);
                // The stored value is looked up for the ASM product by the setting's key_id.
                prod_product_setting reg_setting = prod_product_setting.FindBySettingID(dl_tran, prod_product.ASM(dl_tran), s_look.key_id);

                dl_tran.CommitTran();

                if (reg_setting != null)
                {
                    // check if its a forced regeneration
                    if (reg_setting.value.ToUpper() == "TRUE")
                    {
                        regen = true;
                        reg_setting.value = "FALSE";
                    }
                    else
                    {
                        reg_setting.value = "FALSE"; // clear out the "FORCED REGENERATION ID"
                        regen = false;
                    }

                    dl_tran.BeginTran(false);

                    reg_setting.Update(dl_tran);
                    dl_tran.CommitTran();
                }
                else
                {
                    // for some reason this variable hadnt been set so create it
                    regen = true;

                    dl_tran.BeginTran(false);
                    reg_setting = new prod_product_setting();
                    reg_setting.product_id = prod_product.ASM(dl_tran);
                    reg_setting.setting_id = s_look.setting_id;
                    reg_setting.value = "FALSE";
                    reg_setting.Create(dl_tran);
                    dl_tran.CommitTran();
                }
            }

            // Closes the settings work before the raw SQL steps, each of which opens and commits
            // its own long transaction.
            bol_tran.CommitTran();

            if (regen)
            {
                // drop and recreate the tables
                bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
                // Drops the six working tables and empties the source/app map rather than dropping
                // it, so every requested application counts as unmatched in the lookup below.
                bol_tran.DBL_Transaction.Cmd.CommandText = @"
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatafilematchcount]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatafilematchcount] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdata]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdata] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatarowidsshallow]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatarowidsshallow] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatarowidsdeep]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatarowidsdeep] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchraw]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimmatchraw] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchresults]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimmatchresults] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DELETE FROM [dbo].[shim_source_app_map] END
                                                        ";
                bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                // The transaction's single command object serves every raw SQL step, so
                // CommandText and CommandType are set again before each execution.
                bol_tran.DBL_Transaction.Cmd.ExecuteNonQuery();
                bol_tran.CommitTran();
            }

            // always ensure this table exists
            bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
            // The map table records which source, application and rule module triples have already
            // been matched; it must exist before the lookup that follows.
            bol_tran.DBL_Transaction.Cmd.CommandText = @"
                                                        IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN CREATE TABLE [dbo].[shim_source_app_map] (source_id INT NOT NULL, application_id INT NOT NULL, rule_module_identifier NVARCHAR(255) NOT NULL) END
                                                    ";
            bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            bol_tran.DBL_Transaction.Cmd.ExecuteNonQuery();
            bol_tran.CommitTran();

            // Starts as the full requested id list; it is narrowed to the unmatched ids further
            // down unless this run regenerates.
            string app_ids_missing = asm_application.BuildAppIDString(app_ids);

            // The identifier is quote-escaped through EscapeSqlLiteral; the source ids are
            // integers formatted by this code.
            string ids_missing_check = @"IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shim_source_app_map]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN SELECT DISTINCT application_id FROM [dbo].[shim_source_app_map] where source_id IN  ({SOURCE_ID}) AND rule_module_identifier = '{RULE_MODULE_IDENTIFIER}' END";
            ids_missing_check = ids_missing_check.Replace("{SOURCE_ID}", source_id_str);
            ids_missing_check = ids_missing_check.Replace("{RULE_MODULE_IDENTIFIER}", EscapeSqlLiteral(rule_module_identifier));

            bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
            bol_tran.DBL_Transaction.Cmd.CommandText = ids_missing_check;
            bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            Dictionary<int, bool> app_ids_checked_map = new Dictionary<int,bool>();
            using (DbDataReader rdr = bol_tran.DBL_Transaction.Cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    // Dictionary.Add would throw on a repeated id, but DISTINCT in the query
                    // returns each id once.
                    app_ids_checked_map.Add(rdr.GetInt32(0), true);
                }
                rdr.Close();
            }

            bol_tran.CommitTran();

            List<int> ids_missing = new List<int>();

            // Example: requested ids 1, 2 and 3 with 2 already mapped give ids_missing = 1, 3.
            foreach (int id in app_ids)
            {
                if (!app_ids_checked_map.ContainsKey(id))
                {
                    ids_missing.Add(id);
                }
            }

            // restrict this to only the missing ids - unless we are doing a regen then go all because we are clearing all
            if (!regen && ids_missing.Count != 0)
            {
                // Narrowing happens only when not regenerating; after a regeneration the map was
                // emptied, so the full requested list is already the missing list.
                app_ids_missing = asm_application.BuildAppIDString(ids_missing);
            }

            // Matching SQL runs only when regenerating or when some requested app has no map
            // entry; otherwise the result queries below read what earlier runs left in the match
            // tables.
            if (regen || ids_missing.Count != 0)
            {
                bool all_apps = false;

                // When the missing count equals asm_application.Count(dl_tran), all_apps is set
                // and GetMatches leaves out the #app_id_list join, so the batches are not filtered
                // by id.
                if (ids_missing.Count == asm_application.Count(dl_tran))
                {
                    all_apps = true;
                }

                // clear out the working tables before matching again
                bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
                // Only the four intermediate tables are dropped here; shimmatchraw,
                // shimmatchresults and the map survive, so matches for other applications stay in
                // place on a partial rerun.
                bol_tran.DBL_Transaction.Cmd.CommandText = @"
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatafilematchcount]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatafilematchcount] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdata]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdata] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatarowidsshallow]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatarowidsshallow] END 
                                                            IF EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimdatarowidsdeep]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN DROP TABLE [dbo].[shimdatarowidsdeep] END 
                                                        ";
                bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                bol_tran.DBL_Transaction.Cmd.ExecuteNonQuery();
                bol_tran.CommitTran();

                // remove the system journal entries of the applications we are about to match
                bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
                // Scoped by the current app id string (the missing ids unless regenerating), the
                // source id list and this rule module.
                asm_compatibility_comment.CleanSystemEntries(bol_tran.DBL_Transaction, app_ids_missing, source_id_str, rule_module_identifier);
                bol_tran.CommitTran();

                // The prepare query is an embedded SQL resource with {APP_IDS}, {SOURCE_ID} and
                // {RULE_MODULE_IDENTIFIER} placeholders; its first result table supplies the
                // row_id, tag, source_id, deepmatch, name, target_value, target_column and datum
                // columns that GetMatches reads.
                string select_prepare_query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppExternalShimDataPrepareQuery.sql");
                select_prepare_query = select_prepare_query.Replace("{APP_IDS}", app_ids_missing);
                select_prepare_query = select_prepare_query.Replace("{SOURCE_ID}", source_id_str);
                select_prepare_query = select_prepare_query.Replace("{RULE_MODULE_IDENTIFIER}", rule_module_identifier);

                bol_tran.BeginTran(Transaction.TransactionLengthEnum.VeryLong);
                bol_tran.DBL_Transaction.Cmd.CommandText = select_prepare_query;
                bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                adapter.SelectCommand = bol_tran.DBL_Transaction.Cmd;

                DataSet dataprepare = new DataSet();
                adapter.Fill(dataprepare);

                bol_tran.CommitTran();

                // The batch size of 50 is counted in input rows, not groups: a new batch starts at
                // the first group boundary that falls on a row index divisible by 50.
                StringBuilder[] strings = GetMatches(dataprepare.Tables[0], 50, sources_settings, all_apps);

                List<Thread> threads = new List<Thread>();
                List<QUERYTHREADDATA> queries = new List<QUERYTHREADDATA>();


                foreach (StringBuilder matches in strings)
                {
                    QUERYTHREADDATA p = new QUERYTHREADDATA();
                    // Every batch first creates and fills a #app_id_list temp table from the id
                    // string through fn_id_list_to_table; the joins that GetMatches adds refer to
                    // this table.
                    p.query = 

                        "-- populate table variable with app_ids\n" +

                        "CREATE TABLE #app_id_list (id INT)\n" +
                        "INSERT INTO #app_id_list\n" +
                        "SELECT id FROM dbo.fn_id_list_to_table('{APP_IDS}')\n\n" +

                        matches.ToString();
                    
                    p.query = p.query.Replace("{APP_IDS}", app_ids_missing);
                    // Each thread gets its own data-layer Transaction constructed from dl_tran.
                    p.tran = new DataLayer.BaseLayer.Transaction(dl_tran);

                    queries.Add(p);

                    ParameterizedThreadStart start = new ParameterizedThreadStart(RunQuery);

                    threads.Add(new Thread(start));
                    // RunQuery keeps exceptions inside the thread and stores them in p.error for
                    // the join loop below.
                    threads[threads.Count - 1].Start(p);

                    // Starts are staggered one second apart; only the first batch carries the
                    // CREATE TABLE guard for shimmatchraw.
                    System.Threading.Thread.Sleep(1000);
                }

                // Joins in start order and rethrows the first recorded error it finds; threads
                // after that one are not joined before the exception leaves this method.
                for (int i = 0; i < threads.Count; i++)
                {
                    threads[i].Join();

                    if (queries[i].error != null)
                    {
                        throw queries[i].error;
                    }
                }
            }

            // The result queries run whether or not matching was needed in this call.
            string select_query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppExternalShimDataQuery.sql");
            bol_tran.BeginTran(Transaction.TransactionLengthEnum.VeryLong);
            bol_tran.DBL_Transaction.Cmd.CommandText = select_query;
            bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = bol_tran.DBL_Transaction.Cmd;

            DataSet data = new DataSet();

            adapter.Fill(data);

            bol_tran.CommitTran();

            select_query = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries.AppExternalShimDataQueryImpl.sql");

            bol_tran.BeginTran(Transaction.TransactionLengthEnum.VeryLong);
            // Only {SOURCE_ID} is substituted in this second query.
            bol_tran.DBL_Transaction.Cmd.CommandText = select_query.Replace("{SOURCE_ID}", source_id_str);
            bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = bol_tran.DBL_Transaction.Cmd;

            // Both Fill calls use the adapter's default table mapping, so these rows are added to
            // the table created by the first Fill and Tables[0] below holds both result sets.
            adapter.Fill(data);

            bol_tran.CommitTran();

            // load the matches

            DataTable dt = data.Tables[0];

            ExtDataMatch e;

            // Rows are filtered twice, by source id text and then by requested transient app id;
            // only rows passing both lead to journal work.
            foreach (DataRow dr in dt.Rows)
            {
                // ignore sources that are not specified in our list from the databse - should not happen but solves
                // the issue of the core engine shim match set containing other matches not related to this rule module
                if (!source_ids_strings.Contains(dr["source_id"].ToString()))
                {
                    continue;
                }
                else
                {
                    e = new ExtDataMatch();
                    // int.Parse throws on an empty or non-numeric application_id, which stops the
                    // whole loop.
                    e.applicationID = int.Parse(dr["application_id"].ToString());

                    // Only do the app apprag if the incoming app is in the map table otherwise we will
                    // be getting matches that we havent requested and overwriting their shim status
                    if (app_ids.Contains(e.applicationID))
                    {
                        e.source_id = int.Parse(dr["source_id"].ToString());
                        e.application = dr["product_name"].ToString();
                        e.binProductVersion = dr["product_version"].ToString();
                        e.manufacturer = dr["manufacturer"].ToString();
                        e.matchingFileName = dr["long_filename"].ToString();
                        e.matchingFilesXML = "";
                        e.matchingFileVersion = dr["file_version"].ToString();
                        // productID is fixed at -1 because the result rows carry no product id.
                        e.productID = -1;
                        e.productVersion = dr["product_version"].ToString();
                        e.moreInfo = dr["moreinfo"].ToString();
                        // The ragstatus text is kept twice: as a code for FileAppRAG and verbatim
                        // for the deep-match journal description.
                        e.rag = GetNumericRAGStatus(dr["ragstatus"].ToString());
                        e.ragstring = dr["ragstatus"].ToString();
                        e.rawData = dr["description"].ToString();
                        e.statusComment = dr["comment"].ToString();
                        e.statusDescription = dr["description"].ToString();
                        e.stickyApplicationID = int.Parse(dr["sticky_application_id"].ToString());
                        e.upToBinProductVersion = dr["product_version"].ToString();
                        e.version = dr["product_version"].ToString();
                        // Only the exact text "1" counts as a deep match; "0", empty or any other
                        // value gives a name-based match.
                        e.deepMatch = (dr["deepmatch"].ToString() == "1");

                        // set notes according to the match type
                        if (e.deepMatch)
                        {
                            // e is new for every row, so notes is always empty here and starts
                            // from comment and description. Example: comment "Works", description
                            // "Tested", file a.dll version 1.0 and moreinfo "ok" give "Works.
                            // Tested:\n FILE MATCH[a.dll,1.0]: ok".
                            if (e.notes == null || e.notes == "")
                            {
                                e.notes = dr["comment"].ToString() + ". " + dr["description"].ToString() + ":";
                            }
                            e.notes = e.notes + "\n FILE MATCH[" +
                                                    dr["long_filename"].ToString() + "," +
                                                    dr["file_version"].ToString() + "]: " +
                                                    dr["moreinfo"].ToString();
                        }
                        else
                        {
                            // patch the match with name manu and version settings
                            e.notes = dr["comment"].ToString() + " " + dr["moreinfo"].ToString();
                        }
                        // Each call opens and commits its own transaction on dl_tran; its result
                        // is always false and is not used here.
                        CheckCurrentJournal(dl_tran, e, sticky_app_rag, rule_module_identifier,
                                            sources_settings, e.deepMatch);
                    }
                }
            }

            // Leaves a new long transaction open for the caller, since every step above committed
            // its own.
            bol_tran.BeginTran(Transaction.TransactionLengthEnum.Long);
        }

        /// <summary>
        /// Builds one SQL condition for a criterion; data is quote-escaped but target and column go
        /// in as given. Branch order matters: a backslash in a long_filename value makes a path
        /// match, a version column always compares through asm_version_to_int, and only after those
        /// does a '*' switch to LIKE.
        /// </summary>
        private static string CreateClause(string target, string column, string data)
        {
            string clause = "";

            if (data.Contains("\\") && column == "long_filename")
            {
                // path match
                data = data.Replace("..\\", "");

                // The path branch ignores target and matches anywhere in msi_file.target_path:
                // "..\bin\a.dll" loses every "..\" and becomes "msi_file.target_path like
                // '%bin\a.dll%' ".
                clause = "msi_file.target_path like '%" + EscapeSqlLiteral(data.Trim()) + "%' ";
            }
            else if (column == "version")
            {
                // Compares the function result on the column with the raw datum text: target t,
                // column version and datum 1.2 give "[dbo].[asm_version_to_int](t.version) = '1.2'
                // ".
                clause = "[dbo].[asm_version_to_int](" + target.Trim() + "." + column.Trim() + ") = '" +
                    EscapeSqlLiteral(data.Trim()) + "' ";
            }
            else if (data.Contains("*"))
            {
                // '*' becomes the LIKE wildcard and literal underscores are bracketed so LIKE does
                // not read them as single-character wildcards: "app_*" becomes "app[_]%".
                data = data.Replace("*", "%");
                data = data.Replace("_", "[_]");

                clause = target.Trim() + "." + column.Trim() + " like '" + EscapeSqlLiteral(data.Trim()) + "' ";
            }
            else
            {
                // With no wildcard the match is exact after trimming: target t, column name and
                // datum " abc " give "t.name = 'abc' ".
                clause = target.Trim() + "." + column.Trim() + " = '" + EscapeSqlLiteral(data.Trim()) + "' ";
            }

            return clause;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a quoted SQL literal: it's becomes
        /// it''s; null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
            {
                return value;
            }

            return value.Replace("'", "''");
        }

        /// <summary>
        /// Consecutive rows with the same row_id and tag form one SELECT from StartSQL, whose
        /// placeholders and conditions are filled from each row's name, target and datum. Groups
        /// are joined with UNION and split into separate INSERT batches. Rows must arrive ordered
        /// by row_id and tag, because a group boundary is found only by comparing each row with the
        /// one before it.
        /// </summary>
        private static StringBuilder[] GetMatches(DataTable shimdata, int batchsize,
                                                    Dictionary<int, SOURCE_SETTINGS> source_settings, bool all_apps)
        {
            List<System.Text.StringBuilder> output = new List<System.Text.StringBuilder>();

            StringBuilder build = new StringBuilder();

            string clause = "";
            int current_row_id = 0, current_tag = 0, row_id = 0, tag = 0;
            int source_id = 0;
            StringBuilder rule_fire = new StringBuilder();

            // No rows give an empty array, so CheckExtDataSource starts no threads.
            if (shimdata.Rows.Count <= 0)
            {
                return output.ToArray();
            }

            current_row_id = int.Parse(shimdata.Rows[0]["row_id"].ToString());
            // A null tag counts as tag 1, both here and for every later row.
            current_tag = shimdata.Rows[0]["tag"] == System.DBNull.Value ? 1 : int.Parse(shimdata.Rows[0]["tag"].ToString());
            source_id = int.Parse(shimdata.Rows[0]["source_id"].ToString());
            if (shimdata.Rows[0]["tag"] == System.DBNull.Value)
            {
                tag = 1;
            }
            else
            {
                tag = int.Parse(shimdata.Rows[0]["tag"].ToString());
            }

            bool deepMatch = shimdata.Rows[0]["deepmatch"].ToString() == "1";
            // The first SELECT carries the CREATE TABLE guard for shimmatchraw and an INSERT
            // header.
            rule_fire = StartSQL(current_row_id, current_tag, source_id, true, true, true, deepMatch);


            int i = 0, parts = 1;

            int num_per_batch = shimdata.Rows.Count / parts;
            // Lets only the first generic criterion of a deep group open with WHERE; it is reset
            // at every group boundary.
            bool applicationclause = true;
            // ok now build the queries

            foreach (DataRow dr in shimdata.Rows)
            {
                try
                {
                    row_id = int.Parse(dr["row_id"].ToString());
                    source_id = int.Parse(dr["source_id"].ToString());

                    deepMatch = dr["deepmatch"].ToString() == "1";

                    if (dr["tag"] == System.DBNull.Value)
                    {
                        tag = 1;
                    }
                    else
                    {
                        tag = int.Parse(dr["tag"].ToString());
                    }

                    // find the match fire (thats the first indicator Id/Tag here) run the sql for first X matches
                    if (current_row_id != row_id || current_tag != tag)
                    {
                        // new block
                        rule_fire = RemoveTrailingFilter(rule_fire);

                        // Closes the finished group: its dangling WHERE or AND was trimmed just
                        // before this.
                        rule_fire.Append("\n");

                        if (i > num_per_batch)
                        {
                            break;
                        }

                        // CleanSQL removes the placeholders the group never filled before the
                        // group text joins the current batch.
                        build.Append(CleanSQL(rule_fire.ToString()));

                        // i is the index of the row that starts the new group. With batchsize 50,
                        // groups starting at rows 3 and 20 are joined by UNION into the current
                        // batch, while a group starting at row 50 closes the batch and opens the
                        // next one with a fresh INSERT header.
                        if (i % batchsize == 0)
                        {
                            output.Add(build);
                            build = new StringBuilder();

                            // new match insert
                            rule_fire = StartSQL(row_id, tag, source_id, false, false, true, deepMatch);
                            
                        }
                        else
                        {
                            rule_fire = StartSQL(row_id, tag, source_id, false, true, false, deepMatch);
                        }



                        current_row_id = row_id;
                        current_tag = tag;
                        applicationclause = true;
                    }

                    // Rows are dispatched by criterion name first, then by target table and
                    // column; anything that matches no branch falls through to a generic condition
                    // appended to the SELECT.
                    if (dr["name"].ToString() == "Matching File Name")
                    {
                        // Fills the filename slot that follows the asm_fileinfo join; unless all
                        // apps are targeted, an #app_id_list join is added once per group.
                        clause = " AND " + CreateClause(dr["target_value"].ToString(), dr["target_column"].ToString(), dr["datum"].ToString());

                        if (!all_apps)
                        {
                            if (clause.Contains("WHERE"))
                            {
                                if (!rule_fire.ToString().Contains("#app_id_list"))
                                {
                                    rule_fire.Append("\nINNER JOIN #app_id_list ON " + dr["target_value"].ToString() + ".application_id = #app_id_list.id");
                                }
                            }
                            else
                            {
                                // If we are already srinkg the app name clause make sure we reference the app id list
                                if (!clause.ToString().Contains("#app_id_list") && !rule_fire.ToString().Contains("#app_id_list"))
                                {
                                    clause = clause + "\nINNER JOIN #app_id_list ON " + dr["target_value"].ToString() + ".application_id = #app_id_list.id";
                                }
                            }
                        }

                        // The replacement carries no placeholder, so only the first filename
                        // criterion of a group is placed.
                        rule_fire.Replace("{FILENAME_CLAUSE}", clause);
                    }
                    else if (dr["name"].ToString() == "Matching File UpTo Bin File Version" ||
                        dr["name"].ToString() == "Matching File Bin File Version" ||
                        dr["name"].ToString() == "Matching File UpTo Bin Product Version" ||
                        dr["name"].ToString() == "Matching File Bin Product Version" )
                    {
                        StringBuilder build1 = new StringBuilder();

                        if (IsDataClean(dr["datum"].ToString()))
                        {
                            build1.Append("AND [dbo].[asm_version_to_int](");
                            build1.Append(dr["target_value"].ToString().Trim());
                            build1.Append(".");
                            build1.Append(dr["target_column"].ToString().Trim());
                            build1.Append(")");

                            // UpTo names produce <= and the others =: datum 2.0 on an UpTo row
                            // gives "AND [dbo].[asm_version_to_int](t.c)<='2.0'".
                            if (dr["name"].ToString() == "Matching File UpTo Bin File Version" |
                                dr["name"].ToString() == "Matching File UpTo Bin Product Version")
                            {
                                build1.Append("<");
                            }

                            build1.Append("=");
                            // Appends a fresh {FILEINFO_CLAUSE} after the condition so a later
                            // criterion of the same group can chain onto this slot.
                            build1.Append("'" + EscapeSqlLiteral(dr["datum"].ToString()) + "'  {FILEINFO_CLAUSE} ");

                            clause = build1.ToString();
                        }
                        else
                        {
                            clause = "";
                        }

                        rule_fire.Replace("{FILEINFO_CLAUSE}", clause);
                    }
                    else if (dr["name"].ToString() == "Matching File Version")
                    {
                        StringBuilder build1 = new StringBuilder();

                        if (IsDataClean(dr["datum"].ToString()))
                        {
                            build1.Append("AND [dbo].[asm_version_to_int](");
                            build1.Append(dr["target_value"].ToString().Trim());
                            build1.Append(".");
                            build1.Append(dr["target_column"].ToString().Trim());
                            build1.Append(")");
                            build1.Append("=");

                            // Unlike the bin version branch, both sides go through
                            // asm_version_to_int here.
                            build1.Append("[dbo].[asm_version_to_int]('");
                            build1.Append(EscapeSqlLiteral(dr["datum"].ToString()));
                            build1.Append("') {FILEINFO_CLAUSE}");

                            clause = build1.ToString();
                        }
                        else
                        {
                            clause = "";
                        }

                        rule_fire.Replace("{FILEINFO_CLAUSE}", clause);
                    }
                    else if (dr["target_value"].ToString() == "asm_application" &&
                        dr["target_column"].ToString() == "product_name" &&
                        deepMatch == false)
                    {
                        // Name matching applies only to non-deep groups and is a contains-LIKE:
                        // "Office" gives "asm_application.product_name LIKE '%Office%'".
                        StringBuilder build1 = new StringBuilder();

                        build1.Append(dr["target_value"].ToString().Trim());
                        build1.Append(".");
                        build1.Append(dr["target_column"].ToString().Trim());
                        build1.Append(" LIKE '%");
                        build1.Append(EscapeSqlLiteral(dr["datum"].ToString()));
                        build1.Append("%'");

                        rule_fire.Replace("{APPLICATION_NAME}", build1.ToString());
                    }
                    else if (dr["target_value"].ToString() == "asm_application" &&
                        dr["target_column"].ToString() == "manufacturer" &&
                        deepMatch == false)
                    {
                        // With match_manufacturer off the placeholder stays, and CleanSQL removes
                        // "AND {MANUFACTURER}" from the group.
                        if (source_settings[source_id].match_manufacturer)
                        {
                            StringBuilder build1 = new StringBuilder();

                            build1.Append(dr["target_value"].ToString().Trim());
                            build1.Append(".");
                            build1.Append(dr["target_column"].ToString().Trim());
                            build1.Append(" LIKE '%");
                            build1.Append(EscapeSqlLiteral(dr["datum"].ToString()));
                            build1.Append("%'");

                            rule_fire.Replace("{MANUFACTURER}", build1.ToString());
                        }
                    }
                    else if (dr["target_value"].ToString() == "asm_application" &&
                        dr["target_column"].ToString() == "version" &&
                        deepMatch == false)
                    {
                        if (source_settings[source_id].match_version)
                        {
                            StringBuilder build1 = new StringBuilder();

                            if (IsDataClean(dr["datum"].ToString()))
                            {
                                build1.Append(dr["target_value"].ToString().Trim());
                                build1.Append(".");
                                build1.Append(dr["target_column"].ToString().Trim());

                                string version_string = dr["datum"].ToString();
                                version_string = version_string.Trim();
                                // Exactly three dot-separated parts not ending in a dot give
                                // equality; anything else gives a prefix LIKE. "1.2.3" gives =
                                // '1.2.3', "1.2" gives LIKE '1.2.%', and "1.2." (three parts,
                                // trailing dot) gives LIKE '1.2..%'.
                                int version_components = version_string.Split(new char[] { '.' }).Length;

                                if (version_components == 3 && !version_string.EndsWith("."))
                                {
                                    build1.Append(" = '");
                                    build1.Append(EscapeSqlLiteral(version_string));
                                    build1.Append("'");

                                    rule_fire.Replace("{VERSION}", build1.ToString());
                                }
                                else if (version_components > 0)
                                {
                                    build1.Append(" LIKE '");
                                    build1.Append(EscapeSqlLiteral(version_string));
                                    build1.Append(".%'");

                                    rule_fire.Replace("{VERSION}", build1.ToString());
                                }
                                else if (version_components == 0)
                                {
                                }
                            }
                        }
                    }
                    else if (dr["target_value"].ToString() == "asm_fileinfo_version_strings")
                    {
                        // Version-string criteria chain through {FILEINFO_CLAUSE} like the version
                        // branches, each adding " AND " plus a CreateClause condition and a new
                        // placeholder.
                        clause = " AND " + CreateClause(dr["target_value"].ToString(), dr["target_column"].ToString(), dr["datum"].ToString());
                        clause = clause + " {FILEINFO_CLAUSE}  ";

                        rule_fire.Replace("{FILEINFO_CLAUSE}", clause);
                    }
                    else if (dr["target_value"].ToString() == "asm_nt_header")
                    {
                        // NT header criteria chain the same way through their own {NT_HEADER}
                        // slot.
                        clause = " AND " + CreateClause(dr["target_value"].ToString(), dr["target_column"].ToString(), dr["datum"].ToString());
                        clause = clause + " {NT_HEADER}  ";

                        rule_fire.Replace("{NT_HEADER}", clause);
                    }
                    else
                    {
                        // In a deep group the first generic criterion after a boundary is prefixed
                        // with WHERE; non-deep groups already have WHERE in their template.
                        if (applicationclause && deepMatch != false)
                        {
                            applicationclause = false;
                            clause = " WHERE ";
                        }
                        else
                        {
                            clause = "";
                        }


                        clause = clause + CreateClause(dr["target_value"].ToString(), dr["target_column"].ToString(), dr["datum"].ToString());

                        if (!all_apps)
                        {
                            if (clause.Contains("WHERE"))
                            {
                                // When the clause opens a WHERE, the #app_id_list join is appended
                                // to the SELECT before the clause so the join stays ahead of
                                // WHERE; otherwise it is appended after the clause.
                                if (!rule_fire.ToString().Contains("#app_id_list"))
                                {
                                    rule_fire.Append("\nINNER JOIN #app_id_list ON " + dr["target_value"].ToString() + ".application_id = #app_id_list.id");
                                }
                            }
                            else
                            {
                                // If we are already srinkg the app name clause make sure we reference the app id list
                                if (!clause.ToString().Contains("#app_id_list") && !rule_fire.ToString().Contains("#app_id_list"))
                                {
                                    clause = clause + "\nINNER JOIN #app_id_list ON " + dr["target_value"].ToString() + ".application_id = #app_id_list.id";
                                }
                            }
                        }

                        rule_fire.Append(clause);
                    }
                }
                catch (Exception e)
                {
                    string message = e.Message;
                }

                i++;
            }

            // The last group has no following boundary, so it is closed here, and the current
            // batch is always added to the output even if it holds only this group.
            rule_fire = RemoveTrailingFilter(rule_fire);

            build.Append(CleanSQL(rule_fire.ToString()));

            output.Add(build);

            return output.ToArray();
        }

        /// <summary>
        /// Removes placeholder text a group never filled so the SQL can run. Each step searches for
        /// exact text, including the spacing and the newline written before each join slot.
        /// </summary>
        private static string CleanSQL(string comp)
        {
            // Unfilled manufacturer and version conditions go together with their leading AND:
            // "WHERE n LIKE '%a%' AND {MANUFACTURER} AND {VERSION}" becomes "WHERE n LIKE '%a%'
            // ".
            if (comp.Contains("AND {MANUFACTURER}"))
            {
                comp = comp.Replace("AND {MANUFACTURER}","");
            }

            if (comp.Contains("AND {VERSION}"))
            {
                comp = comp.Replace("AND {VERSION}", "");
            }

            if (comp.Contains("{APPLICATION_CLAUSE}"))
            {
                comp = comp.Replace("{APPLICATION_CLAUSE}", "");
            }

            // The asm_fileinfo join text is removed only when all three join-and-slot sequences
            // that depend on it appear together, still unfilled.
            if (comp.Contains("INNER JOIN asm_fileinfo ON msi_file.file_hash = asm_fileinfo.hash \n{FILENAME_CLAUSE}")
                && 
                comp.Contains("INNER JOIN asm_fileinfo_version_strings ON asm_fileinfo.fileinfo_id = asm_fileinfo_version_strings.fileinfo_id \n{FILEINFO_CLAUSE}")
                &&
                comp.Contains("INNER JOIN asm_nt_header ON asm_fileinfo.fileinfo_id = asm_nt_header.fileinfo_id \n{NT_HEADER}"))
            {
                comp = comp.Replace("INNER JOIN asm_fileinfo ON msi_file.file_hash = asm_fileinfo.hash", "");
            }
            // A version-strings join whose slot is still unfilled is removed along with its
            // placeholder.
            if (comp.Contains("INNER JOIN asm_fileinfo_version_strings ON asm_fileinfo.fileinfo_id = asm_fileinfo_version_strings.fileinfo_id \n{FILEINFO_CLAUSE}"))
            {
                comp = comp.Replace("INNER JOIN asm_fileinfo_version_strings ON asm_fileinfo.fileinfo_id = asm_fileinfo_version_strings.fileinfo_id \n{FILEINFO_CLAUSE}", "");
                comp = comp.Replace("{FILEINFO_CLAUSE}", "");
            }
            if (comp.Contains("INNER JOIN asm_nt_header ON asm_fileinfo.fileinfo_id = asm_nt_header.fileinfo_id \n{NT_HEADER}"))
            {
                comp = comp.Replace("INNER JOIN asm_nt_header ON asm_fileinfo.fileinfo_id = asm_nt_header.fileinfo_id \n{NT_HEADER}", "");
                comp = comp.Replace("{NT_HEADER}", "");
            }
            // Any remaining placeholders, including the trailing copies left after chaining,
            // become empty text.
            if (comp.Contains("{FILEINFO_CLAUSE}"))
            {
                comp = comp.Replace("{FILEINFO_CLAUSE}", "");
            }
            if (comp.Contains("{NT_HEADER}"))
            {
                comp = comp.Replace("{NT_HEADER}", "");
            }

            if (comp.Contains("{FILENAME_CLAUSE}"))
            {
                comp = comp.Replace("{FILENAME_CLAUSE}", "");
            }


            return comp;
        }

        /// <summary>
        /// This is where we perform the single most important task of this rule module - apply
        /// the results of the shimming into the database as "Journal" records so the end user
        /// can decide whether or not to accept the RAG status of the shim
        /// </summary>
        private static bool CheckCurrentJournal(DataLayer.BaseLayer.Transaction tran, ExtDataMatch ext_data_match, 
                                                    Dictionary<int, int> app_rag,
                                                    string rule_module_identifier,
                                                    Dictionary<int, SOURCE_SETTINGS> sources_settings,
                                                    bool deepMatch)
        {
            asm_rule_module rule_module;

            // Every exit path commits this transaction, including the early returns.
            tran.BeginTran(true);

            // defaults

            asm_rule_module rule_module_reader = new asm_rule_module();
            rule_module_reader.identifier = rule_module_identifier;

            // Only the first rule module found for the identifier is used; finding none means no
            // journal is written.
            asm_rule_module[] rule_modules = rule_module_reader.FindByIdentifier(tran);
            
            if (rule_modules.Length > 0)
            {
                rule_module = rule_modules[0];
            }
            else
            {
                tran.CommitTran();

                return false;
            }

            // Skips matches whose sticky application was not requested or whose requested RAG is
            // -1.
            if (!(app_rag.ContainsKey(ext_data_match.stickyApplicationID)))
            {
                tran.CommitTran(); 

                return false;
            }

            if (app_rag.ContainsKey(ext_data_match.stickyApplicationID) && app_rag[ext_data_match.stickyApplicationID] == -1)
            {
                tran.CommitTran(); 

                return false;
            }
            
            // Get the data source object to get the DISPLAY NAME we want
            data_source ds = new data_source();
            ds.source_id = ext_data_match.source_id;
            // The first lookup result supplies publisher and name for the journal text.
            ds = ds.Lookup(tran)[0];

            asm_compatibility_comment acc = new asm_compatibility_comment();

            acc.sticky_application_id = ext_data_match.stickyApplicationID;
            acc.comment = ext_data_match.notes;
            acc.rule_module_id = rule_module.rule_module_id;
            acc.description = ds.publisher;


            if (acc.rag == -1)
            {
                Logger.Error("BAD RAG STATUS FOR JOURNAL : STICKY APP ID {0} - MODULE: {1}", acc.sticky_application_id, 
                                                                                             rule_module.rule_module_id.ToString());
                tran.CommitTran();
                return false;
            }

            // value packs the match RAG with the app RAG: app RAG 20 and a RED match (10) map 20
            // to 5 and give 11000 + 5 = 11005; rag gets NormalRAG of the raw app value, which for
            // 20 stays 20.
            acc.value = FileAppRAG(app_rag[acc.sticky_application_id], ext_data_match);
            acc.rag = NormalRAG(app_rag[acc.sticky_application_id]);

            // A match RAG outside 0, 5 and 10 gives -1 and is logged instead of journalled.
            if (acc.value == -1)
            {
                Logger.Error("BAD RAG VALUE FOR JOURNAL : STICKY APP ID {0} - MODULE: {1}", acc.sticky_application_id,
                                                                                               rule_module.rule_module_id.ToString());
                tran.CommitTran();

                return false;
            }

            // If this finder returns any comment, acc is switched to the first one and nothing
            // more is written in this call.
            asm_compatibility_comment[] rag_check = acc.FindByStickyIDDescRuleModuleID(tran);

            //properties for all the journal comments with the SAME sticky and ModuleID
            if (rag_check.Length > 0)
            {
                acc = rag_check[0];
            }
            else
            {
                // see if there is any other journals (if there are it means somethign has happend which we need to unset the "Requried to journal"                // in the asm_Compatibility_application entry
                bool systemRagStatus = false;
                bool userChangedRag = false;
                bool hasSystemJournal = false;

                // Otherwise the comments the second finder returns are scanned to set three flags
                // for CreateJournal.
                rag_check = acc.FindByStickyIDRuleModuleID(tran);

                if (rag_check.Length > 0)
                {
                    foreach (asm_compatibility_comment c in rag_check)
                    {
                        // hasSystemJournal: at least one comment was logged as "system".
                        if (string.Compare(c.login, "system") == 0)
                        {
                            hasSystemJournal = true;
                        }

                        // systemRagStatus: at least one comment's rag equals its value, compared
                        // as text.
                        if (c.rag.ToString().CompareTo(c.value.ToString()) == 0)
                        {
                            systemRagStatus = true;
                        }

                        // userChangedRag: at least one non-system comment has a rag that differs
                        // from its value; CreateJournal then leaves the compatibility application
                        // row alone.
                        if (c.rag.ToString().CompareTo(c.value.ToString()) != 0 && (string.Compare(c.login, "system") != 0))
                        {
                            userChangedRag = true;
                        }
                    }
                    // some other journal comments must have been made so update them                    
                    CreateJournal(tran, ext_data_match, acc, ds, systemRagStatus, userChangedRag, hasSystemJournal, 
                                    sources_settings, app_rag[acc.sticky_application_id], ext_data_match.deepMatch);
                }
                else
                {
                    // otherwise just make new                    
                    acc.sticky_application_id = ext_data_match.stickyApplicationID;
                    acc.comment = ext_data_match.notes;
                    acc.rule_module_id = rule_module.rule_module_id;
                    acc.description = ds.publisher;

                    // In this branch rag is the raw requested value rather than its NormalRAG: 30
                    // stays 30, while value becomes FileAppRAG(30, match), which for a RED match
                    // is 11010.
                    acc.rag = app_rag[acc.sticky_application_id];

                    acc.value = FileAppRAG(acc.rag, ext_data_match);

                    acc.login = "system";
                    acc.name = ds.name;
                    acc.source_id = ds.source_id;
                    // Creation times are stored in UTC.
                    acc.created = DateTime.Now.ToUniversalTime();

                    if (ext_data_match.deepMatch)
                    {
                        // Deep-match description: source name "Src", RAG text RED and file a.dll
                        // version 1.0 give "Src: RED MATCHED ON: [a.dll,1.0]".
                        acc.description = ds.name + ": " + ext_data_match.ragstring + " MATCHED ON: [" +
                                                                                    ext_data_match.matchingFileName + "," +
                                                                                    ext_data_match.matchingFileVersion + "]";
                    }
                    else
                    {
                        acc.description = "";
                        // The non-deep description lists the matched values and the source's
                        // match_version and match_manufacturer flags, which print as True or
                        // False.
                        acc.description = acc.description + "Application    " + ext_data_match.application + " = True" +
                                                            " :Version      " + ext_data_match.version + " = " + 
                                                                                sources_settings[ds.source_id].match_version +
                                                            " :Manufacturer " + ext_data_match.manufacturer + " = " +
                                                                                sources_settings[ds.source_id].match_manufacturer;

                    }

                    acc.source_id = ds.source_id;

                    acc.Create(tran);

                    // double check we haven't got this application registered already but missing the comment or something
                    asm_compatibility_application app_check = new asm_compatibility_application();
                    // The compatibility status id comes from the comment just created; a row the
                    // finder returns is kept as it is, otherwise this new one is created.
                    app_check.compatibility_status_id = acc.compatibility_comment_id;
                    app_check.rule_module_id = acc.rule_module_id;
                    app_check.sticky_application_id = acc.sticky_application_id;

                    asm_compatibility_application[] sci = app_check.FindByStickyModuleID(tran);
                    if (sci.Length > 0)
                    {
                        app_check = sci[0];
                    }
                    else
                    {
                        app_check.Create(tran);
                    }
                }
            }
            tran.CommitTran();

            // The result is false on every path.
            return false;
        }


        /// <summary>
        /// Turn standards string into integer representations
        /// </summary>
        private static int GetNumericRAGStatus(string status)
        {
            int rag_status = 0;

            // Comparison ignores case: "amber" gives 5, "Per App" gives 0 like green, and empty or
            // unknown text gives -1.
            switch (status.ToUpper())
            {
                case "GREEN":
                    rag_status = 0;
                    break;
                case "AMBER":
                    rag_status = 5;
                    break;
                case "RED":
                    rag_status = 10;
                    break;
                case "PER APP":
                    rag_status = 0;
                    break;
                default:
                    rag_status = -1;
                    break;
            }

            return rag_status;
        }

        /// <summary>
        /// Writes or updates the system journal comment for a match on an application that already
        /// has comments for this rule module. Unless a user has changed the RAG, it then updates or
        /// creates the compatibility application row. acc arrives holding the values
        /// CheckCurrentJournal set.
        /// </summary>
        private static void CreateJournal(DataLayer.BaseLayer.Transaction tran, ExtDataMatch ext_data_match,
                                            asm_compatibility_comment acc, data_source ds, bool journalEntry,
                                            bool userChangedRag, bool hasSystemJournal,
                                            Dictionary<int, SOURCE_SETTINGS> sources_settings, int rag, 
                                            bool deepMatch)
        {
            // The comment, which is the match notes, is saved first because acc may be replaced by
            // a stored row below, and these notes then overwrite that row's text.
            string origianlComment = acc.comment.ToString();

            if (deepMatch)
            {
                // Same description formats as the new-journal branch in CheckCurrentJournal, but
                // the settings are looked up by the match's source id.
                acc.description = ds.name + ": " + ext_data_match.ragstring + " MATCHED ON: [" +
                                                            ext_data_match.matchingFileName + "," +
                                                            ext_data_match.matchingFileVersion + "]";

                
            }
            else
            {
                acc.description = "";
                acc.description = acc.description + "Application    " + ext_data_match.application + " = True" +
                    " :Version      " + ext_data_match.version + " = " +
                                        sources_settings[ext_data_match.source_id].match_version +
                    " :Manufacturer " + ext_data_match.manufacturer + " = " +
                                        sources_settings[ext_data_match.source_id].match_manufacturer;
            }

            //properties for all the journal comments with the SAME sticky and ModuleID
            asm_compatibility_comment[] crag_check = acc.FindByStickyIDDescValueRuleModule(tran);

            // Becomes true when the finder returns a stored comment, in which case acc now refers
            // to that row.
            bool hasSystemJournalInComment = false;

            if (crag_check.Length > 0)
            {
                acc = crag_check[0];
                hasSystemJournalInComment = true;
            }
            
            // The RAG fields are recomputed from the raw app RAG, so a reused row gets the current
            // values.
            acc.value = FileAppRAG(rag, ext_data_match);
            acc.rag = NormalRAG(rag);

            acc.comment = origianlComment;
            acc.login = "system";
            acc.name = ds.publisher;
            acc.created = DateTime.Now.ToUniversalTime();
            acc.source_id = ds.source_id;
            // Update runs only when the application already had a system journal and the finder
            // matched a stored comment; in every other case Create is called on acc.
            if (hasSystemJournal && hasSystemJournalInComment == true)
            {
                acc.Update(tran);
            }
            else
            {
                acc.Create(tran);
            }
            // A user-changed RAG leaves the compatibility application row untouched.
            if (!userChangedRag)
            {
                asm_compatibility_application app_check = new asm_compatibility_application();
                app_check.rule_module_id = acc.rule_module_id;
                app_check.compatibility_status_id = acc.compatibility_comment_id;
                app_check.sticky_application_id = acc.sticky_application_id;
                asm_compatibility_application[] sci = app_check.FindByStickyModuleID(tran);
                if (sci.Length > 0)
                {
                    sci[0].Update(tran);
                }
                else
                {
                    app_check.Create(tran);
                }
            }
        }

        /// <summary>
        /// Thread entry for one batch: it runs the batch in its own transaction through
        /// RobustTransactionedTask, rolls back and rethrows inside the task on failure, and stores
        /// any exception that reaches this level in the batch's error field instead of letting it
        /// end the thread.
        /// </summary>
        private static void RunQuery(object o)
        {
            QUERYTHREADDATA p = (QUERYTHREADDATA)o;

            try
            {
                RobustTransactionedTask<int>.Perform(new RobustTransactionedTask<int>.Task(delegate(object[] parameters)
                {
                    QUERYTHREADDATA thread_data = (QUERYTHREADDATA)parameters[0];

                    try
                    {
                        thread_data.tran.BeginTran(true);
                        // The batch text already holds the #app_id_list setup ahead of the
                        // INSERTs, so one ExecuteNonQuery runs the whole batch.
                        thread_data.tran.Cmd.CommandText = thread_data.query.ToString();
                        thread_data.tran.Cmd.ExecuteNonQuery();
                        thread_data.tran.CommitTran();
                    }
                    catch
                    {
                        thread_data.tran.RollbackTran();

                        throw;
                    }

                    return 0;
                }), new object[] { p });
            }
            catch (Exception e)
            {
                p.error = e;
            }
        }

        private static bool IsDataClean(string data)
        {
            return true;
        }

        /// <summary>
        /// Starts one SELECT for a row_id and tag group. initialize adds the CREATE TABLE guard,
        /// prepend_union a leading UNION when not initializing, and prepend_insert the INSERT
        /// column list, which the SELECT columns follow in order. Example: StartSQL(7, 2, 3, false,
        /// true, false, false) gives " UNION \nSELECT 0 as deepmatch, 7 as row_id, 2 as tag,  NULL,
        /// asm_application.application_id,3\n FROM [dbo].[asm_application] WHERE {APPLICATION_NAME}
        /// AND {MANUFACTURER} AND {VERSION}".
        /// </summary>
        private static StringBuilder StartSQL(int rowId, int tag, int source_id, bool initialize, bool prepend_union, 
                                                bool prepend_insert, bool deepMatch)
        {
            StringBuilder sql = new StringBuilder();

            if (!initialize)
            {
                if (prepend_union)
                {
                    sql.Append(" UNION \n");
                }
            }
            else
            {
                sql.Append("IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = OBJECT_ID( '[dbo].[shimmatchraw]' ) and OBJECTPROPERTY( id, 'IsTable' ) = 1 ) BEGIN\n");

                sql.Append("CREATE TABLE [dbo].[shimmatchraw](");
                sql.Append("[deepmatch] [int],");
                sql.Append("[row_id] [int],");
                sql.Append("[tag] [int],");
                sql.Append("[file_id] [int],");
                sql.Append("[application_id] [int],");
                sql.Append("[source_id] [int]");

                sql.Append(")\n");

                sql.Append(" END\n");
            }
            
            if (prepend_insert)
            {
                sql.Append(" insert into [dbo].[shimmatchraw]");
                sql.Append("(");
                sql.Append("[deepmatch],");
                sql.Append("[row_id],");
                sql.Append("[tag],");
                sql.Append("[file_id],");
                sql.Append("[application_id],");
                sql.Append("[source_id]");
                sql.Append(") \n");
            }

            sql.Append("SELECT ");
            // Convert.ToInt16 turns the flag into 0 or 1.
            sql.Append(Convert.ToInt16(deepMatch) + " as deepmatch, ");
            sql.Append(rowId.ToString() + " as row_id, ");
            sql.Append(tag.ToString() + " as tag, ");

            // Deep groups select file and application ids from msi_file; non-deep groups select
            // only the application id, with NULL for file_id.
            if (deepMatch)
            {
                sql.Append(" msi_file.[file_id],");
                sql.Append(" msi_file.application_id,");
                sql.Append(source_id.ToString());

                sql.Append("\n FROM ");
            }
            else
            {
                sql.Append(" NULL,");
                sql.Append(" asm_application.application_id,");
                sql.Append(source_id.ToString());
                sql.Append("\n FROM [dbo].[asm_application] WHERE {APPLICATION_NAME} AND {MANUFACTURER} AND {VERSION}");
            }

            // Deep groups join through file info, version strings and NT header; each join is
            // followed by its placeholder slot, which GetMatches fills or CleanSQL clears.
            if (deepMatch)
            {
                sql.Append(" msi_file ");
                sql.Append("\nINNER JOIN [dbo].[asm_application] on msi_file.application_id = asm_application.application_id ");
                sql.Append("\n{APPLICATION_CLAUSE} ");
                sql.Append("\nINNER JOIN [dbo].[asm_fileinfo] ON msi_file.file_hash = asm_fileinfo.hash ");
                sql.Append("\n{FILENAME_CLAUSE} ");
                sql.Append("\nINNER JOIN [dbo].[asm_fileinfo_version_strings] ON asm_fileinfo.fileinfo_id = asm_fileinfo_version_strings.fileinfo_id ");
                sql.Append("\n{FILEINFO_CLAUSE} ");
                sql.Append("\nINNER JOIN [dbo].[asm_nt_header] ON asm_fileinfo.fileinfo_id = asm_nt_header.fileinfo_id ");
                sql.Append("\n{NT_HEADER} ");
            }

            return sql;
        }

        /// <summary>
        /// Drops a dangling WHERE or AND. The check runs on the trimmed text, but removal is a
        /// fixed count from the untrimmed builder: 6 characters for WHERE and 4 for AND, so the
        /// keyword plus one adjacent character. "a = b AND " becomes "a = b ". The same builder is
        /// changed and returned.
        /// </summary>
        private static StringBuilder RemoveTrailingFilter(StringBuilder sql)
        {

            if (sql.ToString().Trim().EndsWith("WHERE"))
            {
                sql.Remove(sql.Length - 6, 6);
            }
            else if (sql.ToString().Trim().EndsWith("AND"))
            {
                sql.Remove(sql.Length - 4, 4);
            }

            return sql;
        }

        /// <summary>
        /// FileAppRAG idea is to combine the app rag colourtype (green,amber,red) with the file App RAG so 
        /// we can see in asm the file site rag
        /// value of file         
        /// </summary>
        private static int FileAppRAG(int rag,ExtDataMatch ext)
        {
            int total = 0;

            // Packs both values into one number. The match code picks a band (0 gives 10000, 5
            // gives 10500, 10 gives 11000), and the app RAG is added after mapping 20 to 5, 30 to
            // 10 and 40 to 0. A match of AMBER (5) with app RAG 30 gives 10500 + 10 = 10510.
            if (ext.rag < 10000 && rag < 10000)
            {
                switch (rag)
                {
                    case 20:
                        rag = 5;
                        break;
                    case 30:
                        rag = 10;
                        break;
                    case 40:
                        rag = 0;
                        break;
                }
                switch (ext.rag)
                {
                    case 0:
                        total = 10000 + rag;
                        break;
                    case 5:
                        total = 10500 + rag;
                        break;
                    case 10:
                        total = 11000 + rag;
                        break;
                    default:
                        total = -1;
                        break;
                }
            }
            else 
            {
                // A value that is already packed (10000 or more) is returned as it is, the match
                // value taking precedence over the app value.
                if (ext.rag >= 10000)
                {
                    return ext.rag;
                }
                if (rag >= 10000)
                {
                    return rag;
                }
            }

            return total;
        }

        /// <summary>
        /// Take the fileapp rag value and return the normal rag status for that app, or its colour internally to represent
        /// the rag colour in  a colour B, e.g. U3-5 in the database
        /// </summary>
        private static int NormalRAG(int rag)
        {
            // Removes the band again: 11005 gives 5, 10510 gives 10, 10000 gives 0; values under
            // 10000 pass through unchanged, so 20 stays 20.
            if (rag >= 11000)
            {
                return rag - 11000;
            }
            else if (rag >= 10500)
            {
                return rag - 10500;
            }
            else if (rag >= 10000)
            {
                return rag - 10000;
            }
            return rag;
        }

        /// <summary>
        /// Per-thread state: the batch SQL, its own transaction, and any exception RunQuery caught,
        /// read by the join loop after the thread ends.
        /// </summary>
        private class QUERYTHREADDATA
        {
            public DataLayer.BaseLayer.Transaction tran;
            public string query;
            /// <summary>
            /// Stays null unless the batch failed.
            /// </summary>
            public Exception error;
        }
    }
}
