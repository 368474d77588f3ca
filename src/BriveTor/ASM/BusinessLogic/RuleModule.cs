/*
 * Wraps one rule module database row and provides the static operations that read, report on,
 * edit, import and export rule modules with their groups, rules, settings and actions. Reads go
 * from data-layer tables or entities into Objects DTOs. Licence state comes from the module's
 * product, and icons come from the module object that the per-database RuleModuleManager has
 * loaded. Report generation locks the applications in its own committed ServiceHelper session,
 * asks the manager for report data, then releases the locks in another session from a finally
 * block. Open query modules, groups and rules get collision-free identifiers, followed by
 * reporting repository refreshes.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Data;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Data.Common;
using System.Linq;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Licensing.Client;
using LicenseEntitlement = BriveTor.ASM.Licensing.Client.LicenseEntitlement;
using BriveTor.ASM.Licensing.Server;
using System.Reflection.Emit;
using BriveTor.ASM.Common.Tuples.Generic;
using Rules = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

#endregion

namespace BriveTor.ASM.BusinessLogic {
    /// <summary>
    /// An lanroNia rule
    /// </summary>
    public class RuleModule : Common.BusinessLogic.Entity<DataLayer.EntityLayer.asm_rule_module> {
        /// <summary>
        /// Per-database cache that maps a module identifier to its module name. Every instance and
        /// thread shares it, and each database configuration gets its own dictionary. Entries are
        /// only ever added in this class. So once HasCachedModuleName returns true for an
        /// identifier, a following GetCachedModuleName finds it even though the lock is released
        /// between the two calls.
        /// </summary>
        private static readonly BriveTor.ASM.Common.PerDBCacheData<Dictionary<string, string>> _modulenamecache = new BriveTor.ASM.Common.PerDBCacheData<Dictionary<string, string>>();
        /// <summary>
        /// Guards every read and write of the cached dictionaries, because Dictionary is not safe
        /// for concurrent mutation. One lock object covers the dictionaries of all databases.
        /// </summary>
        private static readonly object _modulecachelock = new object();

        /// <summary>
        /// Type of lock to acquire on rule modules
        /// </summary>
        public enum LockType {
            /// <summary>
            /// A situation where the rule modules must not change during report generation
            /// </summary>
            ReadingReport = 0,
            /// <summary>
            /// No longer used.  This was a situation where one instance of a report was being generated
            /// while refresh was being done, but this is now handled by the RepositoryLock system,
            /// wherein refreshes will wait until no reports are being generated.
            /// </summary>
            GeneratingReport = 1,
            /// <summary>
            /// Critical Lock
            /// </summary>
            CriticalLock = 2
        }
        /// <summary>
        /// Declared with no explicit values, so None is 0 and is the value an unset field of this
        /// type holds.
        /// </summary>
        public enum ImageDependencyEnum {
            None,
            Image,
            Delta
        }

        /// <summary>
        /// User on whose behalf locks are taken, report data is requested and reporting repository
        /// refreshes run. It is fixed for the life of the instance.
        /// </summary>
        private readonly User _user;
        /// <summary>
        /// Session token copied from the transaction at construction. Convert stamps it on the DTO,
        /// and report generation uses it to open the extra ServiceHelper sessions for locking and
        /// unlocking.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// Loads the row by numeric key through the base Entity constructor and captures the
        /// transaction's token.
        /// </summary>
        public RuleModule(Common.BusinessLogic.Transaction transaction, User user, Int32 id): base(transaction, id) { 
            _token = transaction.Token;
            this._user = user;
        }
        /// <summary>
        /// identifier_to_delentity runs before the base constructor. An unknown identifier
        /// therefore throws ASMException and no instance is created.
        /// </summary>
        public RuleModule(Common.BusinessLogic.Transaction transaction, User user, string rule_module_identifier) : base(transaction, identifier_to_delentity(transaction, rule_module_identifier)) {
            _token = transaction.Token;
            this._user = user;
        }
        /// <summary>
        /// Wraps an already fetched row without another lookup. ReadAll and
        /// ReadModulesGroupsRulesCustomisations use this to convert every row returned by a single
        /// RetrieveAll query.
        /// </summary>
        public RuleModule(Common.BusinessLogic.Transaction transaction, User user, DataLayer.EntityLayer.asm_rule_module rm): base(transaction, rm) {
            this._token = transaction.Token;
            this._user = user;
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists. A
        /// probe entity with only identifier set is handed to Lookup, which returns the matching
        /// rows.
        /// </summary>
        private static DataLayer.EntityLayer.asm_rule_module identifier_to_delentity(Common.BusinessLogic.Transaction tr, string rule_module_identifier) {
            DataLayer.EntityLayer.asm_rule_module check_mod = new DataLayer.EntityLayer.asm_rule_module() {
                identifier = rule_module_identifier
            };
            DataLayer.EntityLayer.asm_rule_module[] look_up = check_mod.Lookup(tr);

            // No match is an error here. GetModuleByIdentifier, by contrast, returns null for an
            // empty identifier before any lookup.
            if (look_up.Length == 0) {
                throw new ASMException("Unknown rule module identifier specified. Not found in the database: " + rule_module_identifier);
            }

            // If several rows share the identifier, the first returned row is used; no ordering is
            // imposed here.
            return look_up[0];
        }

        /// <summary>
        /// Builds the transfer object in three steps. It copies the row's columns, attaches licence
        /// state for the module's product, then attaches icons from the loaded module in the
        /// current user's culture. The version string is assembled by Common.Version.ToString from
        /// the four version columns: major, minor, revision and build.
        /// </summary>
        public Objects.RuleModule Convert(LicenseClient lic_client) {
            // A null DELEntity would fail on the first column read, so it is rejected with a clear
            // message first.
            if (this.DELEntity == null) { throw new Exception("Could not convert a rule module with a null DELEntity"); }
            var retVal = new Objects.RuleModule() {
                Token = _token,
                Description = this.DELEntity.description,
                Id = this.DELEntity.key_id,
                Identifier = this.DELEntity.identifier,
                Name = this.DELEntity.name,
                Version = Common.Version.ToString(this.DELEntity.version_major, this.DELEntity.version_minor, this.DELEntity.version_revision, this.DELEntity.version_build),
                OpenQuery = this.DELEntity.openquery,
                TechPreview = this.DELEntity.techpreview,
                Stack = this.DELEntity.stack,
                ProductName = this.DELEntity.product,
                Address = this.DELEntity.address,
                Company = this.DELEntity.company,
                Active = this.DELEntity.active,
                ReleaseNotes = this.DELEntity.release_notes,
                LastProcessingTime = this._last_processed,
                LastProcessingUser = this._last_user
            };



            // Check for unexpired license entitlements
            LicenseEntitlement ent = this.UnexpiredEntitlement(lic_client);
            // Licensed means an unexpired entitlement exists for this module's product. Expiry and
            // Startdate are only written in that case; otherwise they keep the DTO's default
            // values.
            retVal.Licensed = (ent != null);
            if (retVal.Licensed) {
                retVal.Expiry = ent.End;
                retVal.Startdate = ent.Start;
            }

            // The rest of this code is to load module rule related image icons (by licensed or unlicensed)
            var mod = this.GetModule(this.Transaction);
            // mod is null when the manager has no loaded module for this identifier, a case
            // GetModule logs. The built-in inactive-module bitmaps are then used instead.
            if (mod != null) {
                CultureInfo culture;

                // Icons are localised, so the authenticated user's culture is used. If that user
                // has no record, EntityNotFound falls back to the en-gb culture. Any other
                // exception propagates out of Convert, which makes ReadAll skip the module.
                try {
                    // These icons should be loaded by culture. Load the user then set the culture.
                    User u = new AuthenticatedUser().GetUser(this.Transaction);
                    culture = u.Culture;
                } catch (EntityNotFound) {
                    culture = new CultureInfo("en-gb");
                }

                // Each of the three icons is requested separately from the loaded module in the
                // chosen culture.
                retVal.Icon = mod.MicroIcon(culture);
                retVal.Image = mod.LargeIcon(culture);
                retVal.GroupIcon = mod.GroupMicroIcon(culture);
            } else {
                // Fallback images: the small bitmap goes to Icon, and the larger one to both
                // GroupIcon and Image.
                retVal.Icon = Common.Resource.GetBytesFromBitmap(Images.inactive_module_icon_16x16_32);
                retVal.GroupIcon = Common.Resource.GetBytesFromBitmap(Images.inactive_module_icon_32x32_32);
                retVal.Image = Common.Resource.GetBytesFromBitmap(Images.inactive_module_icon_32x32_32);
            }

            return retVal;
        }

        #region private members

        /// <summary>
        /// Neither field is assigned in any constructor. Convert therefore reports
        /// DateTime.MaxValue as LastProcessingTime and an empty string as LastProcessingUser.
        /// </summary>
        private readonly System.DateTime _last_processed = System.DateTime.MaxValue;
        private readonly string _last_user = String.Empty;

        /// <summary>
        /// Entitlements are looked up by the product column, so modules sharing a product get the
        /// same licence answer.
        /// </summary>
        private LicenseEntitlement UnexpiredEntitlement(LicenseClient lic_client) {
            return lic_client.UnexpiredEntitlement(this.DELEntity.product);
        }

        #endregion
        #region static methods

        /// <summary>
        /// Return rule id, identifier, description and success for all rules succeeded previously in the supplied task
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="task_id"></param>
        public static List<TaskRule> RetrieveCompletedRules(Common.BusinessLogic.Transaction tran, int task_id) {
            // The data layer returns only the rows for the task, and each row becomes one TaskRule
            // in table order. System.Convert.ToString turns DBNull into an empty string. ToBoolean
            // and ToDateTime throw InvalidCastException on DBNull, so success, rule_started,
            // rule_ended and duration must be populated.
            DataTable tb_rules = DataLayer.EntityLayer.asm_processing_rule.RetrieveCompletedRules(tran.DBL_Transaction, task_id);
            List<TaskRule> rules = new List<TaskRule>();
            foreach (DataRow row in tb_rules.Rows)
            {
                var rule = new TaskRule()
                {
                    RuleIdentifier = System.Convert.ToString(row["identifier"]),
                    RuleDescription = System.Convert.ToString(row["description"]),
                    RuleManifestation = System.Convert.ToString(row["manifestation"]),
                    RuleSuccess = System.Convert.ToBoolean(row["success"]),
                    RuleFailureReason = System.Convert.ToString(row["reason"]),
                    RuleStarted = System.Convert.ToDateTime(row["rule_started"]),
                    RuleEnded = System.Convert.ToDateTime(row["rule_ended"]),
                    RuleGroupName = System.Convert.ToString(row["rule_group_name"]),
                    RuleGroupDescription = System.Convert.ToString(row["rule_group_description"]),
                    ModuleIdentifier = System.Convert.ToString(row["rule_module"]),
                    RuleDuration = System.Convert.ToDateTime(row["duration"])

                };
                rules.Add(rule);

            }
            return rules;
        }

        /// <summary>
        /// Read a given number of rule module descriptions. If no ids are passed then read them all.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<Objects.RuleModule> Read(Common.BusinessLogic.Transaction tr, List<int> ids) {
            // ids must not be null. An empty list means every module and is delegated to ReadAll.
            // Otherwise each id is loaded in the given order, with the authenticated user looked
            // up once for all of them.
            var retVal = new List<Objects.RuleModule>(); // should probably be dictionary

            // The licence client is disposed when the using block ends, after every Convert call
            // in this method has used it.
            using (var lic_client = new LicenseClientFactory().GetLicenseClient(tr)) {
                if (ids.Count == 0) {
                    retVal = RuleModule.ReadAll(tr);
                } else {
                    User user = new AuthenticatedUser().GetUser(tr);
                    foreach (int i in ids) {
                        RuleModule rm;
                        try {
                            rm = new RuleModule(tr, user, i);
                        } catch (Exception) {
                            rm = null;
                        }
                        retVal.Add(rm.Convert(lic_client));
                    }
                }
            }
            return retVal;

        }
        /// <summary>
        /// An empty identifier returns null without any query. Any other value, including null,
        /// goes to Lookup, and no match throws. With several matches the first row wins.
        /// </summary>
        public static RuleModule GetModuleByIdentifier(Common.BusinessLogic.Transaction tr, string mod_identifier) {
            RuleModule retval = null;
            if (mod_identifier != "") {

                DataLayer.EntityLayer.asm_rule_module mod = new DataLayer.EntityLayer.asm_rule_module();
                mod.identifier = mod_identifier;
                DataLayer.EntityLayer.asm_rule_module[] results = mod.Lookup(tr);
                retval = results.Length > 0 ? new RuleModule(tr, new AuthenticatedUser().GetUser(tr), results[0]) : null;

                if (retval == null) {
                    throw new Exception("Unable to find module with identifier: " + mod_identifier);
                }

            }
            return retval;
        }

        /// <summary>
        /// Concatenates the data-layer hashes of the module, group and rule tables with no
        /// separator. A change to any one of the three hashes therefore changes the result.
        /// </summary>
        public static string Hash(Common.BusinessLogic.Transaction tran) {
            string retVal = DataLayer.EntityLayer.asm_rule_module.Hash(tran) + DataLayer.EntityLayer.asm_rule_group.Hash(tran) + DataLayer.EntityLayer.asm_rule.Hash(tran);
            return retVal;
        }



        /// <summary>
        /// Read all the rule modules
        /// </summary>
        /// <returns></returns>
        public static List<Objects.RuleModule> ReadAll(Common.BusinessLogic.Transaction tr) {
            // Resolves the authenticated user for this transaction, then converts every module
            // with that user.
            var user = new AuthenticatedUser().GetUser(tr);
            return ReadAll(tr, user);
        }

        /// <summary>
        /// One licence client serves every Convert call. A module that fails to convert is logged
        /// and left out, so the result can hold fewer entries than the database has rows.
        /// </summary>
        public static List<Objects.RuleModule> ReadAll(Common.BusinessLogic.Transaction tr, User user) {
            var retVal = new List<Objects.RuleModule>();
            using (var lic_client = new LicenseClientFactory().GetLicenseClient(tr)) {
                DataLayer.EntityLayer.asm_rule_module[] retrievalResults = DataLayer.EntityLayer.asm_rule_module.RetrieveAll(tr);
                // The logged count treats a null result as zero.
                Logger.Info("Database holds details for {0} rule modules", retrievalResults != null ? retrievalResults.Length : 0);
                foreach (DataLayer.EntityLayer.asm_rule_module rm in retrievalResults) {
                    var moduleRetriever = new RuleModule(tr, user, rm);
                    try {
                        retVal.Add(moduleRetriever.Convert(lic_client));
                    } catch (Exception eex) {
                        Logger.Error("Error Loading Module {0}, MSG: {1}", rm.identifier, eex.Message);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same as ReadAll(tr), but the named user is stored on each wrapper. Convert still takes
        /// the icon culture from the authenticated user.
        /// </summary>
        public static List<Objects.RuleModule> ReadAll(Common.BusinessLogic.Transaction tr, string UserName) {
            var user = new AuthenticatedUser().GetUser(tr, UserName);
            return ReadAll(tr, user);
        }

        /// <summary>
        /// Precondition: the identifier is already cached. A miss throws instead of returning null,
        /// so callers check HasCachedModuleName first, as TryResolveModuleName does.
        /// </summary>
        private static string GetCachedModuleName(Common.BusinessLogic.Transaction tr, string moduleidentifier) {
            // A fresh dictionary is offered to the per-database cache. The dictionary the cache
            // returns, not necessarily this one, is the one read below.
            Dictionary<string, string> module_name_cache = new Dictionary<string, string>();
            module_name_cache = _modulenamecache.DefaultTheDataIfMissing(tr.DBL_Transaction.DBConfiguration, module_name_cache);

            lock (_modulecachelock) {
                if (module_name_cache.ContainsKey(moduleidentifier)) {
                    return module_name_cache[moduleidentifier];
                }
                throw new Exception("Unable to retrieve Module Name from cached Dictionary. Use HasCachedModuleName first before attempting to retrieve.");
            }

        }

        /// <summary>
        /// Runs the embedded GetDashboardReports SQL resource and fills a typed DashboardReports
        /// dataset. The adapter names the first result set Table by default, and the mapping routes
        /// it into the dataset's Reports table. Without the mapping, Fill would add a separate
        /// table named Table.
        /// </summary>
        public static DashboardReports GetReportAnalysisStates(Common.BusinessLogic.Transaction transaction) {

            string sql = Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.GetDashboardReports.sql");

            // The command is stored on the shared data-layer transaction, replacing whatever
            // command it held. The query therefore runs inside the caller's database transaction.
            transaction.DBL_Transaction.Cmd = transaction.DBL_Transaction.CreateCommand();
            transaction.DBL_Transaction.Cmd.CommandText = sql;
            transaction.DBL_Transaction.Cmd.CommandType = CommandType.Text;

            DashboardReports dset = new DashboardReports();
            using (DbDataAdapter da = transaction.DBL_Transaction.ProviderFactory.CreateDataAdapter())
            {
                da.SelectCommand = transaction.DBL_Transaction.Cmd;
                da.TableMappings.Add("Table", "Reports");
                da.Fill(dset);
            }


            return (dset);
        }

        /// <summary>
        /// Adds an entry only when the identifier is absent, so re-adding an identifier never
        /// overwrites the name stored first.
        /// </summary>
        private static void AddCachedModuleName(Common.BusinessLogic.Transaction tr, string moduleidentifier, string modulename) {
            Dictionary<string, string> module_name_cache = new Dictionary<string, string>();
            module_name_cache = _modulenamecache.DefaultTheDataIfMissing(tr.DBL_Transaction.DBConfiguration, module_name_cache);

            lock (_modulecachelock) {
                if (module_name_cache.ContainsKey(moduleidentifier) == false) {
                    module_name_cache.Add(moduleidentifier, modulename);
                }
            }
        }

        /// <summary>
        /// Lookup only. Because entries are never removed in this class, a true result can safely
        /// guard a later GetCachedModuleName call.
        /// </summary>
        public static bool HasCachedModuleName(Common.BusinessLogic.Transaction tr, string moduleidentifier) {
            Dictionary<string, string> module_name_cache = new Dictionary<string, string>();
            module_name_cache = _modulenamecache.DefaultTheDataIfMissing(tr.DBL_Transaction.DBConfiguration, module_name_cache);

            lock (_modulecachelock) {
                return module_name_cache.ContainsKey(moduleidentifier);
            }
        }

        /// <summary>
        /// Checks the cache first, then the database. Example: identifier X is not cached and
        /// ResolveModuleName returns Payroll. The result is true, module_name is Payroll, and a
        /// cache entry is added. If it returns only blanks, the result is false, module_name stays
        /// empty and nothing is cached, so the next call queries again.
        /// </summary>
        public static bool TryResolveModuleName(Common.BusinessLogic.Transaction tr, string moduleidentifier, out string module_name) {
            module_name = string.Empty;

            if (HasCachedModuleName(tr, moduleidentifier)) {
                module_name = GetCachedModuleName(tr, moduleidentifier);

                return true;
            }

            string loaded_module_name = DataLayer.EntityLayer.asm_rule_module.ResolveModuleName(tr.DBL_Transaction, moduleidentifier);

            // A whitespace-only name is treated as not found.
            if (loaded_module_name.Trim() == "") {
                return false;
            }

            AddCachedModuleName(tr, moduleidentifier, loaded_module_name);

            module_name = loaded_module_name;

            return true;
        }

        #endregion

        #region methods


        /// <summary>
        /// Populate the rule group and rule objects within the supplied rule module
        /// </summary>
        public List<Objects.RuleGroup> ReadRuleGroups() {
            if (DELEntity == null) { throw new ASMException("ASSERT - Tried to call ReadRuleGroups on an uninitialised RuleModule object"); }
            var groups = new List<Objects.RuleGroup>();

            var module = GetModule(Transaction);

            System.Data.DataTable tb_groups;
            // GetModule gives every open query row the manager's single open query module. Their
            // groups are therefore selected by this row's own guid and labelled with this row's
            // key and identifier. Other modules use the GUID, Id and Identifier of their loaded
            // module.
            if (DELEntity.openquery) {
                GetOpenQueryModule(this.Transaction);
                tb_groups = asm_rule_group.SelectTable(Transaction, this.DELEntity.guid);
                GetGroups(tb_groups, this.DELEntity.key_id, this.DELEntity.identifier, groups);
            } else {
                tb_groups = asm_rule_group.SelectTable(Transaction, module.GUID);
                GetGroups(tb_groups, module.Id, module.Identifier, groups);
            }

            return groups;

        }
        /// <summary>
        /// Customisations are keyed by this row's guid, whether or not the module is open query.
        /// </summary>
        public List<Objects.RuleCustomisation> ReadRuleCustomisations() {
            if (DELEntity == null) { throw new ASMException("ASSERT - Tried to call ReadRuleCustomisations on an uninitialised RuleModule object"); }


            var tb = asm_rule_customisation.SelectTable(Transaction, this.DELEntity.guid);
            return GetRuleCustomisations(tb);
        }

        /// <summary>
        /// Populate a rule group with rules
        /// </summary>
        public List<Objects.Rule> ReadRuleGroupRules(string group_identifier) {
            if (DELEntity == null) { throw new ASMException("ASSERT - Tried to call ReadGroupRules on an uninitialised RuleModule object"); }
            var rm = this.GetModule(this.Transaction);

            var rules = new List<Objects.Rule>();

            System.Data.DataTable tb_rules;
            // Both branches run the same query in the current locale. They differ only in the
            // module identifier put on each rule: this row's identifier for an open query row with
            // no loaded module, otherwise the identifier of the module GetModule returned.
            if (this.DELEntity.openquery && rm == null) {
                tb_rules = asm_rule.SelectTable(Transaction, group_identifier, Globalization.LocaleID);
                GetRules(Transaction, tb_rules, rules, this.DELEntity.identifier, group_identifier);
            } else {
                tb_rules = asm_rule.SelectTable(Transaction, group_identifier, Globalization.LocaleID);
                GetRules(Transaction, tb_rules, rules, rm.Identifier, group_identifier);
            }

            return rules;
        }
        /// <summary>
        /// Maps every row of an unfiltered rule table. identifier, rule_id and active are cast
        /// directly and throw on DBNull. Null text becomes an empty string, null rag and fixed_rag
        /// become -1, and a null openquery reads as false. Unlike the group-filtered overload, text
        /// is not trimmed and Algorithm is left unset.
        /// </summary>
        private static void GetRules(DataLayer.BaseLayer.Transaction transaction, DataTable tb_rules, List<Objects.Rule> rules, string module, string group) {
            foreach (DataRow row in tb_rules.Rows) {
                var r = new Objects.Rule() {
                    Identifier = (string)row["identifier"],
                    Id = (int)row["rule_id"],
                    Active = (bool)row["active"],
                    OpenQuery = row["openquery"] != DBNull.Value && (bool)row["openquery"],
                    Description = row["description"] == DBNull.Value ? "" : (string)row["description"],
                    Name = row["name"] == DBNull.Value ? "" : (string)row["name"],
                    Manifestation = row["manifestation"] == DBNull.Value ? "" : (string)row["manifestation"],
                    Remediation = row["remediation"] == DBNull.Value ? "" : (string)row["remediation"],
                    RAG = row["rag"] == DBNull.Value ? -1 : (int)row["rag"],
                    FixedRAG = row["fixed_rag"] == DBNull.Value ? -1 : (int)row["fixed_rag"],
                    TestPlan = string.Empty,
                    ModuleIdentifier = module,
                    GroupIdentifier = group
                };

                // PreImage and PostImage are set only when the OS family columns are non-null;
                // otherwise they keep the DTO's defaults.
                if (row["pre_os_family"] != DBNull.Value)
                    r.PreImage = row["pre_os_family"].ToString();
                if (row["post_os_family"] != DBNull.Value)
                    r.PostImage = row["post_os_family"].ToString();
                rules.Add(r);
            }
        }
        /// <summary>
        /// hidden must be non-null because it is cast directly. A null original_rag or rag becomes
        /// -1, and null text becomes an empty string.
        /// </summary>
        private static List<Objects.RuleCustomisation> GetRuleCustomisations(DataTable tb_rules) {
            var rule_customisations = new List<Objects.RuleCustomisation>();

            foreach (DataRow row in tb_rules.Rows) {
                Objects.RuleCustomisation rc = new Objects.RuleCustomisation() {
                    Description = row["description"] == DBNull.Value ? "" : (string)row["description"],
                    RuleIdentifier = row["rule_identifier"] == DBNull.Value ? "" : (string)row["rule_identifier"],
                    Hidden = (bool)row["hidden"],
                    Orig_rag = (row["original_rag"] == DBNull.Value ? -1 : (int)row["original_rag"]),
                    RAG = (row["rag"] == DBNull.Value ? -1 : (int)row["rag"])
                };
                rule_customisations.Add(rc);
            }

            return rule_customisations;
        }

        /// <summary>
        /// Return a handle to the module within this rule module.
        /// </summary>
        /// <returns></returns>
        public Rules.RuleModule GetModule(Common.BusinessLogic.Transaction tran) {
            // The manager is chosen per database configuration from a process-wide singleton. Open
            // query rows resolve to the manager's open query module; other rows are found by
            // identifier. A null result is logged and returned, so callers must test for it, as
            // Convert and ReadRuleGroupRules do.
            RuleModuleManager mgr = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);
            Rules.RuleModule mod = DELEntity.openquery ? mgr.GetOpenQueryModule() : mgr.GetRuleModule(this.DELEntity.identifier);

            if (mod == null) {
                // This should never happen
                Logger.Error("GetModule called on a module that could not be loaded from the file system. (identifier:{0}).  Does database reflect latest RuleModule GUIDs?  Does the config reference the correct RuleModule directory.", DELEntity.identifier);
            }

            return mod;
        }
        /// <summary>
        /// Return a handle to the open query module.
        /// </summary>
        /// <returns></returns>
        public Rules.RuleModule GetOpenQueryModule(Common.BusinessLogic.Transaction tran) {
            // Same manager lookup as GetModule, but it returns the open query module regardless of
            // this row's flags.
            RuleModuleManager mgr = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier);

            Rules.RuleModule mod = mgr.GetOpenQueryModule();

            return mod;
        }

        /// <summary>
        /// deltafamily is passed straight through and selects which set of OS families the data
        /// layer reads for the rule.
        /// </summary>
        public static List<string> GetRuleOSFamilies(Common.BusinessLogic.Transaction tran, int rule_id, bool deltafamily) {
            return DataLayer.EntityLayer.asm_rule_os_family.GetRuleOSFamilies(tran.DBL_Transaction, rule_id, deltafamily);
        }

        /// <summary>
        /// Columns are converted to text and then parsed. A DBNull module id or pre_os becomes an
        /// empty string, which makes int.Parse or bool.Parse throw FormatException. bool.Parse
        /// accepts the True or False text that a bit column produces. image_id is cast directly.
        /// </summary>
        public static List<ModuleOSDependancyItem> GetModuleOSFamilies(Common.BusinessLogic.Transaction tr) {
            DataTable tb_moduleosfamilies = asm_rule_os_family.GetModuleOSFamilies(tr.DBL_Transaction);

            List<ModuleOSDependancyItem> retVal = new List<ModuleOSDependancyItem>();

            foreach (DataRow row in tb_moduleosfamilies.Rows)
            {
                var r = new ModuleOSDependancyItem
                {
                    ModuleID = int.Parse(row["rule_module_id"].ToString()),
                    FamilyName = row["family_name"].ToString(),
                    ModuleName = row["name"].ToString(),
                    FamilyIdentifier = row["family_identifier"].ToString(),
                    pre_os = bool.Parse(row["pre_os"].ToString()),
                    ModuleIdentifier = row["identifier"].ToString(),
                    ImageID = (int)row["image_id"],
                    ImageName = row["image_name"].ToString(),
                };
                
                retVal.Add(r);
            }
            return retVal;
        }


        /// <summary>
        /// Requires a loaded module for this row, because the clear is delegated to it with the
        /// data-layer transaction.
        /// </summary>
        public void ClearReport(Common.BusinessLogic.Transaction tr) {
            Rules.RuleModule module = this.GetModule(tr);

            module.ClearReport(tr.DBL_Transaction);
        }

        #region re-initialiser

        /// <summary>
        /// Re-initialises the Rule Module Manager
        /// </summary>
        /// <param name="tr"></param>
        public static void ReInitialiseRuleModuleManager(Common.BusinessLogic.Transaction tr) {
            try {
                Singleton<RuleModuleManagers>.Instance.CreateRuleModuleManager(true, tr, true, true, new LicenseClientFactory());
            } catch (Exception ex) {
                throw new Exception("Unable to ReInitialise the Rule Module Manager due to the following exception: " + ex.Message);
            }
        }



        #endregion
        #region locking

        /// <summary>
        /// Acquire rule module and application locks (if applicable)
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="applications"></param>
        /// <param name="type"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        internal Lock[] AcquireLock(Common.BusinessLogic.Transaction tr, IEnumerable<Application> applications, LockType type, User user) {
            string descr = null;

            switch (type) {
                case LockType.ReadingReport:
                    break;
                case LockType.GeneratingReport:
                    descr = "Generating report data";
                    break;
                case LockType.CriticalLock:
                    break;
            }

            var retVal = new List<Lock>();

            if (descr != null) {
                // check that there are not unexpired locks on these apps
                foreach (var app in applications) {
                    // Each application lock lasts twelve hours and is taken in tr, so it is
                    // written in that transaction.
                    retVal.Add(
                        app.AcquireLock(tr, descr, new TimeSpan(12, 00, 00), user)
                    );
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Conflict rule: a critical lock excludes every other lock. An outstanding ReadingReport
        /// plus a requested ReadingReport proceeds. An outstanding CriticalLock, or any outstanding
        /// lock when CriticalLock is requested, throws AccessDenied naming the module and the
        /// blocking lock.
        /// </summary>
        internal Lock AcquireLock(Common.BusinessLogic.Transaction tr, RuleModule.LockType type, User user) {

            // check that there are not unexpired locks on the module
            var lockz = Lock.ItemHasOutstandingLocks(tr, "RuleModule", this.DELEntity.rule_module_id);
            foreach (var l in lockz) {
                // lock_type is stored as the enum member name (see type.ToString() below), so
                // Enum.Parse can read it back. Text that is not a member name throws
                // ArgumentException.
                LockType outstanding_type = (LockType)Enum.Parse(typeof(LockType), l.DELEntity.lock_type);
                if (outstanding_type == LockType.CriticalLock || type == LockType.CriticalLock) {
                    throw new AccessDenied(String.Format("Failed to acquire lock on rule module {0}: {1}", this.DELEntity.identifier, l));
                }
            }

            // go ahead and lock it
            var component = new ProductComponent(tr, DataLayer.EntityLayer.prod_component.BOLComponent(tr, DataLayer.EntityLayer.prod_product.ASM(tr)));
            return Lock.AcquireNonConflicting(tr, component, user, "RuleModule", this.DELEntity.rule_module_id, type.ToString(), new TimeSpan(12, 00, 00));
        }

        /// <summary>
        /// Uses this instance's own transaction, not a separate session.
        /// </summary>
        internal Lock AcquireLock(RuleModule.LockType type, User user) {
            return this.AcquireLock(this.Transaction, type, user);
        }

        /// <summary>
        /// Acquire application locks using this module's transaction
        /// </summary>
        /// <param name="applications"></param>
        /// <param name="type"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        internal Lock[] AcquireLock(IEnumerable<Application> applications, LockType type, User user) {
            return this.AcquireLock(this.Transaction, applications, type, user);
        }

        /// <summary>
        /// Untick the given locks, but make sure they're our transaction's copy for them
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="locks"></param>
        internal void ReleaseLock(Common.BusinessLogic.Transaction tr, Lock[] locks) {
            // Each lock is rebound to tr when it came from another transaction, so the release is
            // written in tr. Errors are swallowed per lock, so one failed release does not stop
            // the rest.
            foreach (var lck in locks) {
                try {
                    Lock use = (lck.Transaction == tr) ? lck : new Lock(tr, lck.DELEntity);
                    use.ReleaseUnchecked();
                } catch {
                }
            }
        }
        #endregion

        /// <summary>
        /// Retrieve a report XML fragment from a populated report navigation tree
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public RuleModuleManager.ReportType RetrieveReportXML(
            List<ApplicationId> application_sids,
            int? report_customisation_id,
            NameValueCollection url,
            string login,
            CultureInfo culture,
            out string xml,
            List<ApplicationId> selected_application_sids,
            string[] merged_report_identifiers,
            int? pre_image_id,
            int? post_image_id
            ) {
            // Completes both id lists, builds the applications, and falls back to all sticky
            // applications when none were given. It records each application's state, locks the
            // applications in a separate committed session, then asks the database's manager for
            // report XML. A null report becomes NoApplicationData. The finally block releases the
            // locks in another committed session, both on success and on every exception.
            Logger.Timestamp("Starting RetrieveReportXML");
            RuleModuleManager.ReportType retval = null;

            ApplicationId.MakeComplete(Transaction, application_sids);
            ApplicationId.MakeComplete(Transaction, selected_application_sids);

            var apps = Application.BuildListFromIds(Transaction, application_sids);
            var selected_apps = Application.BuildListFromIds(Transaction, selected_application_sids);

            Lock[] locks = null;
            try {
                // retrieve application states
                var application_states = new Dictionary<ApplicationId, string>();
                // The sticky applications are read inside their own ServiceHelper session, which
                // is committed before locking starts.
                if (apps == null || apps.Count == 0) {
                    // retrieve all the sticky apps, and use those as the 'all apps' list
                    apps = new List<Application>();
                    using (var sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Transaction.Token)) {
                        // The read itself goes through this.Transaction; sh only brackets it with
                        // a begin and commit.
                        sh.BeginTran();
                        DataLayer.EntityLayer.asm_application[] app_list = DataLayer.EntityLayer.asm_application.RetrieveAllStickyApps(this.Transaction);
                        foreach (DataLayer.EntityLayer.asm_application da in app_list) {
                            Application app = new Application(this.Transaction, da);
                            apps.Add(app);
                        }
                        sh.CommitTran();
                    }
                }

                var APP_IDs = new List<ApplicationId>();
                foreach (Application ap in apps) {
                    // Dictionary.Add throws ArgumentException if the same application appears
                    // twice in the list.
                    application_states.Add(ap.ApplicationId, ap.GetApplicationState());

                    APP_IDs.Add(ap.ApplicationId);
                }

                var SELECTED_APP_IDs = new List<ApplicationId>();
                // A null selected list is sent to the manager as an empty list.
                if (selected_apps != null)
                    foreach (Application ap in selected_apps) {
                        SELECTED_APP_IDs.Add(ap.ApplicationId);
                    }

                // Locking uses its own session and commits immediately, so the lock rows do not
                // depend on the outcome of this.Transaction. With ReadingReport, AcquireLock
                // returns an empty array and no application lock is written.
                ServiceHelper lock_sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token);
                try {
                    // acquire repository lock

                    Logger.Timestamp("Lock the applications");
                    lock_sh.BeginTran();
                    locks = this.AcquireLock(lock_sh.Transaction, apps, RuleModule.LockType.ReadingReport, this._user);
                    lock_sh.CommitTran();
                    Logger.Timestamp("Locked the applications");
                } finally {
                    if (lock_sh != null) {
                        lock_sh.Dispose();
                    }
                }

                // The tab modules come from a full read of modules, groups and rules.
                List<Objects.RuleModule> RuleModulesForTabGeneration = GetModulesForReportNavigationTabs();


                var report_manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(this.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                // A null report_customisation_id is sent to the manager as 1.
                retval = report_manager.GetReportData(this.Transaction, APP_IDs,
                    application_states, url, out xml, culture, SELECTED_APP_IDs,
                    RuleModulesForTabGeneration, merged_report_identifiers, _user, report_customisation_id ?? 1, pre_image_id, post_image_id);

                // this would happen when no longest match can be found for this appset within the merged report
                if (retval == null) {
                    // Raised inside the try, so the finally block below still releases the locks.
                    throw new NoApplicationData();
                }

            } finally {
                // locks is null when locking failed. The unlock session then just begins and
                // commits with nothing to release.
                ServiceHelper unlock_sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token);
                try {
                    unlock_sh.BeginTran();
                    if (locks != null && locks.Length > 0) {
                        // release repository lock
                        Logger.Timestamp("Unlock the applications");
                        this.ReleaseLock(unlock_sh.Transaction, locks);
                        Logger.Timestamp("Unlocked the applications");
                    }
                    unlock_sh.CommitTran();
                } finally {
                    if (unlock_sh != null) {
                        unlock_sh.Dispose();
                    }
                }
            }
            Logger.Timestamp("Ended RetrieveReportXML");
            return retval;
        }

        /// <summary>
        /// Keeps every module except custom-report product modules that have no rules. Example: a
        /// custom report with zero rules is dropped; a custom report with one rule is kept, and so
        /// is any other module, even with zero rules.
        /// </summary>
        private List<Objects.RuleModule> GetModulesForReportNavigationTabs() {

            List<Objects.Rule> rules;
            List<Objects.RuleGroup> bolo_groups;
            List<Objects.RuleModule> bolo_modules;
            List<Objects.ReportCustomisation> customisations;
            List<Objects.Attribute> attributes;

            ReadModulesGroupsRulesCustomisations(this.Transaction, out bolo_modules, out bolo_groups, out rules, out customisations, out attributes);

            return bolo_modules.Where(module => (!module.ProductName.Equals("Custom Reports") || rules.Any(r => r.ModuleIdentifier == module.Identifier))).ToList();
        }

        public RuleModuleManager.ReportType RetrieveReportXML(
            List<ApplicationId> application_sids,
            int? report_customisation_id,
            NameValueCollection url,
            string login,
            CultureInfo culture,
            out string xml,
            out string xsl,
            List<ApplicationId> selected_application_sids,
            string[] merged_report_identifiers,
            int? pre_image_id,
            int? post_image_id
            ) {
            // Same locking and report-data flow as the other overload, plus the XSLT. After the
            // locks are released, the stylesheet is taken from the module named in the report data
            // and its placeholders are filled.
            Logger.Timestamp("Starting RetrieveReportXML");




            ApplicationId.MakeComplete(Transaction, application_sids);
            ApplicationId.MakeComplete(Transaction, selected_application_sids);

            RuleModuleManager.ReportType retval = null;

            var apps = Application.BuildListFromIds(Transaction, application_sids);
            var selected_apps = Application.BuildListFromIds(Transaction, selected_application_sids);

            Lock[] locks = null;
            try {
                // retrieve application states
                var application_states = new Dictionary<ApplicationId, string>();
                if (apps == null || apps.Count == 0) {
                    // retrieve all the sticky apps, and use those as the 'all apps' list
                    apps = new List<Application>();
                    using (var sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token)) {
                        sh.BeginTran();
                        DataLayer.EntityLayer.asm_application[] app_list = asm_application.RetrieveAllStickyApps(this.Transaction);
                        foreach (DataLayer.EntityLayer.asm_application da in app_list) {
                            Application app = new Application(this.Transaction, da);
                            apps.Add(app);
                        }
                        sh.CommitTran();
                    }
                }

                var APP_IDs = new List<ApplicationId>();
                foreach (Application ap in apps) {
                    application_states.Add(ap.ApplicationId, ap.GetApplicationState());

                    APP_IDs.Add(ap.ApplicationId);
                }

                var SELECTED_APP_IDs = new List<ApplicationId>();
                if (selected_apps != null)
                    foreach (Application ap in selected_apps) {
                        SELECTED_APP_IDs.Add(ap.ApplicationId);
                    }

                ServiceHelper lock_sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token);
                try {
                    // acquire repository lock

                    Logger.Timestamp("Lock the applications");
                    lock_sh.BeginTran();
                    locks = this.AcquireLock(lock_sh.Transaction, apps, RuleModule.LockType.ReadingReport, this._user);
                    lock_sh.CommitTran();
                    Logger.Timestamp("Locked the applications");
                } finally {
                    if (lock_sh != null) {
                        lock_sh.Dispose();
                    }
                }

                List<Objects.RuleModule> RuleModulesForTabGeneration = GetModulesForReportNavigationTabs();


                // 1 is the customisation id used when none is given, the same default as in the
                // other overload.
                if (report_customisation_id == null) {
                    report_customisation_id = 1;
                }

                var report_manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(this.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                retval = report_manager.GetReportData(this.Transaction, APP_IDs,
                    application_states, url, out xml, culture, SELECTED_APP_IDs,
                    RuleModulesForTabGeneration, merged_report_identifiers, this._user, report_customisation_id.Value, pre_image_id, post_image_id);

                // this would happen when no longest match can be found for this appset within the merged report
                if (retval == null) {
                    throw new NoApplicationData();
                }

            } finally {
                ServiceHelper unlock_sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token);
                try {
                    unlock_sh.BeginTran();
                    if (locks != null && locks.Length > 0) {
                        // release repository lock
                        Logger.Timestamp("Unlock the applications");
                        this.ReleaseLock(unlock_sh.Transaction, locks);
                        Logger.Timestamp("Unlocked the applications");
                    }
                    unlock_sh.CommitTran();
                } finally {
                    if (unlock_sh != null) {
                        unlock_sh.Dispose();
                    }
                }
            }

            {
                // Reached only when no exception escaped, so retval is non-null. The report's
                // module is looked up by identifier, which throws ASMException if the identifier
                // is unknown.
                RuleModule thisModule = new RuleModule(this.Transaction, this._user, retval.rule_module_identifier);
                Rules.RuleModule module = thisModule.GetModule(this.Transaction);

                //if its a custom module we need to load this way. But for standard modules that can't be customised we must use module.LoadData().
                if (module.OpenQuery) {
                    // GetModule hands every open query row the manager's open query module. That
                    // object is cleared and reloaded with this report's guid and identifier before
                    // the stylesheet is built. The object the manager returned is changed in
                    // place; no copy is made here.
                    module.Clear();
                    module.Identifier = thisModule.DELEntity.identifier;
                    module.LoadData(this.Transaction, thisModule.DELEntity.guid, thisModule.DELEntity.identifier);
                }

                // The stylesheet depends on both the report resolution and the culture.
                xsl = module.GetXSLT(retval.resolution, culture);


                // The banner is inserted before the snippet replacements below.
                xsl = AddTechPreviewBanner(xsl, thisModule, retval.resolution, "Early Access Feature");

                // These three placeholders are replaced unconditionally; String.Replace returns
                // the string unchanged when a marker is absent.
                xsl = xsl.Replace("<!--INSERT_RAG_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetJournalRagsXsltSnippet());
                xsl = xsl.Replace("<!--INSERT_REPORT_ICON_SNIPPET-->", RuleModuleManager.GetInsertReportIconSnippet());
                xsl = xsl.Replace("<!--REPORT_TITLE_SNIPPET-->", RuleModuleManager.GetReportTitleSnippet());

                var NODE_CANDIDATES = new Dictionary<string, string>() {
                    {"<!--COUNT_RAGS_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetCountRagsXsltSnippet()},
                    {"<!--COUNT_QS_RAGS_SNIPPET_REPLACEABLE-->", RuleModuleManager.GetCountQSRagsXsltSnippet()},
                    {"<!--COUNT_RAGS_SCHEMA_AGNOSTIC_REPLACEABLE-->", RuleModuleManager.GetCountAgnosticRagsXsltSnippet()}
                };

                // The Contains test only skips the Replace call; the output is the same either
                // way.
                foreach (var nodecandidate in NODE_CANDIDATES) {
                    if (xsl.Contains(nodecandidate.Key))
                        xsl = xsl.Replace(nodecandidate.Key, nodecandidate.Value);
                }

                BriveTor.ASM.Common.Logger.Timestamp("building the charts for html");

                return retval;
            }
        }

        /// <summary>
        /// For tech-preview modules, {TECH_PREVIEW_BANNER} is replaced by banner markup: a PDF Text
        /// element for pdf_summary, and an HTML div for every other resolution. For other modules
        /// the placeholder is replaced by an empty string, which removes it from the stylesheet.
        /// </summary>
        private string AddTechPreviewBanner(string xsl, RuleModule current_rule_module, RuleModuleManager.Resolution resolution, string banner_text) {

            string tech_preview_banner = string.Empty;
            string xml = string.Empty;

            bool tech_preview = current_rule_module.DELEntity.techpreview;

            if (tech_preview) {

                switch (resolution) {
                    case RuleModuleManager.Resolution.pdf_summary:

                        tech_preview_banner = GetTechnicalPreviewPDFText(banner_text);
                        break;

                    default:

                        tech_preview_banner = GetTechnicalPreviewHtml(banner_text);
                        break;

                }

                int original_length = xsl.Length;
                int new_length = xml.Length;

                bool changed = original_length != new_length;

                xml = xsl.Replace("{TECH_PREVIEW_BANNER}", tech_preview_banner);

                if (!changed) throw new ASMException("Could not add preview text to report");

                return xml;
            }

            return xsl.Replace("{TECH_PREVIEW_BANNER}", tech_preview_banner);

        }

        /// <summary>
        /// banner_text is inserted into the element content by String.Format without escaping; the
        /// only caller shown passes a constant literal.
        /// </summary>
        private string GetTechnicalPreviewPDFText(string banner_text) {

            string text;

            text = String.Format(@"<Text Alignment=""Right"" Style=""TechnicalPreview"" >{0}</Text>",
                                 banner_text);

            return text;

        }

        /// <summary>
        /// Same as the PDF variant, but produces an HTML div wrapping a heading with the banner
        /// text.
        /// </summary>
        private string GetTechnicalPreviewHtml(string banner_text) {

            string text;

            text = String.Format(@"<div id=""technicalpreview_div"" runat=""server""><h2 class=""technicalpreview"">{0}</h2></div>",
                                 banner_text);

            return text;

        }

        /// <summary>
        /// Apply global filters that are possibly applicable to the supplied rule module.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="rule_module"></param>
        /// <param name="xml"></param>
        public static void ApplyFilters(Common.BusinessLogic.Transaction tran, RuleModule bol_rule_module, Rules.RuleModule rma_rule_module, RuleModuleManager.Resolution resolution, ref string xml, int? report_customisation_id) {

            // Skipped when xml equals <error /> ignoring case. The compatibility filter always
            // runs first; the customisation filter is added only for a non-null id. Each filter
            // runs only if the loaded module supports its identifier at this resolution. The XML
            // is parsed afresh for each filter because Transform returns a string.
            Logger.Timestamp("applying filters to xml");

            // do not waste time for empty documents
            if (string.Compare(xml, "<error />", StringComparison.OrdinalIgnoreCase) != 0) {
                List<IReportFilter> filters = new List<IReportFilter>() { new CompatibilityManagement(tran, bol_rule_module) };

                //If we have a report_customisation_id we want to customise the report
                if (report_customisation_id != null) {
                    filters.Add(new ReportCustomisationFilter(tran, report_customisation_id, bol_rule_module));
                }

                foreach (var f in filters) {
                    if (rma_rule_module.ReportSupportsFilter(f.Identifier, resolution)) {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        xml = f.Transform(tran, doc);
                    }
                }
            }

            Logger.Timestamp("applied filters to xml");
        }

        #region data retrieval related methods

        /// <summary>
        /// Acts only on modules whose active flag differs: the row is updated, the loaded module is
        /// flagged the same way, and the module is queued for one reporting refresh. ASMException
        /// is collected per module; other exception types end the loop at once. The refresh runs
        /// before the collected errors are thrown, so successful changes are still refreshed.
        /// </summary>
        public static void UpdateRuleModules(Common.BusinessLogic.Transaction tr, List<Objects.RuleModule> gui_rule_modules) {
            var exceptions = new BatchExceptions("Failed to update some Rule Modules");
            var user = new AuthenticatedUser().GetUser(tr);

            var to_refresh = new List<Objects.RuleModule>();

            foreach (var gui_rm in gui_rule_modules) {
                try {
                    var rm = new RuleModule(tr, user, gui_rm.Id);
                    if (gui_rm.Active != rm.DELEntity.active) {
                        rm.DELEntity.active = gui_rm.Active;
                        rm.DELEntity.Update(tr);

                        // Keeps the in-memory module in step with the row without rebuilding the
                        // manager.
                        rm.GetModule(tr).Active = gui_rm.Active;

                        to_refresh.Add(gui_rm);
                    }
                } catch (ASMException ex) {
                    exceptions.AddException(ex);
                }
            }

            // Nothing is refreshed when no module's flag changed.
            if (to_refresh.Count > 0) {
                // Rule change requires reporting DB update, so update the reporting DB
                ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);
                reporting_admin.RefreshDueToRuleModuleChange(to_refresh);
            }

            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Same pattern as UpdateRuleModules, applied to groups. Here, though, the reporting
        /// refresh always runs and receives every group passed in, changed or not.
        /// </summary>
        public void UpdateRuleGroups(List<Objects.RuleGroup> gui_rule_groups) {
            var exceptions = new BatchExceptions("Failed to update some rules");

            foreach (var gui_rg in gui_rule_groups) {
                try {
                    var rg = new RuleGroup(this.Transaction, gui_rg.Id);
                    if (gui_rg.Active != rg.DELEntity.active) {
                        rg.DELEntity.active = gui_rg.Active;
                        rg.DELEntity.Update(this.Transaction);

                        // The loaded module's group is found by identifier and flagged to match
                        // the row.
                        this.GetModule(this.Transaction).GetRuleGroup(gui_rg.Identifier).Active = gui_rg.Active;
                    }
                } catch (ASMException ex) {
                    exceptions.AddException(ex);
                }
            }

            // Need to check for open queries
            ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(this.Transaction, _user);
            // ToList copies the list, so the refresh gets its own instance.
            reporting_admin.RefreshDueToRuleGroupChange(gui_rule_groups.ToList());

            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// Writes only the row; the loaded module and the reporting repository are left unchanged.
        /// </summary>
        public void Activate(bool active) {
            this.DELEntity.active = active;
            this.DELEntity.Update(this.Transaction);
        }

        /// <summary>
        /// Every rule is written through Rule.Activate, whether or not its flag changed. The loaded
        /// module's copy is updated only when GetRule finds it. The refresh receives every rule
        /// passed in.
        /// </summary>
        public void UpdateRules(List<Objects.Rule> gui_rules) {
            var exceptions = new BatchExceptions("Failed to update some rules");

            foreach (var gui_r in gui_rules) {
                try {
                    var r = new Rule(this.Transaction, gui_r.Id);
                    r.Activate(gui_r.Active);

                    var to_update = this.GetModule(this.Transaction).GetRule(gui_r.Identifier);

                    if (to_update != null) {
                        to_update.Active = gui_r.Active;
                    }
                } catch (ASMException ex) {
                    exceptions.AddException(ex);
                }
            }

            // Need to check for open queries
            ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(this.Transaction, this._user);
            reporting_admin.RefreshDueToRuleChange(gui_rules);

            exceptions.ThrowOnExceptions();
        }

        /// <summary>
        /// rules_csv is passed to the data layer as is. Rows whose id is empty, not an integer or 0
        /// are skipped, and repeats are dropped keeping first-seen order. Example: rows 4, empty,
        /// 4, x and 7 give [4, 7].
        /// </summary>
        public static List<int> GetModuleIdsForRules(Common.BusinessLogic.Transaction tr, string rules_csv) {
            var module_Ids = new List<int>();

            System.Data.DataTable tb_moduleids = asm_rule_module.GetModuleIdsForRules(tr, rules_csv);

            foreach (System.Data.DataRow row in tb_moduleids.Rows) {

                string raw_module_id = row["rule_module_id"].ToString();

                int module_id = 0;

                if (!String.IsNullOrEmpty(raw_module_id)) {
                    int.TryParse(raw_module_id, out module_id);
                }

                if (module_id != 0 && !module_Ids.Contains(module_id)) {
                    module_Ids.Add(module_id);
                }

            }

            return module_Ids;
        }

        

        /// <summary>
        /// An empty id list returns two empty lists and customised false, without locking.
        /// Otherwise the module lock and the application locks are taken first. The finally block
        /// releases both whatever happens, and swallows errors from the release.
        /// </summary>
        public Pair<List<int>, List<int>> GetRAGforApps(List<ApplicationId> application_ids, out bool customised) {
            customised = false;
            var retVal = new Pair<List<int>, List<int>>(new List<int>(), new List<int>());

            if (application_ids.Count == 0) {
                // no apps specified
                return retVal;
            }

            ApplicationId.MakeComplete(Transaction, application_ids);
            var apps = Application.BuildListFromIds(this.Transaction, application_ids);

            Lock mod_lock;
            Lock[] repo_locks;
            using (var sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token)) {
                sh.BeginTran();
                // This overload writes the module lock in this.Transaction, not in sh. sh only
                // carries the application locks, which are empty for ReadingReport.
                mod_lock = this.AcquireLock(LockType.ReadingReport, this._user);
                repo_locks = this.AcquireLock(sh.Transaction, apps, LockType.ReadingReport, this._user);
                sh.CommitTran();
            }

            try {
                var app_set = new DataLayer.EntityLayer.asm_application[apps.Count];
                // cnt starts at -1 and is incremented before use, so the entities fill indices 0
                // to Count-1 in application order.
                int cnt = -1;
                foreach (var a in apps) {
                    cnt++;
                    app_set[cnt] = a.DELEntity;
                }

                retVal = this.GetModule(this.Transaction).GetRAGforApps(this.Transaction, app_set, out customised);

                // The finally block runs after retVal is computed and before it is returned to the
                // caller.
                return retVal;

            } finally {
                try {
                    using (var sh = new ServiceHelper(this.Transaction.DBL_Transaction.DBConfiguration, this.Token)) {
                        sh.BeginTran();
                        // Application locks go through ReleaseLock, which rebinds them to sh
                        // before releasing.
                        if (repo_locks != null && repo_locks.Length > 0) {
                            this.ReleaseLock(sh.Transaction, repo_locks);
                        }
                        // The module lock is released as is, without the rebinding ReleaseLock
                        // applies to the application locks.
                        mod_lock.ReleaseUnchecked();
                        sh.CommitTran();
                    }
                } catch { };
            }
        }

        /// <summary>
        /// Static and lock-free, unlike the instance GetRAGforApps. An empty list returns an empty
        /// ApplicationReportRAGS with customised false. Otherwise the entities go straight to the
        /// rule module architecture for the given module ids.
        /// </summary>
        public static Objects.ApplicationReportRAGS GetRAGforAllApps(Common.BusinessLogic.Transaction tr, List<ApplicationId> application_ids, List<int> moduleId, out bool customised) {
            customised = false;
            Objects.ApplicationReportRAGS retVal = new Objects.ApplicationReportRAGS();

            if (application_ids.Count == 0) {
                // no apps specified
                return retVal;
            }

            ApplicationId.MakeComplete(tr, application_ids);
            var apps = Application.BuildListFromIds(tr, application_ids);

            DataLayer.EntityLayer.asm_application[] app_set = new DataLayer.EntityLayer.asm_application[apps.Count];
            int cnt = -1;
            foreach (var a in apps) {
                cnt++;
                app_set[cnt] = a.DELEntity;
            }

            retVal = Rules.RuleModule.GetRAGforAllApps(tr, app_set, moduleId, out customised);

            return retVal;
        }

        #region thresholds

        /// <summary>
        /// Only thresholds whose algorithm is the file-count or registry-count name are read, with
        /// file-count entries listed first. The ClauseBuilder made for the first probe also builds
        /// the second clause.
        /// </summary>
        public static List<Threshold> ReadComplexityThresholds(Common.BusinessLogic.Transaction tr, int rule_module_id) {

            // retrieve File Count operators
            DataLayer.EntityLayer.perf_threshold threshold1 = new DataLayer.EntityLayer.perf_threshold();
            ClauseBuilder cb = new ClauseBuilder(threshold1);
            DataLayer.EntityLayer.perf_threshold[] thresholdz_file = threshold1.LookupWhere(tr, cb.MakeClause("algorithm", "=", "THRESHOLD_FILE_COUNT"));

            // retrieve Registry Count operators
            DataLayer.EntityLayer.perf_threshold threshold2 = new DataLayer.EntityLayer.perf_threshold();
            DataLayer.EntityLayer.perf_threshold[] thresholdz_registry = threshold2.LookupWhere(tr, cb.MakeClause("algorithm", "=", "THRESHOLD_REGISTRY_COUNT"));

            List<Threshold> thresholds = new List<Threshold>();
            foreach (DataLayer.EntityLayer.perf_threshold ptr in thresholdz_file) {
                var t = new Threshold();
                t.Algorithm = ptr.algorithm;
                t.Amber = ptr.amber;
                t.Id = ptr.threshold_id;
                t.Red = ptr.red;
                thresholds.Add(t);
            }

            foreach (DataLayer.EntityLayer.perf_threshold ptr in thresholdz_registry) {
                var t = new Threshold();
                t.Algorithm = ptr.algorithm;
                t.Amber = ptr.amber;
                t.Id = ptr.threshold_id;
                t.Red = ptr.red;
                thresholds.Add(t);
            }

            return thresholds;
        }

        /// <summary>
        /// Upserts each given threshold by algorithm name: a single matching row is updated, and no
        /// match creates a row. An empty input returns the stored thresholds and changes nothing.
        /// If no error occurred, stored thresholds whose algorithm is absent from the input are
        /// deleted. Example: with stored file and registry thresholds and only the file one passed
        /// in, the registry row is deleted.
        /// </summary>
        public static List<Threshold> SynchroniseComplexityThresholds(Common.BusinessLogic.Transaction tr, int module_id, List<Threshold> thresholds) {

            var synchronised = new List<Threshold>();
            var exceptions = new BatchExceptions("Failed to synchronise some Thresholds");

            // Stored thresholds are read before any change, so the delete pass compares against
            // the state at entry.
            var existing_thresholds = ReadComplexityThresholds(tr, module_id);

            if (thresholds.Count == 0) {
                // no new items, so just return the existing ones
                return existing_thresholds;
            }

            // read existing operators
            // we don't expect to add/delete any operators here, we're only interested in the selections taken from existing operators

            DataLayer.EntityLayer.perf_threshold threshold;
            foreach (var t in thresholds) {
                try {
                    threshold = new DataLayer.EntityLayer.perf_threshold() {
                        algorithm = t.Algorithm
                    };
                    // The probe carries only the algorithm name, so the match does not involve any
                    // module id.
                    DataLayer.EntityLayer.perf_threshold[] existing = threshold.Lookup(tr);
                    if (existing.Length == 1) {
                        threshold = existing[0];
                        threshold.algorithm = t.Algorithm;
                        threshold.amber = t.Amber;
                        threshold.red = t.Red;
                        threshold.Update(tr);
                    } else if (existing.Length == 0) {
                        threshold = new DataLayer.EntityLayer.perf_threshold() {
                            algorithm = t.Algorithm,
                            amber = t.Amber,
                            red = t.Red
                        };
                        threshold.Create(tr);
                    }

                    var t_intermediate = new Threshold() {
                        Algorithm = threshold.algorithm,
                        Amber = threshold.amber,
                        Id = threshold.key_id,
                        Red = threshold.red
                    };
                    synchronised.Add(t_intermediate);

                } catch (ASMException ex) {
                    exceptions.AddException(ex);
                }
            }

            // Non-exception so far
            if (exceptions.EncounteredExceptions.Count == 0) {
                // now we need to check if we need to delete any thresholds
                foreach (var orig in existing_thresholds) {
                    bool sync_contains = false;
                    foreach (var sync in synchronised) {
                        if (orig.Algorithm == sync.Algorithm) {
                            sync_contains = true;
                            break;
                        }
                    }

                    if (!sync_contains) {
                        // delete it
                        DataLayer.EntityLayer.perf_threshold to_delete = new DataLayer.EntityLayer.perf_threshold() {
                            threshold_id = orig.Id
                        };
                        // Deletion uses a probe that carries only the threshold id.
                        to_delete.Delete(tr);
                    }
                }

                // there is a change so the reports must be regenerated
                AuthenticatedUser user = new AuthenticatedUser();
                // The refresh runs whenever no error occurred, even if every value was unchanged.
                User authenticated_user = user.GetUser(tr);

                ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, authenticated_user);
                reporting_admin.RefreshDueToApplicationComplexityThresholdChange();

            }

            // Collected ASMExceptions are thrown only after the loop. If any were collected, the
            // delete and refresh step was skipped.
            exceptions.ThrowOnExceptions();

            return synchronised;
        }

        #endregion

        /// <summary>
        /// Runs the full hierarchy read and keeps only the modules, sorted by product name; ToList
        /// returns a copy.
        /// </summary>
        public static List<Objects.RuleModule> GetAllRuleModules(Common.BusinessLogic.Transaction tr) {
            List<Objects.Rule> bolo_rules;
            List<Objects.RuleModule> bolo_modules;
            List<Objects.RuleGroup> bolo_groups;
            List<Objects.ReportCustomisation> bolo_customisations;
            List<Objects.Attribute> bolo_attributes;
            ReadModulesGroupsRulesCustomisations(tr, out bolo_modules, out bolo_groups, out bolo_rules, out bolo_customisations, out bolo_attributes);
            return bolo_modules.ToList();
        }

        /// <summary>
        /// Loads modules, all groups, rules and rule attributes in single queries. It then builds
        /// the hierarchy in memory with DataTable.Select per module, group and rule. Modules are
        /// sorted by product name first, so groups, rules and attributes follow that order.
        /// </summary>
        public static void ReadModulesGroupsRulesCustomisations(Common.BusinessLogic.Transaction tr, out List<Objects.RuleModule> bolo_modules, out List<Objects.RuleGroup> bolo_groups, out List<Objects.Rule> bolo_rules, out List<Objects.ReportCustomisation> bolo_customisations, out List<Objects.Attribute> bolo_attributes) {

            var user = new AuthenticatedUser().GetUser(tr);
            bolo_modules = new List<Objects.RuleModule>();
            bolo_groups = new List<Objects.RuleGroup>();
            bolo_rules = new List<Objects.Rule>();
            bolo_attributes = new List<Objects.Attribute>();

            DataLayer.EntityLayer.asm_rule_module[] retrievalResults = DataLayer.EntityLayer.asm_rule_module.RetrieveAll(tr);
           
            DataTable tb_rulegroups = DataLayer.EntityLayer.asm_rule_group.SelectTable(tr);
            // The locale id is constant here, unlike ReadRuleGroupRules, which uses the current
            // locale.
            DataTable tb_rules = DataLayer.EntityLayer.asm_rule.SelectTable(tr, 1033);
            DataTable tb_attributes = DataLayer.EntityLayer.att_attribute.SelectTable(tr, "rule", "child");

            DataLayer.EntityLayer.act_action.RetrieveAll(tr);
            using (var lic_client = new LicenseClientFactory().GetLicenseClient(tr)) {

                foreach (DataLayer.EntityLayer.asm_rule_module rm in retrievalResults) {
                    var modRetriever = new RuleModule(tr, user, rm);
                    bolo_modules.Add(modRetriever.Convert(lic_client));
                }
            }

            // Ordinal comparison: uppercase sorts before lowercase, and a null product name sorts
            // first.
            bolo_modules.Sort(delegate(Objects.RuleModule l, Objects.RuleModule r) { return string.Compare(l.ProductName, r.ProductName, StringComparison.Ordinal); });

            foreach (Objects.RuleModule m in bolo_modules) {
                // Groups are tagged with the DTO's Id and Identifier, which come from the database
                // row and not from the loaded module.
                RuleModule.GetGroups(tb_rulegroups, m.Id, m.Identifier, bolo_groups);
            }

            foreach (Objects.RuleGroup rg in bolo_groups) {
                // This overload filters by group id, trims text and queries each rule's OS
                // families, which adds two queries per rule.
                GetRules(tr, tb_rules, rg.Id, bolo_rules, rg.ModuleIdentifier, rg.Identifier);
            }

            foreach (Objects.Rule rule in bolo_rules) {
                GetAttributes(tb_attributes, rule.Id, bolo_attributes, rule.Identifier);
            }

            // Now the non-object attributes 
            List<Objects.Attribute> tempattributes = new List<Objects.Attribute>();
            // Children are gathered in a separate list and appended afterwards, because adding to
            // bolo_attributes while iterating it would throw InvalidOperationException. Only one
            // level is collected; children of children are not searched.
            foreach (Objects.Attribute at in bolo_attributes) {
                GetCildAttributes(tb_attributes, at.Id, tempattributes, at.LongIdentifier);
            }

            foreach (Objects.Attribute tmpAtt in tempattributes) {
                bolo_attributes.Add(tmpAtt);
            }

            bolo_customisations = ReportCustomisation.Read(tr, new List<int>());
        }

        /// <summary>
        /// Returns a DataSet containing all the rule module information for ruleviewer.
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static RuleModuleDataSet RuleModuleDataSetRead(Common.BusinessLogic.Transaction tr, string token) {

            // Fills the typed dataset through the module entity's Fill on this transaction.
            var retVal = new RuleModuleDataSet();
            DataLayer.EntityLayer.asm_rule_module rule_module = new DataLayer.EntityLayer.asm_rule_module();
            rule_module.Fill(tr, retVal);

            return retVal;

        }

        /// <summary>
        /// Delegates creation of the group rows in the dataset to the data layer and returns the id
        /// it gives back.
        /// </summary>
        public static int CreateOQRuleGroup(Common.BusinessLogic.Transaction tr, RuleModuleDataSet groupDataSet) {
            return DataLayer.EntityLayer.asm_rule_group.CreateOQGroup(tr, groupDataSet);
        }

        /// <summary>
        /// Creates a new OpenQuery Module
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="modulename"></param>
        /// <returns></returns>
        public static int CreateOQRuleModule(Common.BusinessLogic.Transaction tr, string modulename, string description, bool isStack, ServiceHelper sh) {

            //Get the license key, expiry, openquery and product from the openquery module
            DataLayer.EntityLayer.asm_rule_module rule_module = new DataLayer.EntityLayer.asm_rule_module();
            // The open query template row supplies licence key, expiry, product and tech-preview
            // flag, and exactly one such row must exist. The new module gets a new guid, a
            // sanitised unique identifier, and the caller's name, description and stack flag. A
            // report row sharing the identifier is created with it.
            rule_module.identifier = "OpenQueryModule";
            int new_module_id;



            DataLayer.EntityLayer.asm_rule_module[] existing_modules = rule_module.FindByIdentifier(tr.DBL_Transaction);

            if (existing_modules.Length == 0) {
                throw new Exception("Unable to create a new Rule Module because the module with the identifier: " + rule_module.identifier + " could not be found in the database.");
            } else if (existing_modules.Length > 1) {
                throw new Exception("Unable to create a new Rule Module because more than one module was found with the identifier: " + rule_module.identifier + ". There should only ever be one of these.");
            } else {
                try {

                    // Example: My Report! becomes MyReport, or MyReport_1 when MyReport is already
                    // taken.
                    string proposedidentifier = SuggestOQModuleIdentifier(tr, modulename);

                    DataLayer.EntityLayer.asm_rule_module new_rule_module = new DataLayer.EntityLayer.asm_rule_module() {
                        guid = Guid.NewGuid(),
                        identifier = proposedidentifier,
                        licensekey = existing_modules[0].licensekey,
                        active = true,
                        expiry = existing_modules[0].expiry,
                        description = description,
                        name = modulename,
                        product = existing_modules[0].product,
                        openquery = true,
                        techpreview = existing_modules[0].techpreview,
                        stack = isStack
                    };
                    new_rule_module.Create(tr.DBL_Transaction);
                    new_module_id = new_rule_module.rule_module_id;


                    // The report row is linked to the module only by sharing its identifier. Its
                    // axis identifiers are constants, and last_updated is in local time.
                    var rep = new DataLayer.EntityLayer.rep_report
                    {
                        identifier = new_rule_module.identifier,
                        axis_one_identifier = "axis.applications",
                        axis_two_identifier = "axis.rulegroups",
                        axis_three_identifier = "axis.rules",
                        last_updated = DateTime.Now,
                        axis_four_identifier = "axis.images"
                    };
                    rep.Create(tr.DBL_Transaction);

                } catch (Exception ex) {
                    // A failure in either create is rethrown carrying only the message.
                    throw new Exception("Unable to Create a new OpenQuery Rule Module because of the following exception: " + ex.Message);
                }

            }

            return new_module_id;

        }
        /// <summary>
        /// Updates an existing OpenQuery Module
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="module_id"></param>
        /// <returns></returns>
        public static bool UpdateOQRuleModule(Common.BusinessLogic.Transaction tr, int module_id, string newmodulename, string newmoduledescription) {
            // Updates the name and description of the row with this id; the openquery flag is not
            // checked. Zero or several rows throw before the try, so those messages are not
            // wrapped; update errors are wrapped.
            DataLayer.EntityLayer.asm_rule_module check_module = new DataLayer.EntityLayer.asm_rule_module();
            check_module.rule_module_id = module_id;

            DataLayer.EntityLayer.asm_rule_module[] result = check_module.Lookup(tr.DBL_Transaction);

            if (result.Length == 0) {
                throw new Exception("UpdateOQRuleModule failed because the module id: " + module_id.ToString(CultureInfo.InvariantCulture) + " could not be found.");
            } else if (result.Length > 1) {
                throw new Exception("UpdateOQRuleModule failed because more than one module was found with the id: " + module_id.ToString(CultureInfo.InvariantCulture));
            } else {

                try {

                    foreach (DataLayer.EntityLayer.asm_rule_module rm in result) {

                        rm.name = newmodulename;
                        rm.description = newmoduledescription;
                        rm.Update(tr.DBL_Transaction);
                    }

                    return true;

                } catch (Exception ex) {
                    throw new Exception("UPdateOQRuleModule failed because of the following exception: " + ex.Message);
                }

            }
        }


        /// <summary>
        /// Updates an existing OpenQuery Module
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="module_id"></param>
        /// <returns></returns>
        public static bool UpdateOQRuleModule(Common.BusinessLogic.Transaction tr, int module_id, string newProduct) {
            // Same lookup rules as the name-and-description overload, but only the product column
            // changes.
            DataLayer.EntityLayer.asm_rule_module check_module = new DataLayer.EntityLayer.asm_rule_module();
            check_module.rule_module_id = module_id;

            DataLayer.EntityLayer.asm_rule_module[] result = check_module.Lookup(tr.DBL_Transaction);

            if (result.Length == 0) {
                throw new Exception("UpdateOQRuleModule failed because the module id: " + module_id.ToString(CultureInfo.InvariantCulture) + " could not be found.");
            }
            if (result.Length > 1) {
                throw new Exception("UpdateOQRuleModule failed because more than one module was found with the id: " + module_id.ToString(CultureInfo.InvariantCulture));
            }

            try {

                foreach (DataLayer.EntityLayer.asm_rule_module rm in result) {

                    rm.product = newProduct;
                    rm.Update(tr.DBL_Transaction);
                }

                return true;

            } catch (Exception ex) {
                throw new Exception("UPdateOQRuleModule failed because of the following exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true or throws; the deletion itself is done by the data layer.
        /// </summary>
        public static bool DeleteOQRuleModule(Common.BusinessLogic.Transaction tr, string moduleidentifier) {
            try {
                DataLayer.EntityLayer.asm_rule_module.DeleteModule(tr.DBL_Transaction, moduleidentifier);
                return true;
            } catch (Exception ex) {
                throw new Exception("Unable to Delete the Module: " + moduleidentifier + " because of the following exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Groups are deleted in array order. If one fails, deletes already made are not undone
        /// here; they stay in the transaction.
        /// </summary>
        public static bool DeleteOQRuleGroup(Common.BusinessLogic.Transaction tr, int[] rule_group_ids) {

            try {
                foreach (int rule_group_id in rule_group_ids) {
                    DataLayer.EntityLayer.asm_rule_group.DeleteGroup(tr.DBL_Transaction, rule_group_id);
                }
                return true;
            } catch (Exception ex) {
                throw new Exception("Unable to Delete the Rule Groups because of the following exception: " + ex.Message);
            }
        }

        /// <summary>
        /// The reporting refresh sees the rules as inactive while their rows still exist, and only
        /// then are the rows deleted. An empty id array does nothing and returns true.
        /// </summary>
        public static bool DeleteOQRule(Common.BusinessLogic.Transaction tr, int[] rule_ids) {
            try {
                var gui_rules = new List<Objects.Rule>();

                //populate a list of Rules indicating that we are setting active = false
                foreach (int rule_id in rule_ids) {
                    Objects.Rule oneRule;
                    oneRule = new Objects.Rule
                    {
                        Active = false,
                        Id = rule_id
                    };
                    gui_rules.Add(oneRule);
                }

                if (gui_rules.Count > 0) {
                    User user = new AuthenticatedUser().GetUser(tr);

                    // Need to check for open queries
                    ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);
                    reporting_admin.RefreshDueToRuleChange(gui_rules);
                }

                foreach (int rule_id in rule_ids) {
                    DataLayer.EntityLayer.asm_rule.DeleteRule(tr.DBL_Transaction, rule_id);
                }
                return true;

            } catch (Exception ex) {
                throw new Exception("Unable to delete the Open Query Rules because of the following Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Exactly one group must match. The module identifier is taken from the last matching
        /// module row, or is empty if there is none. rulemoduleid receives the group's module id.
        /// </summary>
        private static string GetRuleModuleIdentifierFromGroupId(Common.BusinessLogic.Transaction tr, int rule_group_id, out int rulemoduleid) {

            DataLayer.EntityLayer.asm_rule_group check_rule_group = new DataLayer.EntityLayer.asm_rule_group();
            check_rule_group.rule_group_id = rule_group_id;

            DataLayer.EntityLayer.asm_rule_group[] result = check_rule_group.Lookup(tr.DBL_Transaction);

            if (result.Length == 0) {
                throw new Exception("Unable to Get RuleModuleIdentifier From Group ID because the rule group id: " + rule_group_id.ToString(CultureInfo.InvariantCulture) + " could not be found.");
            } else if (result.Length > 1) {
                throw new Exception("Unable to get RuleModuleIdentifier From Group ID because more that one rule group id was found with id: " + rule_group_id.ToString(CultureInfo.InvariantCulture));
            } else {

                int id = 0;

                // Exactly one row matched, so the loop leaves id as that group's module id.
                foreach (DataLayer.EntityLayer.asm_rule_group rg in result) {
                    id = rg.rule_module_id;
                }

                DataLayer.EntityLayer.asm_rule_module check_rule_module = new DataLayer.EntityLayer.asm_rule_module();
                check_rule_module.rule_module_id = id;

                String retval = "";

                DataLayer.EntityLayer.asm_rule_module[] resultz = check_rule_module.Lookup(tr.DBL_Transaction);

                foreach (DataLayer.EntityLayer.asm_rule_module rm in resultz) {
                    retval = rm.identifier;
                }

                rulemoduleid = id;
                return retval;
            }
        }
        /// <summary>
        /// Returns the id of the last matching sub-action, or 0 when none matches. CreateOQRule
        /// treats 0 as not found.
        /// </summary>
        private static int GetSubActionID(Common.BusinessLogic.Transaction tr, string subactionidentifier) {

            int returnid = 0;

            DataLayer.EntityLayer.act_sub_action check_sub_action = new DataLayer.EntityLayer.act_sub_action();

            check_sub_action.identifier = subactionidentifier;

            DataLayer.EntityLayer.act_sub_action[] results = check_sub_action.Lookup(tr);

            foreach (DataLayer.EntityLayer.act_sub_action sasc in results) {
                returnid = sasc.sub_action_id;
            }

            return returnid;


        }
        /// <summary>
        /// Records a system choice linking the sub-action to the rule; any failure is rethrown with
        /// both ids in the message.
        /// </summary>
        private static void AddActionChoice(Common.BusinessLogic.Transaction tr, int sub_action_id, int rule_id) {
            try {
                DataLayer.EntityLayer.act_choice choice = new DataLayer.EntityLayer.act_choice() {
                    sub_action_id = sub_action_id,
                    rule_id = rule_id,
                    is_system = true
                };
                choice.Create(tr);
            } catch (Exception ex) {
                throw new Exception("Unable to Add a new Action Choice because of the following exception: " + ex.Message + " supplied sub_action_id: " + sub_action_id.ToString(CultureInfo.InvariantCulture) + " supplied rule id: " + rule_id.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Records a system suggestion for the sub-action at rule level, carrying the module, group
        /// and rule ids.
        /// </summary>
        private static void AddActionSuggestion(Common.BusinessLogic.Transaction tr, int sub_action_id, int rule_module_id, int rule_group_id, int rule_id) {
            try {
                DataLayer.EntityLayer.act_suggestion suggestion = new DataLayer.EntityLayer.act_suggestion() {
                    sub_action_id = sub_action_id,
                    rule_module_id = rule_module_id,
                    rule_group_id = rule_group_id,
                    rule_id = rule_id,
                    is_system = true
                };
                suggestion.Create(tr);
            } catch (Exception ex) {
                throw new Exception("Unable to Add a new Action Suggestion because of the following exception: " + ex.Message + " supplied sub_action_id: " + sub_action_id.ToString(CultureInfo.InvariantCulture) + " rule module id: " + rule_module_id.ToString(CultureInfo.InvariantCulture) + " group_id: " + rule_group_id.ToString(CultureInfo.InvariantCulture) + " rule_id " + rule_id.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Works in three stages, each wrapping failures in a new Exception. First it creates the
        /// rule with a unique identifier, then resolves the rule's module from its group. Then,
        /// when either action argument is non-null, it adds a choice and a suggestion for the
        /// sub-action and refreshes the module's reports. Only subactionidentifier drives the
        /// lookup.
        /// </summary>
        public static bool CreateOQRule(Common.BusinessLogic.Transaction tr, Objects.Rule newoqrule, string actionidentifier, string subactionidentifier, string token) {

            int rulemoduleid;

            int rule_id;

            try {
                DataLayer.EntityLayer.asm_rule rule = new DataLayer.EntityLayer.asm_rule() {
                    rule_group_id = newoqrule.RuleGroupID
                };

                string proposedidentifier = SuggestOQRuleIdentifier(tr, newoqrule.Identifier);

                rule.identifier = proposedidentifier;
                rule.active = true;
                rule.name = newoqrule.Name;
                rule.manifestation = newoqrule.Manifestation;
                rule.remediation = newoqrule.Remediation;
                // rag and fixed_rag both take the OpenQueryRAG value cast to int.
                rule.rag = (int)newoqrule.OpenQueryRAG;
                rule.fixed_rag = (int)newoqrule.OpenQueryRAG;
                rule.openquery = true;
                rule.algorithm = newoqrule.Algorithm;

                rule.Create(tr.DBL_Transaction);

                rule_id = rule.rule_id;

            } catch (Exception ex) {
                throw new Exception("Unable to create the Open Query rule because of the following exception: " + ex.Message);
            }

            try {
                GetRuleModuleIdentifierFromGroupId(tr, newoqrule.RuleGroupID, out rulemoduleid);
            } catch (Exception ex) {
                throw new Exception("Unable to get the Module Identifer when creating the Open Query rule because of the following exception: " + ex.Message);
            }

            if (actionidentifier != null || subactionidentifier != null) {
                try {

                    int sub_action_id = GetSubActionID(tr, subactionidentifier);
                    // 0 means no sub-action matched. That throw, and the refresh wrapper below,
                    // are caught by the outer catch, so the final message nests the inner
                    // messages.
                    if (sub_action_id != 0) {
                        AddActionChoice(tr, sub_action_id, rule_id);
                        AddActionSuggestion(tr, sub_action_id, rulemoduleid, newoqrule.RuleGroupID, rule_id);

                        try {
                            var user = new AuthenticatedUser().GetUser(tr);
                            RuleModule rm = new RuleModule(tr, user, rulemoduleid);
                            //need to refresh reports related to the module.
                            ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);
                            reporting_admin.RefreshDueToActionChange(rm);
                        } catch (Exception ex) {
                            throw new Exception("Unable to Refresh the Repository Action change when creating the new Open Query rule because of the following exception: " + ex.Message);
                        }
                    } else {
                        throw new Exception("Unable to retrieve the sub_action_id for the sub action identifier: " + subactionidentifier);
                    }

                } catch (Exception ex) {
                    throw new Exception("Unable to add a new Action Choice and Suggestion when creating the Open Query rule because of the following exception: " + ex.Message + " Action Identifier supplied: " + actionidentifier + " SubAction Identifier Supplied: " + subactionidentifier + " New Rule ID: " + rule_id.ToString(CultureInfo.InvariantCulture));
                }
            }

            return true;
        }

        /// <summary>
        /// Exactly one rule must match the id. Identifier, texts, both rag columns and algorithm
        /// are overwritten; the identifier is taken as given and not made unique. The module's
        /// action info pack is then read, the rule's choices get the new action and sub-action, and
        /// the pack is synchronised back.
        /// </summary>
        public static bool UpdateOQRule(Common.BusinessLogic.Transaction tr, int rule_id, Objects.Rule updatedoqrule, string updatedaction, string updatedsubaction, string token) {
            DataLayer.EntityLayer.asm_rule check_rule = new DataLayer.EntityLayer.asm_rule();
            check_rule.rule_id = rule_id;

            DataLayer.EntityLayer.asm_rule[] result = check_rule.Lookup(tr.DBL_Transaction);

            if (result.Length == 0) {
                throw new Exception("UpdateOQRule failed because no rule could be found with id: " + rule_id.ToString(CultureInfo.InvariantCulture));
            }
            if (result.Length > 1) {
                throw new Exception("UpdateOQRule failed because more than rule was found with id: " + rule_id.ToString(CultureInfo.InvariantCulture));
            }


            int rulemoduleid;
            foreach (DataLayer.EntityLayer.asm_rule r in result) {

                r.identifier = updatedoqrule.Identifier;
                r.name = updatedoqrule.Name;
                r.manifestation = updatedoqrule.Manifestation;
                r.remediation = updatedoqrule.Remediation;
                r.rag = (int)updatedoqrule.OpenQueryRAG;
                r.fixed_rag = (int)updatedoqrule.OpenQueryRAG;
                r.algorithm = updatedoqrule.Algorithm;

                r.Update(tr.DBL_Transaction);

                string modID = GetRuleModuleIdentifierFromGroupId(tr, r.rule_group_id, out rulemoduleid);

                ActionInfoPack info = ActionStuff.ReadActionInfoPack(tr, modID, true);

                foreach (ActionChoice choice in info.Chosen) {
                    if (choice.RuleIdentifier == r.identifier) {
                        choice.ActionIdentifier = updatedaction;
                        choice.SubActionIdentifier = updatedsubaction;
                    }
                }

                ActionStuff.SynchroniseActionInfoPack(tr, rulemoduleid, info, false, token);

            }

            return true;
        }



        /// <summary>
        /// Replaces the algorithm text of the single rule with this identifier. Zero or several
        /// matches throw before the try.
        /// </summary>
        public static bool UpdateOQAlgorithm(Common.BusinessLogic.Transaction tr, string identifier, string newsqlscript) {


            DataLayer.EntityLayer.asm_rule check_rule = new DataLayer.EntityLayer.asm_rule();

            check_rule.identifier = identifier;



            DataLayer.EntityLayer.asm_rule[] result = check_rule.Lookup(tr.DBL_Transaction);

            if (result.Length == 0) {
                throw new Exception("UpdateOQAlgorithm failed because no rules were found with the identifier: " + identifier);
            } else if (result.Length > 1) {
                throw new Exception("UpdateOQAlgorithm failed because more than one rule was found with the identifier: " + identifier);
            } else {

                try {

                    foreach (DataLayer.EntityLayer.asm_rule r in result) {

                        r.algorithm = newsqlscript;

                        r.Update(tr.DBL_Transaction);
                    }

                    return true;

                } catch (Exception ex) {
                    throw new Exception("UpdateOQAlgorithm failed because of the following exception: " + ex.Message);
                }

            }
        }

        /// <summary>
        /// The new group is an active open query group under ModuleId, with a unique identifier
        /// derived from the requested one.
        /// </summary>
        public static int CreateOQRuleGroup(Common.BusinessLogic.Transaction tr, Objects.RuleGroup newoqgroup) {

            try {
                DataLayer.EntityLayer.asm_rule_group newrulegroup = new DataLayer.EntityLayer.asm_rule_group();

                string proposedidentifier = SuggestOQRuleGroupIdentifier(tr, newoqgroup.Identifier);

                newrulegroup.rule_module_id = newoqgroup.ModuleId;
                newrulegroup.identifier = proposedidentifier;
                newrulegroup.active = true;
                newrulegroup.description = newoqgroup.Description;
                newrulegroup.name = newoqgroup.GroupName;
                newrulegroup.openquery = true;
                newrulegroup.Create(tr.DBL_Transaction);

                int rule_group_id = newrulegroup.rule_group_id;

                return rule_group_id;

            } catch (Exception ex) {
                throw new Exception("Unable to Create the new OpenQuery rule group because of the following exception: " + ex.Message);
            }
        }

        /// <summary>
        /// The identifier is written as given, with no uniqueness check, unlike group creation.
        /// </summary>
        public static bool UpdateOQRuleGroup(Common.BusinessLogic.Transaction tr, int rule_group_id, string newidentifier, string newname, string newdescription) {

            DataLayer.EntityLayer.asm_rule_group check_rg = new DataLayer.EntityLayer.asm_rule_group();
            check_rg.rule_group_id = rule_group_id;

            DataLayer.EntityLayer.asm_rule_group[] results = check_rg.Lookup(tr.DBL_Transaction);

            if (results.Length == 0) {
                throw new Exception("UpdateOQRuleGroup failed because the rule group with id: " + rule_group_id.ToString(CultureInfo.InvariantCulture) + " could not be found.");
            }
            if (results.Length > 1) {
                throw new Exception("UpdateOQRuleGroup failed because more than one rule group was found with id: " + rule_group_id.ToString(CultureInfo.InvariantCulture));
            }

            // Exactly one row reaches this loop, so a single update is made.
            foreach (DataLayer.EntityLayer.asm_rule_group rg in results) {
                rg.identifier = newidentifier;
                rg.name = newname;
                rg.description = newdescription;
                rg.Update(tr.DBL_Transaction);
            }

            return true;
        }

        /// <summary>
        /// The SQL text is passed to the data layer unchanged. Failures come back as a plain
        /// Exception carrying only the message.
        /// </summary>
        public static DataTable ExecuteOpenQuerySQL(Common.BusinessLogic.Transaction tr, string sqltorun) {
            try {
                return DataLayer.EntityLayer.asm_rule_module.ExecuteOpenQuerySQL(tr.DBL_Transaction, sqltorun);
            } catch (Exception ex) {
                throw new Exception("Unable to Execute Custom SQL because: " + ex.Message);
            }

        }



        /// <summary>
        /// Each existence check is one Lookup query on the identifier column.
        /// </summary>
        private static bool DoesRuleIdentifierExist(Common.BusinessLogic.Transaction tr, string identifier) {

            DataLayer.EntityLayer.asm_rule check_rule = new DataLayer.EntityLayer.asm_rule();

            check_rule.identifier = identifier;

            DataLayer.EntityLayer.asm_rule[] results = check_rule.Lookup(tr.DBL_Transaction);

            return (results.Length != 0);

        }
        private static bool DoesModuleIdentifierExist(Common.BusinessLogic.Transaction tr, string identifier) {

            DataLayer.EntityLayer.asm_rule_module check_module = new DataLayer.EntityLayer.asm_rule_module();

            check_module.identifier = identifier;

            DataLayer.EntityLayer.asm_rule_module[] results = check_module.Lookup(tr.DBL_Transaction);

            return (results.Length != 0);

        }
        private static bool DoesRuleGroupIdentifierExist(Common.BusinessLogic.Transaction tr, string identifier) {

            DataLayer.EntityLayer.asm_rule_group check_rg = new DataLayer.EntityLayer.asm_rule_group();

            check_rg.identifier = identifier;

            DataLayer.EntityLayer.asm_rule_group[] results = check_rg.Lookup(tr.DBL_Transaction);

            return (results.Length != 0);
        }

        /// <summary>
        /// Appends _1, _2 and so on until a free identifier is found, costing one query per
        /// candidate. Example: with R and R_1 taken, R gives R_2.
        /// </summary>
        public static string SuggestOQRuleIdentifier(Common.BusinessLogic.Transaction tr, string proposedidentifier) {

            if (DoesRuleIdentifierExist(tr, proposedidentifier)) {
                int Count = 1;
                string identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);

                while (DoesRuleIdentifierExist(tr, identifier)) {
                    Count++;
                    identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);
                }
                return identifier;
            } else {
                return proposedidentifier;
            }
        }
        /// <summary>
        /// Keeps letters and digits only (Unicode letters pass too), at most 24 of them. An empty
        /// result becomes report, and a leading digit gets an underscore prefix. Example: 9 Apps
        /// &amp; More gives _9AppsMore, or _9AppsMore_1 if that is taken. A null input throws
        /// ArgumentNullException from the query.
        /// </summary>
        public static string SuggestOQModuleIdentifier(Common.BusinessLogic.Transaction tr, string proposedidentifier) {

            proposedidentifier = new string((from char c in proposedidentifier
                                             where char.IsLetterOrDigit(c)
                                             select c).Take(24).ToArray());

            if (string.IsNullOrEmpty(proposedidentifier)) {
                proposedidentifier = "report";
            } else if (char.IsDigit(proposedidentifier.First())) {
                proposedidentifier = "_" + proposedidentifier;
            }

            if (DoesModuleIdentifierExist(tr, proposedidentifier)) {
                int Count = 1;
                string identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);

                while (DoesModuleIdentifierExist(tr, identifier)) {
                    Count++;
                    identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);
                }
                return identifier;
            } else {
                return proposedidentifier;
            }
        }

        /// <summary>
        /// Same suffixing scheme as SuggestOQRuleIdentifier, applied to rule group identifiers.
        /// </summary>
        public static string SuggestOQRuleGroupIdentifier(Common.BusinessLogic.Transaction tr, string proposedidentifier) {

            if (DoesRuleGroupIdentifierExist(tr, proposedidentifier)) {
                int Count = 1;
                string identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);

                while (DoesRuleGroupIdentifierExist(tr, identifier)) {
                    Count++;
                    identifier = proposedidentifier + "_" + Count.ToString(CultureInfo.InvariantCulture);
                }
                return identifier;
            } else {
                return proposedidentifier;
            }
        }

        // Check whether the rule may be added to the custom report
        private static CustomReportRuleCreationResult CanCreateOQRule(Common.BusinessLogic.Transaction tr, User user, int module_id, DataLayer.EntityLayer.asm_rule existingrule) {
            // The result starts as an error and is cleared only in the allowed cases. A rule with
            // no OS family rows is allowed. Otherwise the rule, its module and the target report
            // are recorded. The image-dependent modules already in the report then decide: none
            // allows the rule, and exactly one allows it only when it is the rule's own module.
            var ret = new CustomReportRuleCreationResult()
                      {
                          IsError = true,
                          ResultMessage = "Could not add rule to custom report"
                      };

            DataLayer.EntityLayer.asm_rule_os_family check_family = new DataLayer.EntityLayer.asm_rule_os_family() {
                rule_id = existingrule.rule_id
            };
            DataLayer.EntityLayer.asm_rule_os_family[] existingfamilyoss = check_family.Lookup(tr);

            if (existingfamilyoss.Length > 0) {
                Rule rule = new Rule(tr, existingrule);


                ret.IntendedRuleId = rule.DELEntity.rule_id;
                ret.IntendedRuleIdentifier = rule.DELEntity.identifier;
                ret.IntendedRuleName = rule.DELEntity.name;



                RuleGroup rg = new RuleGroup(tr, rule.DELEntity.rule_group_id);
                RuleModule module = new RuleModule(tr, user, rg.DELEntity.rule_module_id);

                ret.IntendedRuleModuleId = module.DELEntity.rule_module_id;
                ret.IntendedRuleModuleIdentifier = module.DELEntity.identifier;
                ret.IntendedRuleModuleName = module.DELEntity.name;

                RuleModule chosenModule = new RuleModule(tr, user, module_id);
                ret.ThisCustomReportId = chosenModule.DELEntity.rule_module_id;
                ret.ThisCustomReportIdentifier = chosenModule.DELEntity.identifier;
                ret.ThisCustomReportName = chosenModule.DELEntity.name;

                // Queried on every call, so a templated group copy repeats this query once per
                // rule.
                var imageDependantRuleModulesInReport = RuleModule.GetImageDependantRuleModulesInReport(tr, user, module_id);

                // With more than one, IsError stays true; the two branches below cannot apply.
                if (imageDependantRuleModulesInReport.Count > 1) {
                    ret.IsError = true;
                    ret.ResultMessage = "We can't have two image dependant rule module rules in a custom report ";
                }

                // Example: the report already holds image-dependent rules from module A. A rule
                // from A is allowed; a rule from module B is refused with the message below.
                if (imageDependantRuleModulesInReport.Count == 1) {
                    ret.ThisCustomReportImageDependantRuleModuleId = imageDependantRuleModulesInReport[0].DELEntity.rule_module_id;
                    ret.ThisCustomReportImageDependantRuleModuleIdentifier = imageDependantRuleModulesInReport[0].DELEntity.identifier;
                    ret.ThisCustomReportImageDependantRuleModuleName = imageDependantRuleModulesInReport[0].DELEntity.name;
                    //if module idintifiers match then the rules can be added to report
                    ret.IsError = (imageDependantRuleModulesInReport[0].DELEntity.identifier != module.DELEntity.identifier) ?
                        true :
                        false;
                    if (ret.IsError) {
                        ret.ResultMessage = "Rule is not in the same rule group as custom report";
                    }
                }

                if (imageDependantRuleModulesInReport.Count == 0) {
                    ret.IsError = false;
                }
            } else {
                ret.IsError = false;
            }

            return ret;

        }

        /// <summary>
        /// Copies one existing rule into a custom report group, linking back through
        /// linked_identifier. Choices, OS families, suggestions and customisations are cloned, and
        /// the repository refreshed, only when CanCreateOQRule allows the copy. The result is
        /// returned either way, so callers must read IsError.
        /// </summary>
        public static CustomReportRuleCreationResult CreateTemplatedOQRule(Common.BusinessLogic.Transaction tr, int existing_rule_id, int rule_group_id, int module_id) {

            try {
                DataLayer.EntityLayer.asm_rule existing_rule = new DataLayer.EntityLayer.asm_rule
                {
                    rule_id = existing_rule_id
                };

                DataLayer.EntityLayer.asm_rule[] results = existing_rule.Lookup(tr.DBL_Transaction);

                if (results.Length == 0) {
                    throw new Exception("Unable to create a Templated OpenQuery Rule because the existing rule with id: " + existing_rule_id + " could not be found.");
                } else if (results.Length > 1) {
                    throw new Exception("Unable to create a Templated OpenQuery Rule because more than one rule was found was the id: " + existing_rule_id + ". There should only ever be one of these.");
                } else {

                    existing_rule = results[0];

                    // The copy's identifier is CR plus the source identifier, made unique, e.g.
                    // CRabc or CRabc_1. A null source description is stored as an empty string.
                    DataLayer.EntityLayer.asm_rule rule = new DataLayer.EntityLayer.asm_rule
                    {
                        rule_group_id = rule_group_id,
                        identifier = SuggestOQRuleIdentifier(tr, "CR" + existing_rule.identifier),
                        active = existing_rule.active,
                        description = (existing_rule.description == null) ? "" : existing_rule.description
                    };

                    User user = new AuthenticatedUser().GetUser(tr);

                    CustomReportRuleCreationResult customreportruleaddresult = CanCreateOQRule(tr, user, module_id, existing_rule);

                    if (!customreportruleaddresult.IsError) {
                        rule.name = existing_rule.name;
                        rule.manifestation = existing_rule.manifestation;
                        rule.remediation = existing_rule.remediation;
                        rule.rag = existing_rule.rag;
                        rule.fixed_rag = existing_rule.fixed_rag;
                        rule.openquery = true;
                        rule.linked_identifier = existing_rule.identifier;

                        // CreateNewOQRule returns the new id, which is the target of every clone
                        // below.
                        int new_rule_id = DataLayer.EntityLayer.asm_rule.CreateNewOQRule(tr.DBL_Transaction, rule);
                        DataLayer.EntityLayer.act_choice.CloneByRuleID(tr.DBL_Transaction, existing_rule.rule_id, new_rule_id);
                        DataLayer.EntityLayer.asm_rule_os_family.CloneByRuleID(tr.DBL_Transaction, existing_rule.rule_id, new_rule_id);
                        DataLayer.EntityLayer.act_suggestion.CloneByRuleID(tr.DBL_Transaction, existing_rule.rule_id, new_rule_id, rule_group_id, module_id);
                        DataLayer.EntityLayer.asm_rule_customisation.CloneByRuleIdentifier(tr.DBL_Transaction, existing_rule.identifier, rule.identifier, module_id);
                        ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);
                        var rules = new List<Objects.Rule>();
                        var r = new Objects.Rule
                        {
                            Id = new_rule_id,
                            Identifier = rule.identifier,
                            Active = existing_rule.active
                        };
                        rules.Add(r);
                        // The refresh receives a minimal rule with only id, identifier and active
                        // flag.
                        reporting_admin.RefreshDueToRuleChange(rules);
                    }

                    return customreportruleaddresult;
                }
            } catch (Exception ex) {
                throw new Exception("Unable to Create a Templated Open Query rule because of the following exception: " + ex.Message);
            }

        }

        /// <summary>
        /// One wrapper per identifier row, each built by identifier. An identifier with no module
        /// row therefore throws ASMException.
        /// </summary>
        private static List<RuleModule> GetImageDependantRuleModulesInReport(Common.BusinessLogic.Transaction tr, User user, int module_id) {

            System.Data.DataTable tb_ruleimagereps = DataLayer.EntityLayer.asm_rule_module.GetImageDependantRuleModulesInCustomReport(tr, module_id);

            var imageDependantRuleModulesInReport = new List<RuleModule>();
            foreach (System.Data.DataRow row in tb_ruleimagereps.Rows) {

                string moduleidentifier = row["identifier"].ToString();

                RuleModule imageDependantModule = new RuleModule(tr, user, moduleidentifier);

                imageDependantRuleModulesInReport.Add(imageDependantModule);
            }
            return imageDependantRuleModulesInReport;
        }

        /// <summary>
        /// Copies a rule group into a custom report module as a new open query group linked to the
        /// source. With a non-empty ruleIdsToCopy, only those rules are copied and the group and
        /// rules are forced active. Otherwise all rules are copied with their own flags. A null
        /// source group returns an empty list and creates nothing.
        /// </summary>
        public static List<CustomReportRuleCreationResult> CreateOQTemplatedRuleGroup(Common.BusinessLogic.Transaction tr, int existing_rule_group_id, int module_id, IEnumerable<int> ruleIdsToCopy) {
            var existing_rg = DataLayer.EntityLayer.asm_rule_group.GetSingleRuleGroup(tr.DBL_Transaction, existing_rule_group_id);
            var saveActiveState = false;
            var existingRules = DataLayer.EntityLayer.asm_rule.GetRulesByGroupID(tr.DBL_Transaction, existing_rule_group_id, Globalization.LocaleID).Rows.OfType<DataRow>();
            if (ruleIdsToCopy != null && ruleIdsToCopy.Any()) {
                // The filter is deferred and runs when the foreach below enumerates it. Example:
                // ruleIdsToCopy {5} copies only the rule whose rule_id is 5.
                existingRules = existingRules.Where(r => ruleIdsToCopy.Any(rc => rc == (int)r["rule_id"]));
                saveActiveState = true;
            }
            var ret = new List<CustomReportRuleCreationResult>();
            if (existing_rg != null) {
                DataLayer.EntityLayer.asm_rule_group newrulegroup = new DataLayer.EntityLayer.asm_rule_group
                {
                    rule_module_id = module_id,
                    identifier = SuggestOQRuleGroupIdentifier(tr, "CR" + existing_rg["identifier"]),
                    active = (saveActiveState || System.Convert.ToBoolean(existing_rg["active"].ToString())),
                    description = existing_rg["description"].ToString(),
                    name = existing_rg["name"].ToString(),
                    openquery = true,
                    linked_identifier = existing_rg["identifier"].ToString()
                };
                // The new group is created before any rule is checked, so it exists even when
                // every rule is refused.
                int new_rule_group_id = DataLayer.EntityLayer.asm_rule_group.CreateNewOQRuleGroup(tr.DBL_Transaction, newrulegroup);

                var user = new AuthenticatedUser().GetUser(tr);

                // Each rule is also retrieved as an entity, because CanCreateOQRule needs its id
                // and OS family rows. Every result, allowed or refused, is added to the returned
                // list.
                foreach (var rule in existingRules) {
                    int rule_id = int.Parse(rule["rule_id"].ToString());
                    var existing_rule = new DataLayer.EntityLayer.asm_rule { rule_id = rule_id };
                    existing_rule.Retrieve(tr.DBL_Transaction);
                    var customreportruleaddresult = CanCreateOQRule(tr, user, module_id, existing_rule);

                    if (!customreportruleaddresult.IsError) {
                        // Values come from the source table row. rag and fixed_rag go through
                        // their text form, so a DBNull value becomes an empty string and
                        // Convert.ToInt32 throws FormatException.
                        DataLayer.EntityLayer.asm_rule new_rule = new DataLayer.EntityLayer.asm_rule
                        {
                            rule_group_id = new_rule_group_id,
                            identifier = SuggestOQRuleIdentifier(tr, "CR" + rule["identifier"]),
                            active = (saveActiveState || System.Convert.ToBoolean(rule["active"].ToString())),
                            description = rule["description"].ToString(),
                            name = rule["name"].ToString(),
                            manifestation = rule["manifestation"].ToString(),
                            remediation = rule["remediation"].ToString(),
                            rag = System.Convert.ToInt32(rule["rag"].ToString()),
                            fixed_rag = System.Convert.ToInt32(rule["fixed_rag"].ToString()),
                            openquery = true,
                            linked_identifier = rule["identifier"].ToString()
                        };
                        int new_rule_id = DataLayer.EntityLayer.asm_rule.CreateNewOQRule(tr.DBL_Transaction, new_rule);
                        DataLayer.EntityLayer.act_choice.CloneByRuleID(tr.DBL_Transaction, System.Convert.ToInt32(rule["rule_id"].ToString()), new_rule_id);
                        DataLayer.EntityLayer.asm_rule_os_family.CloneByRuleID(tr.DBL_Transaction, System.Convert.ToInt32(rule["rule_id"].ToString()), new_rule_id);
                        DataLayer.EntityLayer.act_suggestion.CloneByRuleID(tr.DBL_Transaction, System.Convert.ToInt32(rule["rule_id"].ToString()), new_rule_id, new_rule_group_id, module_id);
                        DataLayer.EntityLayer.asm_rule_customisation.CloneByRuleIdentifier(tr.DBL_Transaction, rule["identifier"].ToString(), new_rule.identifier, module_id);
                        ret.Add(customreportruleaddresult);
                    } else {
                        ret.Add(customreportruleaddresult);
                    }


                }

                // A single refresh for the new group runs after all rules have been processed.
                ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);

                var ruleGroups = new List<Objects.RuleGroup>();
                var ruleGroup = new Objects.RuleGroup
                {
                    Id = new_rule_group_id,
                    Identifier = newrulegroup.identifier,
                    Active = newrulegroup.active,
                    ModuleId = newrulegroup.rule_module_id
                };
                ruleGroups.Add(ruleGroup);
                reporting_admin.RefreshDueToRuleGroupChange(ruleGroups);


                return ret;
            }

            return ret;


        }

        /// <summary>
        /// Order matters: synchronise the modules table, validate action visibility, and validate
        /// the repository when custom report modules exist. Then rebuild the manager, validate open
        /// query choices, refresh custom report modules and commit. Profiles are updated after the
        /// commit and a new transaction begins, so earlier work stays committed even if a later
        /// step fails.
        /// </summary>
        public static void ApplyOpenQueryChanges(Common.BusinessLogic.Transaction tr) {
            try {
                // maintain the rule modules table (this will also recompile open query stuff and cause processing recompilation)
                RuleModuleArchitecture.Rules.RuleModule.SynchroniseModules(tr);

                // take the opportunity to validate the hierarchy of actions / sub actions and suggestions / choices
                DataLayer.EntityLayer.act_visibility.ValidateActionVisibility(tr.DBL_Transaction);

                // Validate the open query repository
                ReportingRepository repo = new ReportingRepository();
                //optimisation by only doing it if we have .ExistsCustomReportModules
                if (repo.ExistsCustomReportModules(tr)) {
                    repo.ValidateRepository(tr, true);
                }

                // re-initialise the rule module manager
                RuleModule.ReInitialiseRuleModuleManager(tr);

                var user = new AuthenticatedUser().GetUser(tr);

                // synchronise the open query action choices with their suggestions
                DataLayer.EntityLayer.act_choice.ValidateOpenQueryActionChoices(tr.DBL_Transaction);

                UpdateReportingRepository(tr, user);

                //Commit before trying to update platform repository so database is updated because we are using transaction on a different thread
                //for updating platform repository
                tr.CommitTran();

                List<Objects.ImageConfigurationProfile> profiles = Platform.GetImageConfigurationProfiles(tr);
                foreach (Objects.ImageConfigurationProfile profile in profiles) {
                    Platform.UpdateProfileWithDefaults(tr, profile);
                }

                //Force a new datebase transaction so this still works in Gen Rep page
                tr.BeginTran();
            } catch (Exception ex) {
                // Any failure becomes an ASMException with the caught exception as its inner
                // exception.
                throw new ASMException("Error applying open query changes", ex);
            }
        }

        /// <summary>
        /// Refreshes every open query module except the template row, compared case-insensitively
        /// by upper-casing. Example: OpenQueryModule is skipped, an open query module named Sales
        /// is included, and a standard module is excluded.
        /// </summary>
        private static void UpdateReportingRepository(Common.BusinessLogic.Transaction tr, User user) {
            DataLayer.EntityLayer.asm_rule_module[] module_collection = DataLayer.EntityLayer.asm_rule_module.RetrieveAll(tr);

            List<RuleModule> custom_report_modules = new List<RuleModule>();//All modules refreshed are open query

            RuleModule custom_rule_module;
            foreach (DataLayer.EntityLayer.asm_rule_module module in module_collection) {
                if (!module.identifier.ToUpper().Equals("OPENQUERYMODULE") && module.openquery) {
                    custom_rule_module = new RuleModule(tr, user, module);
                    custom_report_modules.Add(custom_rule_module);
                }
            }

            ReportingRepositoryAdmin reporting_admin = new ReportingRepositoryAdmin(tr, user);
            reporting_admin.RefreshDueToCustomReportChange(custom_report_modules, user, tr);

        }

        /// <summary>
        /// Writes the edited dataset back through the rule group entity's Update and returns true
        /// unless it throws.
        /// </summary>
        public static bool UpdateRuleModuleDataSet(Common.BusinessLogic.Transaction tr, string token, BriveTor.ASM.Common.DataSets.RuleModuleDataSet updatedDataSet) {

            var rule_group = new DataLayer.EntityLayer.asm_rule_group();
            rule_group.Update(tr, updatedDataSet);

            return true;

        }

        /// <summary>
        /// Selects the groups of one module from a table that is already loaded. identifier,
        /// rule_group_id and active must be non-null; text columns default to empty strings.
        /// </summary>
        private static void GetGroups(DataTable tb_groups, int module_id, string module_identifier, List<Objects.RuleGroup> groups) {
            string filter = string.Format("rule_module_id={0}", module_id);

            // The filter is a DataTable expression evaluated over the loaded rows, not a database
            // query.
            DataRow[] rows = tb_groups.Select(filter);

            foreach (DataRow row in rows) {
                var rg = new Objects.RuleGroup {
                    Description = row["description"] == DBNull.Value ? "" : (string)row["description"],
                    Name = row["name"] == DBNull.Value ? "" : (string)row["name"],
                    Identifier = (string)row["identifier"],
                    Id = (int)row["rule_group_id"],
                    Active = (bool)row["active"],
                    ModuleId = module_id,
                    ModuleIdentifier = module_identifier,
                    LinkedIdentifier = row["linked_identifier"] == DBNull.Value ? "" : (string)row["linked_identifier"]
                };

                groups.Add(rg);
            }
        }
        /// <summary>
        /// Per-group rule mapping used by the full hierarchy read. Manifestation and remediation
        /// are trimmed of newlines and spaces at both ends. Algorithm and LinkedIdentifier stay
        /// null when absent, unlike the unfiltered overload.
        /// </summary>
        private static void GetRules(DataLayer.BaseLayer.Transaction transaction, DataTable tb_rules, int rule_group_id, List<Objects.Rule> rules, string module, string group) {
            string filter = string.Format("rule_group_id={0}", rule_group_id);

            DataRow[] rows = tb_rules.Select(filter);

            foreach (DataRow row in rows) {
                var r = new Objects.Rule {
                    Identifier = (string)row["identifier"],
                    Id = (int)row["rule_id"],
                    Active = (bool)row["active"],
                    Description = row["description"] == DBNull.Value ? "" : (string)row["description"],
                    Name = row["name"] == DBNull.Value ? "" : (string)row["name"],
                    Manifestation = row["manifestation"] == DBNull.Value ? "" : ((string)row["manifestation"]).Trim(new[] { '\n', '\r', ' ' }),
                    Remediation = row["remediation"] == DBNull.Value ? "" : ((string)row["remediation"]).Trim(new[] { '\n', '\r', ' ' }),
                    RAG = row["rag"] == DBNull.Value ? -1 : (int)row["rag"],
                    FixedRAG = row["fixed_rag"] == DBNull.Value ? -1 : (int)row["fixed_rag"],
                    TestPlan = "",
                    ModuleIdentifier = module,
                    GroupIdentifier = group,
                    Algorithm = row["algorithm"] == DBNull.Value ? null : (string)row["algorithm"],
                    LinkedIdentifier = row["linked_identifier"] == DBNull.Value ? null : (string)row["linked_identifier"],
                    RuleGroupID = rule_group_id
                };

                // Two queries per rule fetch the OS family identifiers, joined with a comma and a
                // space. Example: A and B give A, B; no families give an empty string.
                r.PreImage = string.Join(", ", DataLayer.EntityLayer.asm_rule_os_family.GetRuleOSFamilyIdentifiers(transaction, (int)row["rule_id"], true).ToArray());
                r.PostImage = string.Join(", ", DataLayer.EntityLayer.asm_rule_os_family.GetRuleOSFamilyIdentifiers(transaction, (int)row["rule_id"], false).ToArray());
                rules.Add(r);
            }
        }
        /// <summary>
        /// Rule-level attributes are the rows whose system_entity_id equals the rule id; each
        /// records the rule identifier as its parent.
        /// </summary>
        private static void GetAttributes(DataTable tb_attributes, int rule_id, List<Objects.Attribute> bolo_attributes, string ruleName) {
            string filter = string.Format("system_entity_id={0}", rule_id);

            DataRow[] rows = tb_attributes.Select(filter);

            foreach (var row in rows) {
                bolo_attributes.Add(ConvertAttribute(row, ruleName));
            }
        }

        /// <summary>
        /// Child attributes are found by parent attribute id, and each records its parent's long
        /// identifier.
        /// </summary>
        private static void GetCildAttributes(DataTable tb_attributes, int parent_id, List<Objects.Attribute> bolo_attributes, string attributeName) {
            string filter = string.Format("att_parent_attribute_id={0}", parent_id);

            DataRow[] rows = tb_attributes.Select(filter);

            foreach (DataRow row in rows) {
                bolo_attributes.Add(ConvertAttribute(row, attributeName));
            }
        }

        /// <summary>
        /// Only id is required. Every text column defaults to an empty string, and a null
        /// is_modified reads as false.
        /// </summary>
        private static Objects.Attribute ConvertAttribute(DataRow row, string parentIdentifier) {
            var ra = new Objects.Attribute {
                Id = (int)row["id"],
                ParentIdentifier = parentIdentifier,
                EntityType = row["entity_type"] == DBNull.Value ? "" : (string)row["entity_type"],
                Identifier = (row["short_identifier"] == DBNull.Value) ? "" : (string)row["short_identifier"],
                EntityName = row["name"] == DBNull.Value ? "" : (string)row["name"],
                LongIdentifier = row["identifier"] == DBNull.Value ? "" : (string)row["identifier"],
                Description = row["description"] == DBNull.Value ? "" : (string)row["description"],
                Data = row["datum"] == DBNull.Value ? "" : (string)row["datum"],
                AttributeType = row["attribute_type"] == DBNull.Value ? "" : (string)row["attribute_type"]
            };

            ra.AttributeType = row["attribute_type"] == DBNull.Value ? "" : (string)row["attribute_type"];
            ra.IsModified = (row["is_modified"] != DBNull.Value && (bool)row["is_modified"]);

            return ra;
        }

        #endregion

        #endregion
        #region settings

        /// <summary>
        /// Reads each setting row of this module and resolves its name through prod_setting. A row
        /// is kept when names is null, empty or contains that name. A row whose setting definition
        /// is not found is skipped, and a name already added keeps its first value.
        /// </summary>
        public Dictionary<string, string> ReadSettings(List<string> names) {
            var retval = new Dictionary<string, string>();

            var att = new DataLayer.EntityLayer.asm_rule_module_setting() {
                rule_module_id = this.DELEntity.key_id
            };
            foreach (DataLayer.EntityLayer.asm_rule_module_setting t in att.Lookup(Transaction)) {
                var dada = new DataLayer.EntityLayer.prod_setting() { key_id = t.setting_id };
                dada = dada.FindBySettingID(Transaction);
                if (dada != null) {
                    if (names == null || names.Count == 0 || names.Contains(dada.setting)) {
                        if (!retval.ContainsKey(dada.setting)) {
                            retval.Add(dada.setting, t.value);
                        }
                    }
                }

            }

            return retval;
        }

        /// <summary>
        /// Works in two passes. First, each non-empty key is mapped to the id of the first
        /// prod_setting row with that name. Then, for every key, a prod_setting is created if
        /// unmapped and this module's value is upserted. Example: key a, mapped to id 7 with an
        /// existing module row, gets its value updated; an unknown key b creates both rows.
        /// </summary>
        public void WriteSettings(Dictionary<string, string> values) {
            var candidate_list = new Dictionary<string, int>();
            foreach (KeyValuePair<string, string> kvp in values) {
                if (!String.IsNullOrEmpty(kvp.Key)) {
                    var att = new DataLayer.EntityLayer.prod_setting() {
                        setting = kvp.Key
                    };

                    DataLayer.EntityLayer.prod_setting[] candidates = att.Lookup(Transaction);
                    // The loop body always ends in break, so only the first candidate is used.
                    for (int i = 0; i < candidates.Length; i++) {
                        var candidate = candidates[i];
                        if (candidate_list.ContainsKey(candidate.setting)) break;
                        candidate_list.Add(candidate.setting, candidate.key_id);
                        break;
                    }
                }
            }

            foreach (var kvp in values) {
                // check if the setting already exists
                int id;
                if (!candidate_list.TryGetValue(kvp.Key, out id)) {
                    // create new setting and get id
                    var created = new DataLayer.EntityLayer.prod_setting() {
                        setting = kvp.Key
                    };
                    created.Create(Transaction);
                    id = created.key_id;
                }

                var att = new DataLayer.EntityLayer.asm_rule_module_setting() {
                    rule_module_id = this.DELEntity.key_id,
                    setting_id = id
                };

                DataLayer.EntityLayer.asm_rule_module_setting[] retrieved = att.Lookup(Transaction);
                // When several module rows share the setting, only the first is updated.
                if (retrieved.Length > 0) {
                    retrieved[0].value = kvp.Value;
                    retrieved[0].Update(Transaction);
                } else {
                    att.value = kvp.Value;
                    att.Create(Transaction);
                }
            }


        }

        /// <summary>
        /// Names are resolved to setting ids as in WriteSettings, and unknown names are ignored.
        /// Every module row for each resolved id is deleted; the prod_setting definitions
        /// themselves remain.
        /// </summary>
        public void DeleteSettings(List<string> settings) {
            var candidate_list = new Dictionary<string, int>();
            foreach (string kvp in settings) {
                if (!String.IsNullOrEmpty(kvp)) {
                    var att = new DataLayer.EntityLayer.prod_setting() {
                        setting = kvp
                    };

                    DataLayer.EntityLayer.prod_setting[] candidates = att.Lookup(Transaction);
                    for (int i = 0; i < candidates.Length; i++) {
                        var candidate = candidates[i];
                        if (candidate_list.ContainsKey(candidate.setting)) break;
                        candidate_list.Add(candidate.setting, candidate.key_id);
                        break;
                    }
                }
            }

            foreach (var kvp in candidate_list) {
                int id = kvp.Value;

                var att = new DataLayer.EntityLayer.asm_rule_module_setting() {
                    rule_module_id = this.DELEntity.key_id,
                    setting_id = id
                };

                DataLayer.EntityLayer.asm_rule_module_setting[] retrieved = att.Lookup(Transaction);
                foreach (DataLayer.EntityLayer.asm_rule_module_setting setting in retrieved) {
                    setting.Delete(Transaction);
                }
            }


        }

        #endregion
        #region import export

        /// <summary>
        /// Builds a descriptor document. A root element holds a child carrying the assembly
        /// version, and under that child sits one section per requested flag. The actions section
        /// holds the action definitions read for the first module, then each module's suggestions,
        /// visibility and choices, placed at module, group or rule level. Customisation and
        /// calculator property sections follow.
        /// </summary>
        public static XmlDocument ExportXml(Common.BusinessLogic.Transaction tr, User user, List<int> rule_module_ids, Objects.RuleModule.SerializationFlagsEnum flags, string[] calc_property_names) {

            XmlDocument xml = new XmlDocument();

            XmlElement rootnode;
            // The document element and its child share the descriptor namespace and the rd prefix.
            // ImportXml finds every section under this two-level path.
            rootnode = xml.CreateElement("rd", "BriveTor", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
            xml.AppendChild(rootnode);

            rootnode = xml.CreateElement("rd", "lanroNia", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
            xml.DocumentElement.AppendChild(rootnode);

            Assembly exe_assembly = Assembly.GetExecutingAssembly();
            // The version attribute carries the executing assembly's version, not any module's
            // version.
            rootnode.SetAttribute("version", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", exe_assembly.GetName().Version.ToString());

            var modules = new List<RuleModule>();
            foreach (int id in rule_module_ids) {
                RuleModule mod = new RuleModule(tr, user, id);
                modules.Add(mod);
            }

            // Modules are built before this test, so an unknown id throws from the constructor
            // first.
            if (modules.Count == 0) {
                throw new ApplicationException("RuleModule.ExportXml - At least one module must be specified");
            }

            // the first module will be taken as the reference for what dependencies etc to look for

            if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleActions) != 0) {
                // Action complexities and actions are global definitions, taken once from the
                // first module's action pack.
                ActionInfoPack action_xml = ActionStuff.ReadActionInfoPack(tr, modules[0].DELEntity.identifier, true);

                XmlElement action_defs = xml.CreateElement("rd", "action-definitions", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                rootnode.AppendChild(action_defs);

                XmlElement action_complexity;
                XmlElement action;
                XmlElement sub;

                foreach (ActionComplexity def in action_xml.ActionComplexities) {
                    action_complexity = xml.CreateElement("rd", "action-complexity", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                    action_defs.AppendChild(action_complexity);
                    action_complexity.SetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Identifier);
                    action_complexity.SetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Name);
                    action_complexity.SetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Description);
                }

                foreach (Objects.Action def in action_xml.Actions) {
                    action = xml.CreateElement("rd", "action", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                    action_defs.AppendChild(action);
                    action.SetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Identifier);
                    action.SetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Name);
                    action.SetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.Description);
                    action.SetAttribute("action-complexity-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.ComplexityIdentifier);
                    // rag is written in invariant culture, and action and sub-action is-system as
                    // 1 or 0, which ImportXml accepts.
                    action.SetAttribute("rag", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.RAG.ToString(CultureInfo.InvariantCulture));
                    action.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", def.IsSystem ? "1" : "0");

                    foreach (SubAction sad in def.SubActions) {
                        sub = xml.CreateElement("rd", "sub-action", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                        action.AppendChild(sub);
                        sub.SetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sad.Identifier);
                        sub.SetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sad.Name);
                        sub.SetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sad.Description);
                        sub.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sad.IsSystem ? "1" : "0");
                    }
                }

                // now the module specific actions
                // foreach module, fetch all the modules, groups and rules, and all the actions
                XmlElement modact = xml.CreateElement("rd", "rule-module-actions", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                rootnode.AppendChild(modact);
                foreach (RuleModule module in modules) {
                    var info = ActionStuff.ReadActionInfoPack(tr, module.DELEntity.identifier, true);

                    XmlElement modref = xml.CreateElement("rd", "module-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                    modact.AppendChild(modref);
                    modref.SetAttribute("module-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", module.DELEntity.identifier);

                    var unconditional_sugs = new List<ActionSuggestion>();
                    var unconditional_chosen = new List<ActionChoice>();
                    // Suggestions are placed by how specific they are. One with no group goes on
                    // the module element. The rest are held back and placed at group level when
                    // they have no rule, or at rule level otherwise. Choices are placed only at
                    // rule level.
                    foreach (ActionSuggestion sug in info.Suggestions) {
                        if (sug.RuleModuleIdentifier == module.DELEntity.identifier) {
                            if (String.IsNullOrEmpty(sug.RuleGroupIdentifier)) {
                                XmlElement xsug = xml.CreateElement("rd", "suggestion", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                                modref.AppendChild(xsug);
                                xsug.SetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.ActionIdentifier);
                                xsug.SetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.SubActionIdentifier);
                                // Suggestion and choice is-system values come from bool.ToString
                                // as True or False, which is what bool.Parse in ImportXml expects.
                                // 1 or 0 would fail there.
                                xsug.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.IsSystem.ToString());
                            } else {
                                unconditional_sugs.Add(sug);
                            }
                        }
                    }
                    foreach (ActionVisibility viz in info.Visibility) {
                        if (viz.RuleModuleIdentifier == module.DELEntity.identifier) {
                            XmlElement xviz = xml.CreateElement("rd", "action-visibility", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            modref.AppendChild(xviz);
                            xviz.SetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", viz.ActionIdentifier);
                            xviz.SetAttribute("invisible", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", viz.Invisible ? "1" : "0");
                            xviz.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", viz.IsSystem ? "1" : "0");
                        }
                    }

                    foreach (ActionChoice cho in info.Chosen) {
                        if (cho.RuleModuleIdentifier == module.DELEntity.identifier) {
                            unconditional_chosen.Add(cho);
                        }
                    }

                    // ReadRuleGroups and ReadRuleGroupRules query the database again for every
                    // module and group.
                    foreach (Objects.RuleGroup grp in module.ReadRuleGroups()) {
                        XmlElement gref = xml.CreateElement("rd", "group-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                        modref.AppendChild(gref);
                        gref.SetAttribute("group-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", grp.Identifier);

                        var grouped_sugs = new List<ActionSuggestion>();
                        var grouped_chosen = new List<ActionChoice>();

                        foreach (ActionSuggestion sug in unconditional_sugs) {
                            if (sug.RuleGroupIdentifier == grp.Identifier) {
                                if (String.IsNullOrEmpty(sug.RuleIdentifier)) {
                                    XmlElement xsug = xml.CreateElement("rd", "suggestion", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                                    gref.AppendChild(xsug);
                                    xsug.SetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.ActionIdentifier);
                                    xsug.SetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.SubActionIdentifier);
                                    xsug.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.IsSystem.ToString());
                                } else {
                                    grouped_sugs.Add(sug);
                                }
                            }
                        }
                        foreach (ActionChoice cho in unconditional_chosen) {
                            if (cho.RuleGroupIdentifier == grp.Identifier) {
                                grouped_chosen.Add(cho);
                            }
                        }

                        foreach (Objects.Rule rul in module.ReadRuleGroupRules(grp.Identifier)) {
                            XmlElement rref = xml.CreateElement("rd", "rule-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            gref.AppendChild(rref);
                            rref.SetAttribute("rule-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rul.Identifier);

                            // conditional suggestions
                            foreach (ActionSuggestion sug in grouped_sugs) {
                                if (sug.RuleIdentifier == rul.Identifier) {
                                    XmlElement xsug = xml.CreateElement("rd", "suggestion", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                                    rref.AppendChild(xsug);
                                    xsug.SetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.ActionIdentifier);
                                    xsug.SetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.SubActionIdentifier);
                                    xsug.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", sug.IsSystem.ToString());
                                }
                            }

                            // conditional choices
                            foreach (ActionChoice cho in grouped_chosen) {
                                if (cho.RuleIdentifier == rul.Identifier) {
                                    XmlElement xcho = xml.CreateElement("rd", "choice", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                                    rref.AppendChild(xcho);
                                    xcho.SetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", cho.ActionIdentifier);
                                    xcho.SetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", cho.SubActionIdentifier);
                                    xcho.SetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", cho.IsSystem.ToString());
                                    // Only the first matching choice for a rule is written.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // customisation export
            if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleCustomisations) != 0) {
                XmlElement modcust = xml.CreateElement("rd", "rule-module-customisations", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                rootnode.AppendChild(modcust);
                // All report customisations are read once, then filtered to each module by
                // identifier.
                List<Objects.ReportCustomisation> cstms = ReportCustomisation.Read(tr, new List<int>());

                foreach (RuleModule module in modules) {
                    XmlElement modref = xml.CreateElement("rd", "module-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                    modcust.AppendChild(modref);
                    modref.SetAttribute("module-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", module.DELEntity.identifier);
                    // Module, group and rule active flags are exported with the customisations as
                    // 1 or 0.
                    modref.SetAttribute("active", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", module.DELEntity.active ? "1" : "0");
                    var customisationsForModule = cstms.Where(c => c.RuleModuleIdentifier == module.DELEntity.identifier).ToList();
                    foreach (Objects.RuleGroup grp in module.ReadRuleGroups()) {
                        XmlElement gref = xml.CreateElement("rd", "group-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                        modref.AppendChild(gref);
                        gref.SetAttribute("group-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", grp.Identifier);
                        gref.SetAttribute("active", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", grp.Active ? "1" : "0");
                        foreach (Objects.Rule rul in module.ReadRuleGroupRules(grp.Identifier)) {
                            XmlElement rref = xml.CreateElement("rd", "rule-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            gref.AppendChild(rref);
                            rref.SetAttribute("rule-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rul.Identifier);
                            rref.SetAttribute("active", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rul.Active ? "1" : "0");
                            foreach (Objects.ReportCustomisation cust in customisationsForModule) {
                                foreach (Objects.RuleCustomisation rule_cust in cust.RuleCustomisations) {
                                    if (rule_cust.RuleIdentifier == rul.Identifier) {
                                        XmlElement rulecusts = xml.CreateElement("rd", "rule-customisation", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                                        rref.AppendChild(rulecusts);
                                        rulecusts.SetAttribute("original-rag", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rule_cust.Orig_rag.ToString());
                                        rulecusts.SetAttribute("customised-rag", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rule_cust.RAG.ToString());
                                        rulecusts.SetAttribute("hidden", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", (rule_cust.Hidden == true) ? "1" : "0");
                                        rulecusts.SetAttribute("customisation-description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", rule_cust.Description);
                                        // Per customisation, only the first rule customisation
                                        // naming the rule is written.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }

            // exporting of properties
            if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleCalculatorProperties) != 0) {
                XmlElement calc_settings = xml.CreateElement("rd", "rule-module-calculator-properties", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                rootnode.AppendChild(calc_settings);

                // calc_property_names must not be null. An empty array exports every setting of
                // the module, because ReadSettings treats an empty list as all.
                foreach (RuleModule module in modules) {
                    XmlElement modref = xml.CreateElement("rd", "module-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                    calc_settings.AppendChild(modref);
                    modref.SetAttribute("module-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", module.DELEntity.identifier);

                    // now serialise the properties for this rule module
                    Dictionary<string, string> vals = module.ReadSettings(new List<string>(calc_property_names));
                    foreach (KeyValuePair<string, string> kvp in vals) {
                        XmlElement calc_setting = xml.CreateElement("rd", "property", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                        modref.AppendChild(calc_setting);
                        calc_setting.SetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", kvp.Key);
                        calc_setting.SetAttribute("value", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd", kvp.Value);
                    }
                }
            }

            return xml;
        }

        /// <summary>
        /// Reads a descriptor produced by ExportXml back into the given modules. The first module's
        /// loaded identifier must equal the first module-ref under rule-module-actions, whatever
        /// the flags, so that element must exist. With the actions flag, each matching module's
        /// suggestions, choices and visibility are rebuilt and synchronised. With the calculator
        /// flag, properties go through WriteSettings.
        /// </summary>
        public static void ImportXml(Common.BusinessLogic.Transaction tr, User user, List<int> rule_module_ids, XmlDocument xml, Objects.RuleModule.SerializationFlagsEnum flags, string Token) {

            // We need to refer to nodes in the known default namespace provided by the supplier
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xml.NameTable);
            nsmgr.AddNamespace("rd", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");

            // the first module will be taken as the reference for what dependencies etc to look for
            XmlElement modref = (XmlElement)xml.SelectSingleNode("/rd:BriveTor/rd:lanroNia/rd:rule-module-actions/rd:module-ref[@rd:module-id-ref]", nsmgr);
            // The attribute indexer matches the qualified name, so the document itself must use
            // the rd prefix here. The XPath queries, by contrast, resolve the prefix through
            // nsmgr.
            string refmod = modref.Attributes["rd:module-id-ref"].Value;

            // All section queries below are relative to this element.
            XmlElement docelem = (XmlElement)xml.SelectSingleNode("/rd:BriveTor/rd:lanroNia", nsmgr);

            var modules = new List<RuleModule>();
            foreach (int id in rule_module_ids) {
                RuleModule mod = new RuleModule(tr, user, id);
                modules.Add(mod);
            }

            if (modules.Count == 0) {
                throw new ApplicationException("RuleModule.ExportXml - At least one module must be specified");
            }

            // the first module will be taken as the reference for what dependencies etc to look for
            string loaded_identifier = modules[0].GetModule(tr).Identifier;
            // Stops a file exported for another module from being applied to this one.
            if (refmod != loaded_identifier) { throw new ApplicationException("The selected modle does not match the imported config file(" + refmod + ")"); }

            if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleActions) != 0) {
                // first import the action definitions

                ActionInfoPack found_actions = new ActionInfoPack();

                if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleActions) != 0) {
                    XmlNodeList action_list = docelem.SelectNodes("rd:action-definitions/rd:action-complexity", nsmgr);
                    foreach (XmlElement el in action_list) {
                        var xnew = new ActionComplexity() {
                            Identifier = el.GetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            Name = el.GetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            Description = el.GetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd")
                        };
                        ActionComplexity apx = xnew;
                        found_actions.ActionComplexities.Add(apx);
                    }
                    action_list = docelem.SelectNodes("rd:action-definitions/rd:action", nsmgr);
                    foreach (XmlElement el in action_list) {
                        // rag must be an integer string. is-system counts as true only for 1 or
                        // lower-case true.
                        Objects.Action xnew = new Objects.Action() {
                            Identifier = el.GetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            Name = el.GetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            Description = el.GetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            ComplexityIdentifier = el.GetAttribute("action-complexity-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                            RAG = int.Parse(el.GetAttribute("rag", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd")),
                            IsSystem = (el.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "1") || (el.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "true")
                        };
                        XmlNodeList sublist = el.SelectNodes("./rd:sub-action", nsmgr);
                        foreach (XmlElement distinct in sublist) {
                            var xsub = new SubAction();
                            xsub.Identifier = distinct.GetAttribute("id", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            xsub.Name = distinct.GetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            xsub.Description = distinct.GetAttribute("description", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd");
                            xsub.IsSystem = (distinct.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "1") || (distinct.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "true");
                            SubAction xub = xsub;
                            xnew.SubActions.Add(xub);
                        }
                        found_actions.Actions.Add(xnew);
                    }
                }

                if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleActions) != 0) {
                    XmlNodeList catlist = docelem.SelectNodes("rd:rule-module-actions/rd:module-ref", nsmgr);
                    foreach (XmlElement rm in catlist) {
                        foreach (RuleModule mod in modules) {
                            // module-ref elements with no matching module are ignored. Every
                            // module's pack shares the same parsed definition lists.
                            if (rm.GetAttribute("module-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == mod.DELEntity.identifier) {
                                // update the items in this module

                                var newinfo = new ActionInfoPack() {
                                    ActionComplexities = found_actions.ActionComplexities,
                                    Actions = found_actions.Actions
                                };

                                // read the suggestions for this module
                                XmlNodeList grplist = rm.SelectNodes("./rd:group-ref", nsmgr);
                                // Group and rule references are matched against the module's
                                // current groups and rules, so references to ones that no longer
                                // exist are dropped silently. Groups and rules are re-read for
                                // every element.
                                foreach (XmlElement grplst in grplist) {
                                    foreach (Objects.RuleGroup grp in mod.ReadRuleGroups()) {
                                        if (grplst.GetAttribute("group-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == grp.Identifier) {
                                            XmlNodeList rulelist = grplst.SelectNodes("./rd:rule-ref", nsmgr);
                                            foreach (XmlElement rulelst in rulelist) {
                                                foreach (Objects.Rule rul in mod.ReadRuleGroupRules(grp.Identifier)) {
                                                    if (rulelst.GetAttribute("rule-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == rul.Identifier) {
                                                        XmlNodeList rulesug = rulelst.SelectNodes("./rd:suggestion", nsmgr);
                                                        foreach (XmlElement xsug in rulesug) {

                                                            // bool.Parse accepts True or False in any case, and
                                                            // throws FormatException on 1, 0 or an absent
                                                            // attribute.
                                                            ActionSuggestion sug = new ActionSuggestion() {
                                                                ActionIdentifier = xsug.GetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                                SubActionIdentifier = xsug.GetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                                RuleModuleIdentifier = mod.DELEntity.identifier,
                                                                RuleGroupIdentifier = grp.Identifier,
                                                                RuleIdentifier = rul.Identifier,
                                                                IsSystem = bool.Parse(xsug.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"))
                                                            };

                                                            newinfo.Suggestions.Add(sug);
                                                        }
                                                        XmlNodeList rulecho = rulelst.SelectNodes("./rd:choice", nsmgr);
                                                        foreach (XmlElement xcho in rulecho) {
                                                            ActionChoice cho = new ActionChoice() {
                                                                ActionIdentifier = xcho.GetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                                SubActionIdentifier = xcho.GetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                                RuleModuleIdentifier = mod.DELEntity.identifier,
                                                                RuleGroupIdentifier = grp.Identifier,
                                                                RuleIdentifier = rul.Identifier,
                                                                IsSystem = bool.Parse(xcho.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"))
                                                            };

                                                            newinfo.Chosen.Add(cho);
                                                        }
                                                    }
                                                }
                                            }
                                            XmlNodeList grpsug = grplst.SelectNodes("./rd:suggestion", nsmgr);
                                            foreach (XmlElement xgsg in grpsug) {
                                                var xsug = new ActionSuggestion() {
                                                    ActionIdentifier = xgsg.GetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                    SubActionIdentifier = xgsg.GetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                                    RuleModuleIdentifier = mod.DELEntity.identifier,
                                                    RuleGroupIdentifier = grp.Identifier,
                                                    IsSystem = bool.Parse(xgsg.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"))
                                                };
                                                newinfo.Suggestions.Add(xsug);
                                            }
                                        }
                                    }
                                }

                                // read the module wide suggestions for this module
                                XmlNodeList modsug = rm.SelectNodes("./rd:suggestion", nsmgr);
                                // Module-wide suggestions carry no group or rule identifier.
                                foreach (XmlElement xsug in modsug) {
                                    ActionSuggestion sug = new ActionSuggestion() {
                                        ActionIdentifier = xsug.GetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                        SubActionIdentifier = xsug.GetAttribute("sub-action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                        RuleModuleIdentifier = mod.DELEntity.identifier,
                                        IsSystem = bool.Parse(xsug.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"))

                                    };

                                    newinfo.Suggestions.Add(sug);
                                }

                                // After visibility is read, the assembled pack is handed to
                                // SynchroniseActionInfoPack with the module's key.
                                XmlNodeList modviz = rm.SelectNodes("./rd:action-visibility", nsmgr);
                                foreach (XmlElement xviz in modviz) {
                                    // For visibility, both flags accept 1 or true in any case.
                                    var viz = new ActionVisibility() {
                                        ActionIdentifier = xviz.GetAttribute("action-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"),
                                        RuleModuleIdentifier = mod.DELEntity.identifier,
                                        Invisible = (xviz.GetAttribute("invisible", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "1") || (string.Compare(xviz.GetAttribute("invisible", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"), "true", StringComparison.OrdinalIgnoreCase) == 0),
                                        IsSystem = (xviz.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == "1") || (string.Compare(xviz.GetAttribute("is-system", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"), "true", StringComparison.OrdinalIgnoreCase) == 0)
                                    };

                                    newinfo.Visibility.Add(viz);
                                }

                                // make it so
                                ActionStuff.SynchroniseActionInfoPack(tr, mod.DELEntity.key_id, newinfo, false, Token);
                            }
                        }
                    }
                }
            }


            if ((flags & Objects.RuleModule.SerializationFlagsEnum.RuleModuleCalculatorProperties) != 0) {
                XmlNodeList calclist = docelem.SelectNodes("rd:rule-module-calculator-properties/rd:module-ref", nsmgr);
                foreach (XmlElement calcmod in calclist) {
                    foreach (RuleModule mod in modules) {
                        if (calcmod.GetAttribute("module-id-ref", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd") == mod.DELEntity.identifier) {
                            // A property name repeated within one module-ref makes Dictionary.Add
                            // throw ArgumentException. Values are then upserted by WriteSettings.
                            var calcvals = new Dictionary<string, string>();
                            XmlNodeList vallist = calcmod.SelectNodes("rd:property", nsmgr);
                            foreach (XmlElement valist in vallist) {
                                calcvals.Add(valist.GetAttribute("name", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"), valist.GetAttribute("value", "http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd"));
                            }
                            mod.WriteSettings(calcvals);
                        }
                    }

                }
            }

        }

        #endregion

        /// <summary>
        /// Only the first table of the dataset is read. Every column is cast directly, so a DBNull
        /// in any of them throws InvalidCastException. app_ids is passed to the data layer as text.
        /// </summary>
        public static List<Objects.ApplicationComplexity> ReadModuleApplicationComplexities(Common.BusinessLogic.Transaction tran, int module_id, string app_ids) {

            DataSet ds = DataLayer.EntityLayer.asm_application.ReadModuleApplicationComplexities(tran.DBL_Transaction, module_id, app_ids);

            var complexities = new List<Objects.ApplicationComplexity>();

            // all errors return a row with APP SID = 0
            foreach (DataRow row in ds.Tables[0].Rows) {
                var appLevel = new Objects.ApplicationComplexity
                {
                    AppSID = (int)row["app_sid"],
                    Application = (string)row["product_name"],
                    Manufacturer = (string)row["manufacturer"],
                    Version = (string)row["version"],
                    Source_location = (string)row["original_src_file"],
                    FileCount = (int)row["files"],
                    RegistryCount = (int)row["regkeys"],
                    Complexity = (string)row["complexity"]
                };

                complexities.Add(appLevel);
            }

            return complexities;
        }

        /// <summary>
        /// Delegates to the data layer for one application.
        /// </summary>
        internal static void SaveApplicationComplexity(Common.BusinessLogic.Transaction transaction, int app_sid) {
            DataLayer.EntityLayer.asm_application.SaveApplicationComplexity(transaction, app_sid);
        }

        public static bool HasRuleCustomisations(Common.BusinessLogic.Transaction transaction, string module_identifier) {
            return DataLayer.EntityLayer.asm_rule_module.HasRuleCustomisations(transaction, module_identifier);
        }

        /// <summary>
        /// Keeps a row only when rule_id, identifier, RequiresPreOS and active are all present and
        /// both flags read exactly True or False. family_name may be empty. Example: an active
        /// value of 1 leaves isactive null, and the row is dropped.
        /// </summary>
        public static RuleOSDependency[] GetOSRules(Common.BusinessLogic.Transaction transaction, int rule_module_id) {

            DataTable tb_rulestoos = DataLayer.EntityLayer.asm_rule_module.GetOsRules(transaction, rule_module_id);

            List<RuleOSDependency> rulestoos = new List<RuleOSDependency>();

            foreach (DataRow row in tb_rulestoos.Rows) {
                bool? isactive = null;
                int? rule_id;
                string tempruleid = row["rule_id"].ToString();
                rule_id = null;
                if (!string.IsNullOrEmpty(tempruleid)) {
                    // int.Parse throws FormatException on non-numeric rule_id text.
                    rule_id = int.Parse(tempruleid);
                }
                string tempid = row["identifier"].ToString();
                string identifier = null;
                if (!string.IsNullOrEmpty(tempid)) {
                    identifier = tempid;
                }
                string tempprephase = row["RequiresPreOS"].ToString();
                bool? requiresPreOS = null;
                if (!string.IsNullOrEmpty(tempprephase)) {
                    // The comparison is against bool.TrueString and bool.FalseString, so any other
                    // spelling leaves the value null.
                    if (tempprephase == bool.TrueString || tempprephase == bool.FalseString) {
                        requiresPreOS = System.Convert.ToBoolean(tempprephase);
                    }
                }

                string active = row["active"].ToString();
                string family_name = row["family_name"].ToString();
                if (!string.IsNullOrEmpty(active)) {
                    if (active == bool.TrueString || active == bool.FalseString) {
                        isactive = System.Convert.ToBoolean(active);
                    }
                }

                if (rule_id != null && identifier != null && requiresPreOS != null && isactive != null) {
                    var r = new RuleOSDependency
                    {
                        RuleID = rule_id.Value,
                        RequiresPreOS = requiresPreOS.Value,
                        RuleIdentifier = identifier,
                        IsEnabled = isactive.Value,
                        OSFamilyName = family_name
                    };
                    rulestoos.Add(r);
                }
            }

            return rulestoos.ToArray();
        }

        /// <summary>
        /// Delegates the rule count for the module identifier to the data layer.
        /// </summary>
        public static int GetModuleRulesCount(Common.BusinessLogic.Transaction transaction, string identifier) {
            return DataLayer.EntityLayer.asm_rule_module.GetModuleRulesCount(transaction, identifier);

        }
    }
}
