/*
 * Builds license views for applications and carries out license reservations and unlocks against a
 * license server and the database. Read turns query results and per-module RAG values into an XML
 * snapshot with one table per product and a licensed flag per application. ReadUses returns the
 * current uses only when a synchronisation hash has moved. Use reserves capacity per product,
 * records the uses in the database, then commits or rolls back those reservations.
 * RationalUnlockImpl combines entitlements, RAG results and existing uses to choose applications
 * per RAG quota and passes them to Use. Read, Use and DecryptApps all run their SQL through the
 * one command object on the caller's transaction, so each step replaces the command text set
 * before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Xml;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Licensing.Client;
using LicenseEntitlement = BriveTor.ASM.Licensing.Client.LicenseEntitlement;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Every member is static and keeps no fields, so all state travels through the transaction
    /// object passed in.
    /// </summary>
    public class Licensing
    {
        #region Public Methods

        /// <summary>
        /// Returns the DataSet serialised as UTF-16 XML: an "Application" table plus one table per
        /// rule-module product, each with a sid, a licensed flag and one RAG column per module.
        /// Returns an empty string when the query yields fewer than two result sets or the first
        /// has no columns.
        /// </summary>
        public static string Read(Common.BusinessLogic.Transaction bol_tran)
        {
            DataSet dataSet = new DataSet("license_details");

            // The embedded script must return application rows first (an integer in column 1,
            // "sid", "tid" and "source" columns, RAG cells from ordinal 6) and a two-column map
            // second. Code below depends on these positions and names.
            bol_tran.DBL_Transaction.Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.licensing_apps_module_rags.sql");
            using (SqlDataAdapter d = new SqlDataAdapter((System.Data.SqlClient.SqlCommand)bol_tran.DBL_Transaction.Cmd))
                d.Fill(dataSet);

            if (dataSet.Tables.Count < 2) {
                return "";
            }

            DataTable dataTable1 = dataSet.Tables[0];

            if (dataTable1.Columns.Count == 0) {
                return "";
            }

            List<int> sid_list = new List<int>();

            // Sorting by sid and checking Contains gives the distinct sids in ascending order, so
            // an application listed on several rows is asked for once.
            foreach (DataRow row in dataTable1.Select(null, "[sid] asc")) {
                // The cast needs column 1 to hold an int; a DBNull there throws
                // InvalidCastException.
                int sid = (int)row[1];

                if (!sid_list.Contains(sid))
                    sid_list.Add(sid);
            }

            DataTable dataTable2 = dataSet.Tables[1];
            // The map table is removed so that it is not part of the XML written at the end.
            dataSet.Tables.Remove(dataTable2);

            SortedDictionary<int, string> mid_pid_map = new SortedDictionary<int, string>();

            // Column 1 is the integer key and column 0 the string value; a repeated key makes Add
            // throw ArgumentException.
            foreach (DataRow row in dataTable2.Rows)
                mid_pid_map.Add((int)row[1], (string)row[0]);

            bool outReportCombined;

            // Fetches RAG values for the distinct sids; the combined-report flag that comes back
            // is not read afterwards.
            Objects.ApplicationReportRAGS app_rags = ReportExtractor.GetRAGforAllModules(bol_tran, sid_list, null, out outReportCombined);

            // app_rags contains the RAG values for the user's applications. construct a dictionary appSID-mid-value
            Dictionary<string, string> app_ragsLookUp = new Dictionary<string, string>();

            foreach (Objects.ReportAppRAGS appRags in app_rags.app_rags) {
                // The key joins the sticky id text directly to the mapped string, so sid 12 with
                // value "P" gives "12P". A module id absent from the map throws
                // KeyNotFoundException, and when two entries share a key the first one wins.
                string key = appRags.sticky_application_id.ToString() + mid_pid_map[appRags.module_id];

                if (!app_ragsLookUp.ContainsKey(key))
                    app_ragsLookUp.Add(key, appRags.product_rag);
            }

            // Cells from ordinal 6 onward are looked up with a key built the same way, the sid
            // text followed by the column name. A match overwrites the cell with product_rag, and
            // an unmatched cell keeps the value from the query.
            foreach (DataRow row in dataTable1.Rows)
                for (int i = 6; i < row.Table.Columns.Count; ++i) {
                    string key = row["sid"].ToString() + row.Table.Columns[i].ToString();

                    if (app_ragsLookUp.ContainsKey(key))
                        row[row.Table.Columns[i].ToString()] = app_ragsLookUp[key];
                }

            // remove the tid column
            dataTable1.Columns.Remove("tid");

            // construct a new data table that only includes columns up to and including source
            DataTable dataTable3 = new DataTable("Application");
            // The column ordinals used below are taken after "tid" was removed, so they sit one
            // lower than before for columns that followed it.
            int j;

            // Copies every column from 0 up to and including "source". For example, with "source"
            // at ordinal 4, five columns are created. Columns.Add(name) makes string columns, so
            // copied values are stored as strings.
            for (j = 0; j <= dataTable1.Columns["source"].Ordinal; ++j) {
                dataTable3.Columns.Add(dataTable1.Columns[j].ColumnName);
            }

            foreach (DataRow row in dataTable1.Rows) {
                DataRow row2 = dataTable3.NewRow();

                // The row is added before its cells are filled, and each cell is copied by ordinal
                // from the matching source column.
                dataTable3.Rows.Add(row2);

                foreach (DataColumn dataColumn in dataTable3.Columns) {
                    row2[dataColumn.Ordinal] = row[dataColumn.Ordinal];
                }
            }

            dataSet.Tables.Add(dataTable3);

            // The first map groups rule module identifiers by product. The second gives each
            // identifier the display name that becomes its column header.
            Dictionary<string, List<string>> product_id_to_rule_module_ids = new Dictionary<string, List<string>>();
            Dictionary<string, string> rule_module_id_to_name = new Dictionary<string, string>();
            User user = new AuthenticatedUser().GetUser(bol_tran);

            // The manager is chosen by the database configuration identifier, so the set of rule
            // modules depends on which database the transaction uses.
            RuleModuleManager manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(
                bol_tran.DBL_Transaction.DBConfiguration.Identifier);

            foreach (RuleModuleArchitecture.Rules.RuleModule ruleModule in manager.GetRuleModules()) {
                if (!product_id_to_rule_module_ids.ContainsKey(ruleModule.ProductIdentifier))
                    product_id_to_rule_module_ids.Add(ruleModule.ProductIdentifier, new List<string>());

                product_id_to_rule_module_ids[ruleModule.ProductIdentifier].Add(ruleModule.Identifier);

                // Add throws if two modules share an identifier. Names are localised to the
                // current user's culture and become column names below, so two modules of one
                // product with the same localised name make Columns.Add fail.
                rule_module_id_to_name.Add(ruleModule.Identifier, ruleModule.Name(user.Culture));
            }

            foreach (KeyValuePair<string, List<string>> kv in product_id_to_rule_module_ids) {
                // One table per product, named by its identifier, with one row for each
                // application row of the working table.
                DataTable dataTable = dataSet.Tables.Add(kv.Key);

                dataTable.Columns.Add("sid", typeof(int));
                dataTable.Columns.Add("licensed", typeof(bool));

                foreach (string rule_module_id in kv.Value)
                    dataTable.Columns.Add(rule_module_id_to_name[rule_module_id], typeof(string));

                foreach (DataRow row in dataTable1.Rows) {
                    DataRow row2 = dataTable.NewRow();

                    row2["sid"] = row["sid"];
                    // Starts false; only a valid use for this product and sid turns it true
                    // further down.
                    row2["licensed"] = false;
                    foreach (string s in kv.Value) {
                        // A module identifier that is not a column of the working table, or a null
                        // cell, gives "U". Otherwise the cell must hold a string for the cast to
                        // succeed.
                        string rag_value = "U";
                        if (dataTable1.Columns.Contains(s))
                            rag_value = row[s] == DBNull.Value ? "U" : (string)row[s];

                        row2[rule_module_id_to_name[s]] = rag_value;
                    }

                    dataTable.Rows.Add(row2);
                }
            }

            // Dropping the working table leaves only "Application" and the per-product tables to
            // serialise.
            dataSet.Tables.Remove(dataTable1);

            List<BriveTor.ASM.Common.BusinessLogic.Use> uses = BriveTor.ASM.Common.BusinessLogic.Synchronisation.GetUses(bol_tran);

            Dictionary<string, Dictionary<int, DataRow>> d_prod_app_rows = new Dictionary<string, Dictionary<int, DataRow>>();

            // Indexes each remaining table's rows by sid and keeps the first row per sid. Parsing
            // the ToString form works for both the int sid columns of product tables and the
            // string sid column of "Application".
            foreach (DataTable dataTable in dataSet.Tables) {
                foreach (DataRow row in dataTable.Rows) {
                    if (!d_prod_app_rows.ContainsKey(dataTable.TableName))
                        d_prod_app_rows[dataTable.TableName] = new Dictionary<int, DataRow>();

                    if (!d_prod_app_rows[dataTable.TableName].ContainsKey(Int32.Parse(row["sid"].ToString())))
                        d_prod_app_rows[dataTable.TableName].Add(Int32.Parse(row["sid"].ToString()), row);
                }
            }

            // Uses whose product has no table are skipped, and a use whose sid has no row is
            // ignored. Only Validity Valid marks a row licensed.
            foreach (BriveTor.ASM.Common.BusinessLogic.Use use in uses.Where(use => d_prod_app_rows.ContainsKey(use.ProductIdentifier))) {
                DataRow row = null;

                if (d_prod_app_rows[use.ProductIdentifier].ContainsKey(use.AppSID)) {
                    row = d_prod_app_rows[use.ProductIdentifier][use.AppSID];
                }

                if (row != null && use.Validity == BriveTor.ASM.Common.BusinessLogic.Use.Validness.Valid)
                    row["licensed"] = true;
            }

            string result = "";

            // GetBuffer returns the stream's whole backing array, which can be longer than the
            // data, so Position limits how many bytes are decoded.
            using (MemoryStream memoryStream = new MemoryStream()) {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.Unicode)) {
                    dataSet.WriteXml(xmlTextWriter);

                    result = Encoding.Unicode.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the stored hash equals last_hash, ignoring case; otherwise returns the
        /// uses and updates last_hash. A caller passing null always receives a list.
        /// </summary>
        public static List<Common.BusinessLogic.Use> ReadUses(Common.BusinessLogic.Transaction bol_tran, ref string last_hash)
        {
            // The shared lock is held for both the hash read and the uses read, with a five-minute
            // acquisition limit, so both come from the same locked section.
            using (Common.BusinessLogic.AppLock l = Common.BusinessLogic.AppLock.Acquire(bol_tran, "DEL.db_sync", Common.BusinessLogic.AppLock.LockMode.Shared, TimeSpan.FromMinutes(5))) {
                // Get the sync hash.
                string hash = DataLayer.EntityLayer.db_sync.Hash(bol_tran);

                // If the caller owns the last hash and it's the same as the 
                // hash that we just read then return null - nothing to do....
                if (last_hash != null && string.Compare(last_hash, hash, /** ignoreCase */ true) == 0) {
                    return null;
                }

                // The hash is unknown to the caller or has changed - load the uses...
                List<Common.BusinessLogic.Use> uses = Common.BusinessLogic.Synchronisation.GetUses(bol_tran);

                // last_hash changes only when uses are returned, so passing it back unchanged
                // short-circuits until the hash moves.
                last_hash = hash;

                return uses;
            }
        }

        /// <summary>
        /// Records the uses through Use, then refreshes every defined report in the reporting
        /// repository for the applications involved, and returns Use's result.
        /// </summary>
        public static List<Common.BusinessLogic.Use> UseAndUpdateReportingRepository(Common.BusinessLogic.Transaction bol_tran, IEnumerable<Common.BusinessLogic.Use> uses_in, User user)
        {
            var uses_out = Use(bol_tran, uses_in);

            //We need to render the cross report reporting repository levels for all the defined reports for the affected applications.
            var sids = uses_in.Select(use => use.AppSID).ToList();
            var rep = new ReportingRepositoryAdmin(bol_tran, user);
            // The refresh runs only after Use has returned, so an exception from Use leaves the
            // repository untouched.
            rep.RefreshDueToApplicationChange(sids, ReportingRepositoryAdmin.ReportQueries.AllReports, null);
            return uses_out;
        }

        /// <summary>
        /// Reserves license capacity per product, consumes the uses, adds each application to its
        /// product group and runs the unlock script. License usage is committed only after all
        /// database work succeeds. Returns a clone of each input use, in product-group order.
        /// </summary>
        public static List<Common.BusinessLogic.Use> Use(Common.BusinessLogic.Transaction bol_tran, IEnumerable<Common.BusinessLogic.Use> uses_in)
        {
            List<Common.BusinessLogic.Use> result = new List<Common.BusinessLogic.Use>();

            RuleModuleManager manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(
                bol_tran.DBL_Transaction.DBConfiguration.Identifier);

            // The axis mappings are created over all rule-module products and stay alive until the
            // unlock script below has been built.
            using (Common.BusinessLogic.AxisMappings axisMappings = new Common.BusinessLogic.AxisMappings(bol_tran, manager.GetRuleModuleProductEnumerable())) {
                // Each entry pairs a reservation with the number of uses it covers, so commit and
                // rollback act on the same counts.
                List<Pair<LicenseTransaction, int>> license_transactions = new List<Pair<LicenseTransaction, int>>();

                using (LicenseClient licenseClient = new LicenseClientFactory().GetLicenseClient(bol_tran)) {
                    using (Common.BusinessLogic.Synchronisation sync = new Common.BusinessLogic.Synchronisation(bol_tran, false)) {
                        try {
                            // Grouping gives one reservation per product. For example, three uses
                            // for product A and one for B produce Reserve(A, 3) and Reserve(B, 1).
                            MultiDictionary<string, Common.BusinessLogic.Use> product_id_to_uses = new MultiDictionary<string, Common.BusinessLogic.Use>();

                            foreach (Common.BusinessLogic.Use use in uses_in)
                                product_id_to_uses.Add(use.ProductIdentifier, use);

                            try {
                                // Reserve licenses from the license server

                                foreach (System.Collections.Generic.KeyValuePair<string, List<BriveTor.ASM.Common.BusinessLogic.Use>> kv in product_id_to_uses.GetShallowEnumerator()) {
                                    LicenseTransaction transaction = licenseClient.Reserve(kv.Key, (uint)kv.Value.Count);
                                    license_transactions.Add(new Pair<LicenseTransaction, int>(transaction, kv.Value.Count));
                                }
                            }
                            catch {
                                // A failed Reserve rolls back only the reservations already
                                // granted and rethrows, and the outer handler then wraps the
                                // exception.
                                foreach (Pair<LicenseTransaction, int> transaction_pair in license_transactions)
                                    licenseClient.Rollback(transaction_pair.first, LicenseClient.RollbackErrorHandling.throwNewException);

                                throw;
                            }

                            foreach (System.Collections.Generic.KeyValuePair<string, List<BriveTor.ASM.Common.BusinessLogic.Use>> kv in product_id_to_uses.GetShallowEnumerator()) {
                                // Consumption and group membership are written per product before
                                // anything is committed on the license server.
                                sync.Consume(kv.Value);

                                foreach (BriveTor.ASM.Common.BusinessLogic.Use use in kv.Value) {
                                    result.Add(use.Clone(false));
                                    asm_application_group.AddApplication(bol_tran, use.ProductIdentifier, use.AppSID);
                                }
                            }

                            // The unlock script is built from uses_in again rather than from the
                            // grouped copies.
                            string strSql = axisMappings.ConstructUnlockScript(uses_in);

                            // The shared command is set to plain text before the generated script
                            // is run.
                            bol_tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
                            bol_tran.DBL_Transaction.Cmd.CommandText = strSql;
                            bol_tran.DBL_Transaction.Cmd.ExecuteNonQuery();

                            // Usage is committed with the count reserved for each product, only
                            // after the unlock script has executed.
                            foreach (Pair<LicenseTransaction, int> transaction_pair in license_transactions)
                                licenseClient.CommitUsage(transaction_pair.first, transaction_pair.second);
                        } catch (Exception e) {
                            // Any exception in this block rolls back every recorded reservation.
                            // It is then rethrown as ASMLicensing carrying the original message
                            // text, not the original exception object.
                            foreach (Pair<LicenseTransaction, int> transaction_pair in license_transactions)
                                licenseClient.Rollback(transaction_pair.first, LicenseClient.RollbackErrorHandling.throwNewException);

                            throw new BriveTor.ASM.Common.Exceptions.ASMLicensing("Failed to use the specified licenses due to: " + e.Message);
                        }
                    }
                }
                return result;
            }
        }

        ///
        /// <summary>
        /// Decrypts the application specified and applies the decrypted data structures directly to the database.
        /// </summary>
        ///
        internal static void DecryptApps(Common.BusinessLogic.Transaction bol_tran, MultiDictionary<Common.BusinessLogic.StickyApplicationId, string> app_sids_cross_reports)
        {
            // All statements below share this command and its connection, so temporary objects
            // created by the first scripts stay visible to the later ones.
            DataLayer.BaseLayer.Transaction btr = bol_tran.DBL_Transaction;

            // Perform the prequesites for the decrypt method to function.
            btr.Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.licensing_pre.sql");
            // Must run before the procedure and select scripts. The #datum_map temporary table
            // that the generated inserts write to must exist on this connection by the time they
            // run.
            btr.Cmd.ExecuteNonQuery();

            // Create the application decryption stored procedure.
            btr.Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.licensing_proc.sql");
            btr.Cmd.ExecuteNonQuery();
            // Collects one "EXEC app_report" line for each sticky id and cross-report pair.
            StringBuilder sb = new StringBuilder();

            foreach (Common.BusinessLogic.StickyApplicationId sid in app_sids_cross_reports.Keys) {
                foreach (string crossReport in app_sids_cross_reports[sid]) {
                    // A null cross report becomes an empty string, and single quotes are doubled
                    // so the value stays inside the N'...' literal. For example, a'b is written as
                    // N'a''b'.
                    sb.AppendFormat("EXEC app_report {0}, N'{1}'",
                        sid, (crossReport ?? "").Replace("'", "''"));
                    sb.AppendLine();
                }
            }
            // Construct the SQL string to produce a read all of the datums and pertinent detail.
            string sql_ps = sb.ToString();
            string sql = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.licensing_select_datums.sql");
            // The EXEC lines replace the placeholder in the select script; with no pairs the
            // placeholder is replaced by nothing.
            sql = sql.Replace("{%INSERT_APPS_CROSS_REPORTS%}", sql_ps);

            // Execute the read all datum SQL and read out the datums.
            btr.Cmd.CommandText = sql;
            using (DbDataReader dtr = btr.Cmd.ExecuteReader()) {
                // This list of strings collects the SQL produced for each decrypted datum.
                List<string> res_uaw_lastStr = new List<string>();
                if (dtr.HasRows) {
                    // Loop through all the results.
                    while (dtr.Read()) {
                        // Get the core elements from the reader.
                        long before_id = (long)dtr[0];
                        // Each cast needs the column to hold exactly that CLR type (bigint, int,
                        // varbinary, tinyint, bit), or it throws InvalidCastException.
                        int hash = (int)dtr[1];
                        byte[] datum = (byte[])dtr[2];
                        byte code = (byte)dtr[3];
                        bool report_has_uaw = (bool)dtr[4];
                        bool report_is_platform_cross_report = (bool)dtr[5];
                        bool datum_is_super_cross_report = (bool)dtr[6];

                        // Indicates whether the result has already been decrypted.
                        bool result_is_decrypted = (bool)dtr[7];

                        // Determine if the result is to be decrypted.
                        if (!result_is_decrypted) {
                            // Create the datum entity and set all the properties.
                            rep_datum datum1 = new rep_datum();
                            // The hash and code are copied in before Decrypt and written unchanged
                            // into the generated SQL.
                            datum1.datum = datum;
                            datum1.code = code;
                            datum1.hash = hash;

                            // Decrypt the datum
                            datum1.Decrypt();

                            // Convert the byte array to a string for passing to SQL server.
                            char[] hexLookupStr = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
                            // Writes each byte of the decrypted datum as two lowercase hex digits,
                            // high nibble first. For 0xAB, (0xAB & 0xF0) >> 4 = 10 gives 'a' and
                            // 0xAB & 0x0F = 11 gives 'b'.
                            StringBuilder hexBuilder = new StringBuilder();
                            foreach (byte b in datum1.datum) {
                                // Take each byte and convert it into two ascii bytes.
                                hexBuilder.Append(hexLookupStr[(b & 0xF0) >> 4]);
                                hexBuilder.Append(hexLookupStr[b & 0x0F]);
                            }

                            StringBuilder sb_datum = new StringBuilder();

                            // Construct the SQL that extracts the matching datum if it exists.
                            sb_datum.AppendLine("DECLARE @new_datum_id BIGINT");
                            // Looks for an existing datum with the same hash, code and exact bytes
                            // so that its id can be reused instead of inserting a copy.
                            sb_datum.AppendFormat("SELECT @new_datum_id = [datum_id] FROM [dbo].[rep_datum] WHERE [hash] = {0} AND [code] = {1} AND [datum] = 0x{2} ;",
                                datum1.hash, datum1.code, hexBuilder.ToString());
                            // The following IF reads @@ROWCOUNT from this SELECT, so no statement
                            // may come between them. When nothing matched, the insert runs and
                            // @@IDENTITY supplies the new id.
                            sb_datum.AppendLine();
                            // Construct the SQL that adds the datum if it does not exist.
                            sb_datum.AppendFormat("IF ( @@ROWCOUNT = 0 ) BEGIN INSERT INTO [dbo].[rep_datum]( [hash], [code], [datum] ) VALUES ( {0}, {1}, 0x{2} ) ; SET @new_datum_id = @@IDENTITY; END",
                                datum1.hash, datum1.code, hexBuilder.ToString());
                            sb_datum.AppendLine();
                            // Construct the mapping table entry SQL.
                            sb_datum.AppendFormat("INSERT INTO #datum_map ( [before_id], [after_id] ) VALUES ( {0}, @new_datum_id ) ;", before_id);
                            sb_datum.AppendLine();
                            // One self-contained batch per datum; it maps the datum's old id to
                            // either the matched id or the newly inserted id.
                            res_uaw_lastStr.Add(sb_datum.ToString());
                        }
                    }
                }
                // SqlClient does not allow another command on a connection while a data reader is
                // open on it, so the reader is closed before the collected batches run.
                dtr.Close();

                // This must be performed after the dtr has been closed.
                foreach (string uaw_lastStr in res_uaw_lastStr) {
                    // Each batch runs on its own, so its DECLARE of @new_datum_id is scoped to
                    // that batch and can repeat in every one.
                    btr.Cmd.CommandText = uaw_lastStr;
                    btr.Cmd.ExecuteNonQuery();
                }

                // Perform the post requiste stored procedure to remove the structures and report results from the reporting db.
                btr.Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.licensing_post.sql");
                btr.Cmd.ExecuteNonQuery();
            }
        }

        ///
        /// <summary>
        /// Unlocks applications with the available entitlements, preferring applications by their RAG status.
        /// </summary>
        ///
        public static void RationalUnlock(Common.BusinessLogic.Transaction cbol_tran)
        {
            // Opens the transaction that RationalUnlockImpl works in. That method may commit and
            // reopen transactions itself, so this commit closes the last one it opened. Exceptions
            // propagate unchanged.
            cbol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Medium);

            try {
                RationalUnlockImpl(cbol_tran);
                cbol_tran.CommitTran();
            } catch {
                throw;
            }
        }

        /// <summary>
        /// True when the license client reports a non-null unexpired entitlement for the module;
        /// the client is disposed after the call.
        /// </summary>
        public static bool HasUnexpiredEntitlement(Common.BusinessLogic.Transaction transaction, string module)
        {
            using (LicenseClient licenseClient = new LicenseClientFactory().GetLicenseClient(transaction)) {
                return (licenseClient.UnexpiredEntitlement(module) != null);
            }
        }

        public static List<BusinessLogic.Objects.LicenseEntitlement> Entitlements(Common.BusinessLogic.Transaction transaction)
        {
            // ToList runs the projection before the using block disposes the license client.
            using (LicenseClient licenseClient = new LicenseClientFactory().GetLicenseClient(transaction)) {
                return licenseClient.AllEntitlements().Select((ent) => new BusinessLogic.Objects.LicenseEntitlement() {
                    Comment = ent.Comment,
                    CurrentUsage = ent.CurrentUsage,
                    End = ent.End,
                    InitialUsage = ent.InitialUsage,
                    Module = ent.Module,
                    Start = ent.Start,
                    UsageLimit = ent.UsageLimit
                }).ToList();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Resolves a sticky application id to its current application and asks ProcessAplications
        /// whether that application is compatible with the given module identifier. The caller
        /// passes a product name as that identifier.
        /// </summary>
        private static bool isCompatibleApplication(Common.BusinessLogic.Transaction tr, int appSID, string moduleIdentifier)
        {
            asm_sticky_application stickyApp = new asm_sticky_application();
            stickyApp.key_id = appSID;
            stickyApp.Retrieve(tr);
            // A sticky record with no current application id counts as incompatible, and the
            // application lookup is skipped.
            if (stickyApp.application_id == null)
                return false;

            asm_application app = new asm_application();
            app.key_id = stickyApp.application_id.Value;
            app.Retrieve(tr);

            return ProcessAplications.IsCompatibleApplication(tr, new List<asm_application> { app },
                (Common.BusinessLogic.TransientApplicationId)app.key_id, moduleIdentifier);
        }

        /// <summary>
        /// Unlocks applications for each active, entitled product. It first buckets unlicensed
        /// compatible applications by RAG. Green and Amber each get a quota of 25 percent of free
        /// capacity, less those already licensed in that RAG, and Red gets the rest. Unused quota
        /// is then filled from the leftovers of other buckets. The chosen uses go to Use in their
        /// own committed transaction.
        /// </summary>
        private static void RationalUnlockImpl(Common.BusinessLogic.Transaction cbol_tran)
        {
            using (LicenseClient licenseClient = new LicenseClientFactory().GetLicenseClient(cbol_tran)) {
                List<BusinessLogic.Objects.RuleModule> ruleModules = BusinessLogic.RuleModule.ReadAll(cbol_tran);

                // Used as a set of active product names; the values are always null.
                Dictionary<string, string> productNameToURL = new Dictionary<string, string>();

                foreach (BusinessLogic.Objects.RuleModule ruleModule in ruleModules)
                    if (ruleModule.Active && !productNameToURL.ContainsKey(ruleModule.ProductName))
                        productNameToURL.Add(ruleModule.ProductName, null);

                Dictionary<string, LicenseEntitlement> productEntitlements = new Dictionary<string, LicenseEntitlement>();

                LicenseEntitlement[] allEntitlements = licenseClient.AllEntitlements();

                // Keeps the first entitlement found for each active product. Entitlements for
                // other modules are dropped, and products without one are not processed below.
                foreach (LicenseEntitlement entitlement in allEntitlements) {
                    if (productNameToURL.ContainsKey(entitlement.Module) && !productEntitlements.ContainsKey(entitlement.Module)) {
                        productEntitlements.Add(entitlement.Module, entitlement);
                    }
                }

                allEntitlements = null;

                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                asm_sticky_application[] sticky_apps = asm_sticky_application.RetrieveAll(cbol_tran.DBL_Transaction);

                // Builds a comma-terminated list of application ids, one for each sticky record
                // that has a current application.
                foreach (asm_sticky_application sticky_app in sticky_apps) {
                    Common.BusinessLogic.ApplicationId appId = null;

                    if (sticky_app.application_id != null) {
                        appId = new Common.BusinessLogic.ApplicationId((Common.BusinessLogic.TransientApplicationId)sticky_app.application_id.Value, (Common.BusinessLogic.StickyApplicationId)sticky_app.sticky_application_id);

                        builder.AppendFormat("{0},", appId);
                    }
                }

                RuleModuleArchitecture.Queries.AppAllModuleRAG query = new RuleModuleArchitecture.Queries.AppAllModuleRAG();
                // ToString(0, Length - 1) cuts off the trailing comma before the list goes to the
                // RAG query.
                query.Execute(cbol_tran, builder.ToString(0, builder.Length - 1), null);

                System.Data.DataSet ds = query.data_set;
                // The query's second table must have these columns, plus rule_module_id, which the
                // Select further down filters on.
                System.Data.DataColumn c_app_sid = ds.Tables[1].Columns["app_sid"];
                System.Data.DataColumn c_standard_rag = ds.Tables[1].Columns["standard_rag"];
                System.Data.DataColumn c_ext_rag = ds.Tables[1].Columns["ext_rag"];
                System.Data.DataColumn c_ext_trust = ds.Tables[1].Columns["ext_trust"];

                Dictionary<string, List<int>> product_sid_exclusionList = new Dictionary<string, List<int>>();

                string lastHashIdentifier = null;

                // lastHashIdentifier is null, so ReadUses always loads the uses here and never
                // returns null.
                List<BriveTor.ASM.Common.BusinessLogic.Use> uses = ReadUses(cbol_tran, ref lastHashIdentifier);

                // Records, for each active product, the sids that already have a use; these are
                // neither bucketed nor unlocked again.
                foreach (BriveTor.ASM.Common.BusinessLogic.Use use in uses) {
                    if (productNameToURL.ContainsKey(use.ProductIdentifier)) {
                        if (!product_sid_exclusionList.ContainsKey(use.ProductIdentifier))
                            product_sid_exclusionList.Add(use.ProductIdentifier, new List<int>());

                        product_sid_exclusionList[use.ProductIdentifier].Add(use.AppSID);
                    }
                }

                uses = null;

                List<Common.BusinessLogic.Use> reportingRepUses = new List<Common.BusinessLogic.Use>();

                foreach (string productName in productEntitlements.Keys) {
                    DataLayer.EntityLayer.asm_rule_module rule_module = new DataLayer.EntityLayer.asm_rule_module();
                    ClauseBuilder rule_module_lookup = new ClauseBuilder(rule_module);
                    // Finds every rule module row whose product column equals the current product
                    // name.
                    DataLayer.EntityLayer.asm_rule_module[] modules = rule_module.LookupWhere(cbol_tran, rule_module_lookup.MakeClause("product", "=", productName));

                    string rule_module_csv = "";

                    // Joins the module key ids with commas. For example, keys 4, 7 and 9 give
                    // "4,7,9", and a single module gives "4".
                    if (modules.Length > 1)
                        for (int rule_module_i = 0; rule_module_i < modules.Length - 1; ++rule_module_i)
                            rule_module_csv = rule_module_csv + modules[rule_module_i].key_id + ",";

                    if (modules.Length > 0)
                        rule_module_csv = rule_module_csv + modules[modules.Length - 1].key_id;

                    // Rows are grouped by app_sid in ascending order, with the highest
                    // standard_rag first within each sid, so the first row per sid is the one
                    // evaluated.
                    DataRow[] foundReports = ds.Tables[1].Select(String.Format("rule_module_id IN ({0})", rule_module_csv), "app_sid asc, standard_rag desc");

                    Dictionary<int, RuleModuleArchitecture.RAG> sid_value_map = new Dictionary<int, RuleModuleArchitecture.RAG>();
                    Dictionary<RuleModuleArchitecture.RAG, List<int>> bucketed_applications = new Dictionary<RuleModuleArchitecture.RAG, List<int>>();

                    bucketed_applications.Add(RuleModuleArchitecture.RAG.Green, new List<int>());
                    bucketed_applications.Add(RuleModuleArchitecture.RAG.Amber, new List<int>());
                    bucketed_applications.Add(RuleModuleArchitecture.RAG.Red, new List<int>());
                    bucketed_applications.Add(RuleModuleArchitecture.RAG.Unchecked, new List<int>());

                    // previousSid starts at int.MaxValue, so the first row is never mistaken for a
                    // repeat.
                    int previousSid = int.MaxValue;

                    foreach (DataRow foundReport in foundReports) {
                        int currentSid = (int)foundReport[c_app_sid.Ordinal];

                        // The compatibility lookup runs for every row, before the repeat check.
                        // Only the first compatible row of each sid is scored, and previousSid
                        // moves only when a row is scored.
                        if (isCompatibleApplication(cbol_tran, currentSid, productName) && currentSid != previousSid) {
                            int magicNumber = -1;

                            // Uses ext_rag when ext_trust is "High" (case ignored) and
                            // standard_rag otherwise; either column must hold an int.
                            if (foundReport[c_ext_trust] != DBNull.Value && string.Compare((string)foundReport[c_ext_trust], "High", true) == 0)
                                magicNumber = (int)foundReport[c_ext_rag];
                            else
                                magicNumber = (int)foundReport[c_standard_rag];

                            // Keeps the last two digits before mapping. For example, 130 becomes
                            // 30 and maps to Green, 20 to Amber and 40 to Red; any other remainder
                            // is cast straight to RAG.
                            magicNumber = magicNumber % 100;

                            switch (magicNumber) {
                                case 20:
                                    sid_value_map[currentSid] = RuleModuleArchitecture.RAG.Amber;
                                    break;
                                case 30:
                                    sid_value_map[currentSid] = RuleModuleArchitecture.RAG.Green;
                                    break;
                                case 40:
                                    sid_value_map[currentSid] = RuleModuleArchitecture.RAG.Red;
                                    break;
                                default:
                                    sid_value_map[currentSid] = (RuleModuleArchitecture.RAG)magicNumber;
                                    break;
                            }

                            // Applications already licensed for this product are left out of the
                            // buckets, but their RAG stays in sid_value_map so they can be counted
                            // below.
                            if (product_sid_exclusionList.Count == 0 || !product_sid_exclusionList.ContainsKey(productName) || !(product_sid_exclusionList[productName].Contains(currentSid)))
                                bucketed_applications[sid_value_map[currentSid]].Add(currentSid);

                            previousSid = currentSid;
                        }
                    }

                    // count the applications already licensed for this product per RAG
                    Dictionary<RuleModuleArchitecture.RAG, int> licensedPerRAG = new Dictionary<RuleModuleArchitecture.RAG, int>();

                    licensedPerRAG.Add(RuleModuleArchitecture.RAG.Green, 0);
                    licensedPerRAG.Add(RuleModuleArchitecture.RAG.Amber, 0);
                    licensedPerRAG.Add(RuleModuleArchitecture.RAG.Red, 0);
                    licensedPerRAG.Add(RuleModuleArchitecture.RAG.Unchecked, 0);

                    if (product_sid_exclusionList.ContainsKey(productName)) {
                        // Each licensed sid with a RAG for this product adds one to that RAG's
                        // count. Licensed sids without a scored row add nothing.
                        foreach (int licensedSid in product_sid_exclusionList[productName]) {
                            RuleModuleArchitecture.RAG licensedRag;

                            if (sid_value_map.TryGetValue(licensedSid, out licensedRag))
                                licensedPerRAG[licensedRag] = licensedPerRAG[licensedRag] + 1;

                            sid_value_map.Remove(licensedSid);
                        }
                    }

                    // convert count to a dictionary of categories -> entitled applications i.e. entitlements in some sense
                    LicenseEntitlement licenseObj = productEntitlements[productName];

                    // Free capacity is clamped at zero, so an entitlement used beyond its limit
                    // gives 0 rather than a negative number.
                    int availableEntitlements = Math.Max(0, (licenseObj.UsageLimit - licenseObj.CurrentUsage));

                    Dictionary<RuleModuleArchitecture.RAG, int> entitlementsPerRAG = new Dictionary<RuleModuleArchitecture.RAG, int>();

                    // Integer quota with a floor of zero. For example, with limit 10 and usage 2,
                    // available is 8 and 8 * 25 / 100 = 2; one Green already licensed leaves a
                    // Green quota of 1.
                    entitlementsPerRAG.Add(RuleModuleArchitecture.RAG.Green, Math.Max(0, (availableEntitlements * 25 / 100) - licensedPerRAG[RuleModuleArchitecture.RAG.Green]));
                    entitlementsPerRAG.Add(RuleModuleArchitecture.RAG.Amber, Math.Max(0, (availableEntitlements * 25 / 100) - licensedPerRAG[RuleModuleArchitecture.RAG.Amber]));

                    // Red takes what the other quotas leave. Continuing the example with an Amber
                    // quota of 2 and no Red licensed: 8 - 0 - 1 - 2 = 5.
                    entitlementsPerRAG.Add(RuleModuleArchitecture.RAG.Red, Math.Max(0, availableEntitlements - licensedPerRAG[RuleModuleArchitecture.RAG.Red] - entitlementsPerRAG[RuleModuleArchitecture.RAG.Green] - entitlementsPerRAG[RuleModuleArchitecture.RAG.Amber]));
                    entitlementsPerRAG.Add(RuleModuleArchitecture.RAG.Unchecked, 0);

                    // Holds applications that did not fit their own RAG quota. They are taken
                    // last-in first-out when spare quota is handed out.
                    Stack<int> picture_frame = new Stack<int>();

                    int deferredUnlocks = 0;

                    // remove RAG.Unchecked
                    entitlementsPerRAG.Remove(RuleModuleArchitecture.RAG.Unchecked);

                    // Only Green, Amber and Red are visited, so Unchecked applications are never
                    // unlocked. The order of these keys decides which leftovers are pushed last
                    // and therefore picked first.
                    foreach (RuleModuleArchitecture.RAG rag in entitlementsPerRAG.Keys) {
                        List<int> appsInRAGList = bucketed_applications[rag];

                        if (entitlementsPerRAG[rag] > 0) {
                            // Takes as many applications as the quota allows. Within a bucket they
                            // are in ascending sid order, so the lowest sids are chosen first.
                            int dequeueSize = Math.Min(appsInRAGList.Count, entitlementsPerRAG[rag]);

                            for (int i = dequeueSize - 1; i >= 0; --i) {
                                BriveTor.ASM.Common.BusinessLogic.Use use = new BriveTor.ASM.Common.BusinessLogic.Use();
                                use.AppSID = appsInRAGList[0];
                                use.ProductIdentifier = productName;

                                // to be inserted later..
                                reportingRepUses.Add(use);

                                appsInRAGList.RemoveAt(0);
                            }

                            // Quota that had no application is carried over. For example, an Amber
                            // quota of 2 with an empty Amber bucket adds 2 deferred unlocks.
                            deferredUnlocks = deferredUnlocks + (entitlementsPerRAG[rag] - dequeueSize);
                        }

                        // Whatever is left in the bucket goes onto the stack, on top of leftovers
                        // from buckets visited earlier.
                        if (appsInRAGList.Count > 0) {
                            foreach (int sid in appsInRAGList)
                                picture_frame.Push(sid);

                            appsInRAGList.Clear();
                        }
                    }

                    // at this point, we've selected only usable applications and sorted them according to their applicable categories
                    // we've also computed the deferred unlocks on top of this, and should be able to handle those now
                    for (int i = deferredUnlocks - 1; picture_frame.Count > 0 && i >= 0; --i) {
                        BriveTor.ASM.Common.BusinessLogic.Use use = new BriveTor.ASM.Common.BusinessLogic.Use();

                        // Pops up to deferredUnlocks applications and stops early once the stack
                        // is empty.
                        use.AppSID = picture_frame.Pop();
                        use.ProductIdentifier = productName;

                        // to be inserted later..
                        reportingRepUses.Add(use);
                    }
                }

                // Commits the work so far, runs Use in a transaction of its own and commits that,
                // then opens a new transaction for RationalUnlock to commit. Use is called
                // directly, so the reporting repository is not refreshed here.
                if (reportingRepUses.Count > 0) {
                    try {
                        cbol_tran.CommitTran();
                        cbol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Medium);
                        Use(cbol_tran, reportingRepUses);
                        cbol_tran.CommitTran();
                        cbol_tran.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Medium);
                    } catch (Exception e) {
                        // Only the transaction that is open at the failure is rolled back. The
                        // exception is wrapped with the cause attached as the inner exception.
                        cbol_tran.RollbackTran();

                        throw new BriveTor.ASM.Common.Exceptions.ASMLicensing("exception occurred, rolled back", e);
                    }
                }
            }
        }

        //
        // This method is used to dump diagnostic information about unlock.
        //
        [System.Diagnostics.Conditional("DEBUG")]
        private static void DumpDictionary<X, Y>(String description, System.Collections.Generic.Dictionary<X, Y> dictionary)
        {
            // Calls are compiled in only when DEBUG is defined where they are made. It also
            // returns unless the COMPUTERNAME environment variable equals one fixed value. Each
            // entry is appended to a fixed local file; for example, Green with 3 is written as "[
            // [ Green ], [ 3 ] ]".
            if (System.Environment.GetEnvironmentVariable("COMPUTERNAME") != "DEVHOST01")
                return;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendLine("---------------------------");
            builder.AppendLine(description);
            builder.AppendLine();

            foreach (System.Collections.Generic.KeyValuePair<X, Y> kv in dictionary) {
                builder.AppendFormat("[ [ {0} ], [ {1} ] ]", kv.Key.ToString(), kv.Value.ToString());
                builder.AppendLine();
            }

            System.IO.File.AppendAllText("c:\\out\\license_dump.txt", builder.ToString());
        }

        //
        // This method is used to dump diagnostic information about unlock.
        //
        [System.Diagnostics.Conditional("DEBUG")]
        private static void DumpDictionary(String description, System.Collections.Generic.Dictionary<RuleModuleArchitecture.RAG, System.Collections.Generic.List<int>> dictionary)
        {
            // Under the same DEBUG and machine-name conditions, writes each RAG with its count and
            // sids. For example, Green with sids 5 and 9 becomes "[ [ Green ], [ count = 2 [ 5 ],[
            // 9 ] ] ]".
            if (System.Environment.GetEnvironmentVariable("COMPUTERNAME") != "DEVHOST01")
                return;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.AppendLine("---------------------------");
            builder.AppendLine(description);
            builder.AppendLine();
            foreach (System.Collections.Generic.KeyValuePair<RuleModuleArchitecture.RAG, System.Collections.Generic.List<int>> kv in dictionary) {
                builder.AppendFormat("[ [ {0} ], [ count = {1} ", kv.Key.ToString(), kv.Value.Count);

                bool first = true;

                foreach (int i in kv.Value) {
                    if (!first)
                        builder.AppendFormat(",");

                    builder.AppendFormat("[ {0} ]", i);
                    first = false;
                }

                builder.AppendFormat(" ] ]", kv.Value.ToString());
                builder.AppendLine();
            }

            System.IO.File.AppendAllText("c:\\out\\license_dump.txt", builder.ToString());
        }

        #endregion
    }
}
