/*
 * Exposes rule module administration as static service calls that each take a session token and
 * hand the work to the RuleModule business layer. Nearly every method follows one pattern: it
 * builds a PermissionsServiceHelper from the token (TokenServiceHelper in two places), begins a
 * transaction on it, makes one or a few RuleModule or StackSetting calls, commits, and returns the
 * result after the helper is disposed. Methods that work on a single module first resolve the
 * authenticated user within the same transaction and build a RuleModule instance for that user and
 * module id. Static RuleModule calls are used for reads and writes that span modules, for the
 * hash-based change check, and for the open query rule, group and module editing calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Data;
using BriveTor.ASM.Common.Exceptions;
using System.Xml;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic.Service
{
    using Rule = BriveTor.ASM.BusinessLogic.Objects.Rule;
    using RuleGroup = BriveTor.ASM.BusinessLogic.Objects.RuleGroup;
    using RuleCustomisation = BriveTor.ASM.BusinessLogic.Objects.RuleCustomisation;

    public static class RuleModuleAdmin
    {
        public static void Install(string token, byte[] assembly)
        {
            throw new NotImplemented();
        }

        public static void Uninstall(string token, int id)
        {
            throw new NotImplemented();
        }

        /// <summary>
        /// Reads the modules whose ids are given. The read runs inside one permission-checked
        /// transaction, and Logger.In is paired with the Logger.Out just before the return.
        /// </summary>
        public static List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> Read(string token, List<int> rule_module_ids)
        {
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> t = RuleModule.Read(sh.Transaction, rule_module_ids);

                sh.Transaction.CommitTran();

                Logger.Out();
                return t;
            }
        }

        /// <summary>
        /// Retrieves a rule module based on the module identifier.
        /// </summary>
        /// <param name="token">The session token.</param>
        /// <param name="moduleIdentifier">The module identifier.</param>
        /// <returns>The rule module if found.</returns>
        public static BriveTor.ASM.BusinessLogic.Objects.RuleModule GetModuleByIdentifer(string token, string moduleIdentifier)            
        {
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();
                // Loads every module and filters in memory after the commit. FirstOrDefault
                // returns null when no module's Identifier matches, and returns the first match if
                // several match. The string == comparison is ordinal and case-sensitive, so "Mod1"
                // does not match "mod1".
                var modules = RuleModule.ReadAll(sh.Transaction);

                sh.Transaction.CommitTran();

                Logger.Out();
                return modules.FirstOrDefault(m => m.Identifier == moduleIdentifier);
            }
        }

        public static string GetModuleNameByIdentifier(string token, string mod_identifier)
        {
            Logger.In();

            // Uses a TokenServiceHelper rather than a PermissionsServiceHelper, unlike most calls
            // in this class.
            using (TokenServiceHelper sh = new TokenServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Takes the display name from the module's DELEntity. The lookup is by identifier
                // string, not by numeric id.
                string t = RuleModule.GetModuleByIdentifier(sh.Transaction, mod_identifier).DELEntity.name;

                sh.Transaction.CommitTran();

                Logger.Out();
                return t;
            }
        }

        /// <summary>
        /// Returns only the RuleModule hash. ModuleCustomisationHash appends the report
        /// customisation hash to this same value, so the two results differ, and callers comparing
        /// hashes must not mix them. Begin and commit are called on the helper itself here rather
        /// than on sh.Transaction.
        /// </summary>
        public static string Hash(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                string result = RuleModule.Hash(sh.Transaction);

                sh.CommitTran();

                return result;
            }
        }

        /// <summary>
        /// Retrieves from the database the rules that have been completed for the given task.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="task_id"></param>
        /// <returns></returns>
        public static List<TaskRule> RetrieveCompletedRules(string token, int task_id)
        {
            // The list is built entirely by RuleModule.RetrieveCompletedRules for the given task
            // id, inside this transaction.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                List<TaskRule> r = RuleModule.RetrieveCompletedRules(sh.Transaction, task_id);

                sh.Transaction.CommitTran();

                return r;
            }
        }

        public static List<RuleGroup> ReadRuleGroups(string token, int rule_module_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The current user is resolved on the same transaction so that the RuleModule
                // instance below is built for that user.
                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                // The instance is bound to one module id, and groups are read only for that
                // module.
                List<RuleGroup> groups = new RuleModule(sh.Transaction, u, rule_module_id).ReadRuleGroups();

                sh.Transaction.CommitTran();
                return groups;
            }
        }

        /// <summary>
        /// Returns the rules of one group, named by its identifier string, within the given module.
        /// The user is resolved first, as in ReadRuleGroups.
        /// </summary>
        public static List<Rule> ReadRuleGroupRules(string token, int rule_module_id, string rule_group_identifier)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                // The group is chosen by identifier inside the module instance, so the same
                // identifier in another module is not affected.
                List<Rule> rules = new RuleModule(sh.Transaction, u, rule_module_id).ReadRuleGroupRules(rule_group_identifier);

                sh.Transaction.CommitTran();
                return rules;
            }
        }

        /// <summary>
        /// Reads the customisations for one module through a RuleModule instance built for the
        /// authenticated user.
        /// </summary>
        public static List<RuleCustomisation> ReadRuleCustomisations(string token, int rule_module_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                List<RuleCustomisation> customisations = new RuleModule(sh.Transaction, u, rule_module_id).ReadRuleCustomisations();

                sh.Transaction.CommitTran();
                return customisations;
            }
        }

        public static void ClearReports(string token, List<int> rule_module_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Collects failures from every module instead of stopping at the first one, so
                // every id in the list gets a clearing attempt.
                BatchExceptions be = new BatchExceptions("Failed to clear the specified reports");

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                // Each module id gets its own RuleModule instance and ClearReport call on the
                // shared transaction. For ids [1, 2, 3] where 2 throws, modules 1 and 3 are still
                // cleared in the transaction, and the exception from 2 is recorded.
                foreach (int module_id in rule_module_ids)
                {
                    try
                    {

                        RuleModule module = new RuleModule(sh.Transaction, u, module_id);

                        module.ClearReport(sh.Transaction);
                    }
                    catch (Exception ex)
                    {
                        // The exception is recorded and not rethrown here, so the loop continues
                        // with the next module id.
                        be.AddException(ex);
                    }
                }

                // Runs before CommitTran. If any module failed and this throws, the commit line is
                // never reached for the whole batch, including the modules that succeeded.
                be.ThrowOnExceptions();

                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// This writes the data contained within the modules to the DB
        /// </summary>
        /// <param name="token"></param>
        /// <param name="modules"></param>
        public static void UpdateRuleModules(string token, List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> modules)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Writes every module in the list through one static call, so they all share a
                // single transaction and a single commit.
                RuleModule.UpdateRuleModules(sh.Transaction, modules);

                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Updates the rule groups of one module through an instance built for the authenticated
        /// user, so the changes are scoped to rule_module_id.
        /// </summary>
        public static void UpdateRuleGroups(string token, int rule_module_id, List<RuleGroup> entities)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                RuleModule module = new RuleModule(sh.Transaction, u, rule_module_id);

                // The entities are handed over as given. Which groups they change is decided
                // inside RuleModule.UpdateRuleGroups.
                module.UpdateRuleGroups(entities);

                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Applies rule changes for one module through an instance built for the authenticated user
        /// and module id.
        /// </summary>
        public static void UpdateRules(string token, int rule_module_id, List<Rule> entities)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                RuleModule module = new RuleModule(sh.Transaction, u, rule_module_id);

                // The rules are written through the module instance, so the update is scoped to
                // rule_module_id.
                module.UpdateRules(entities);

                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Read the modules, groups and rules only if the internal hash has changed
        /// </summary>
        /// <param name="token"></param>
        /// <param name="hash"></param>
        /// <param name="modules"></param>
        /// <param name="groups"></param>
        /// <param name="rules"></param>
        public static void ReadModulesGroupsRulesCustomisations(string token, ref string hash, out List<BriveTor.ASM.BusinessLogic.Objects.RuleModule> modules,
            out List<RuleGroup> groups, out List<Rule> rules, out List<Objects.ReportCustomisation> customisations, out List<BriveTor.ASM.BusinessLogic.Objects.Attribute> attributes)
        {
            // All out lists start empty so that callers get non-null, empty lists when the hash
            // has not changed and nothing is read.
            modules = new List<BriveTor.ASM.BusinessLogic.Objects.RuleModule>();
            groups = new List<RuleGroup>();
            rules = new List<Rule>();
            customisations = new List<Objects.ReportCustomisation>();
            attributes = new List<BriveTor.ASM.BusinessLogic.Objects.Attribute>();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // The hash below comes from ModuleCustomisationHash, which opens its own helper
                // and transaction from the same token. That hash is therefore not read on this
                // helper's transaction.
                sh.Transaction.BeginTran();

                //Read the hash (module and rule hashs)
                string newHash = ModuleCustomisationHash(token);

                //have the modules or groups or rules changed?
                if (hash != newHash)
                {
                    //update the hash
                    hash = newHash;

                    // The module, group, rule, customisation and attribute lists are only filled
                    // when the caller's hash differs from the server's. For example, a caller
                    // passing "A1B2" when the server has "A1B2" gets back five empty lists and the
                    // same hash. With "A1B3" it gets "A1B2" and full lists. A null hash differs
                    // from any non-null hash, so a first call with null reads everything.
                    RuleModule.ReadModulesGroupsRulesCustomisations(sh.Transaction, out modules, out groups, out rules, out customisations, out attributes);
                }

                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Returns a combined hash for the rules and rule modules
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static string ModuleCustomisationHash(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // The result is plain string concatenation of the module hash and the report
                // customisation hash. For example, "A1" and "B2" give "A1B2". A change in either
                // part changes the combined value.
                sh.Transaction.BeginTran();

                //Read the hash (module and rule hashs)
                string result = RuleModule.Hash(sh.Transaction) + ReportCustomisation.Hash(sh.Transaction);

                // The combined hash is returned after the commit.
                // ReadModulesGroupsRulesCustomisations compares it against the caller's copy.
                sh.Transaction.CommitTran();

                return result;
            }
        }

        /// <summary>
        /// Retrieves the complexity thresholds.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="rule_module_id"></param>
        /// <returns></returns>
        public static List<Threshold> ReadComplexityThresholds(string token, int rule_module_id)
        {
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Thresholds for one module come straight from RuleModule.ReadComplexityThresholds
                // with no further processing here.
                List<Threshold> r = RuleModule.ReadComplexityThresholds(sh.Transaction, rule_module_id);

                sh.Transaction.CommitTran();

                Logger.Out();
                return r;
            }
        }

        /// <summary>
        /// Makes sure there's a 1 to 1 relationship between the complexities in the database and the thresholds within the Module
        /// </summary>
        /// <param name="token"></param>
        /// <param name="module_id"></param>
        /// <param name="thresholds"></param>
        /// <returns></returns>
        public static List<Threshold> SynchroniseComplexityThresholds(string token, int module_id, List<Threshold> thresholds)
        {
            Logger.In();

            // Declared outside the using block so the result can be returned after the helper has
            // been disposed.
            List<Threshold> t;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The returned list is the one produced by
                // RuleModule.SynchroniseComplexityThresholds, not the input list. Callers should
                // use the return value.
                t = RuleModule.SynchroniseComplexityThresholds(sh.Transaction, module_id, thresholds);

                sh.Transaction.CommitTran();
                Logger.Out();
            }
            return t;
        }

        /// <summary>
        /// Application complexities are necessary to reduce the number of times we needed to do COUNT(*) on the files&registry tables, which was SLOW.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="app_ids"></param>
        /// <returns></returns>
        public static List<ApplicationComplexity> ReadApplicationComplexities(string token, string app_ids)
        {
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                //get the datatable
                DataSet dt = asm_application.ReadFileAndRegistryData((BriveTor.ASM.DataLayer.BaseLayer.Transaction)sh.Transaction, "rule_module_ids", app_ids);

                // The commit happens before the conversion loop. The rows below are read from the
                // DataSet already in memory, so no database work runs after the commit.
                sh.Transaction.CommitTran();

                List<ApplicationComplexity> r = new List<ApplicationComplexity>();

                //convert this to a list of objects
                foreach (DataRow dr in dt.Tables[0].Rows)
                {
                    // Each column is cast directly. A DBNull in any of these columns makes the
                    // cast throw InvalidCastException and ends the whole call. Name is set to an
                    // empty string rather than read from the row.
                    ApplicationComplexity ac = new ApplicationComplexity()
                    {
                        Application = (string)dr["product_name"],
                        AppSID = (int)dr["sticky_application_id"],
                        FileCount = (int)dr["filecount"],
                        Manufacturer = (string)dr["manufacturer"],
                        Source_location = (string)dr["source"],
                        Name = "",
                        RegistryCount = (int)dr["registrycount"],
                        Version = (string)dr["version"]
                    };

                    BriveTor.ASM.BusinessLogic.Objects.ApplicationComplexity a = ac;
                    // One ApplicationComplexity is added per row, in row order. An empty first
                    // table gives an empty list.
                    r.Add(a);
                }

                Logger.Out();
                return r;
            }
        }

        /// <summary>
        /// Makes sure there's a 1 to 1 relationship between the complexity thresholds and the Module and
        /// retrieves the application complexities for the Module.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="module_id"></param>
        /// <param name="thresholds"></param>
        /// <param name="app_ids"></param>
        /// <returns></returns>
        public static List<ApplicationComplexity> ReadModuleThresholdApplicationComplexities(string token, int module_id, ref List<Threshold> thresholds, string app_ids)
        {
            // Combines threshold synchronisation and the complexity read so that both use the same
            // transaction.
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The caller's thresholds are replaced through the ref parameter with the
                // synchronised list before the complexities are read. The complexities therefore
                // match the thresholds the caller gets back.
                thresholds = RuleModule.SynchroniseComplexityThresholds(sh.Transaction, module_id, thresholds);

                List<ApplicationComplexity> result = RuleModule.ReadModuleApplicationComplexities(sh.Transaction, module_id, app_ids);

                sh.Transaction.CommitTran();

                Logger.Out();
                return result;
            }
        }

        public static DashboardReports GetReportAnalysisStates(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Returns the dashboard report states built by RuleModule.GetReportAnalysisStates.
                // This takes no module id and so is not limited to one module.
                DashboardReports drs = RuleModule.GetReportAnalysisStates(sh.Transaction);

                sh.Transaction.CommitTran();

                return drs;
            }
        }

        public static List<ApplicationComplexity> ReadModuleApplicationComplexities(string token, int module_id, string app_ids)
        {
            Logger.In();

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // This is the same read as the second half of
                // ReadModuleThresholdApplicationComplexities, but without synchronising thresholds
                // first.
                List<ApplicationComplexity> result = RuleModule.ReadModuleApplicationComplexities(sh.Transaction, module_id, app_ids);

                sh.Transaction.CommitTran();

                Logger.Out();
                return result;
            }
        }

        public static Dictionary<string, string> ReadSettings(string token, int module_id, List<string> names)
        {
            // Declared outside the using block so the dictionary can be returned after the helper
            // has been disposed.
            Dictionary<string, string> ret;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                RuleModule rule_module = new RuleModule(sh.Transaction, u, module_id);

                // The dictionary is built by the module instance from the requested names. How
                // missing names are represented is decided inside RuleModule.ReadSettings.
                ret = rule_module.ReadSettings(names);

                sh.CommitTran();
            }

            return ret;
        }

        /// <summary>
        /// Writes the given name and value pairs as settings of one module, through an instance
        /// built for the authenticated user.
        /// </summary>
        public static void SetSettings(string token, int module_id, Dictionary<string, string> values)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                RuleModule rule_module = new RuleModule(sh.Transaction, u, module_id);

                // All values are written through one module instance on one transaction, so they
                // are committed together.
                rule_module.WriteSettings(values);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Removes the named settings from one module, through an instance built for the
        /// authenticated user.
        /// </summary>
        public static void DeleteSettings(string token, int module_id, List<string> settings)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                RuleModule rule_module = new RuleModule(sh.Transaction, u, module_id);

                // Deletes the named settings on the shared transaction. The deletion only takes
                // effect once CommitTran below runs.
                rule_module.DeleteSettings(settings);

                sh.CommitTran();
            }
        }

        public static List<ModuleOSDependancyItem> GetModuleOSDependancies(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                // Note that the method name says dependencies, but the data comes from
                // RuleModule.GetModuleOSFamilies.
                List<ModuleOSDependancyItem> r = RuleModule.GetModuleOSFamilies(sh.Transaction);

                sh.CommitTran();
                return r;
            }
        }

        /// <summary>
        /// Exports rule module xml definitions
        /// </summary>
        /// <param name="module_ids"></param>
        /// <returns></returns>
        public static XmlDocument ExportXml(string token, List<int> module_ids, BriveTor.ASM.BusinessLogic.Objects.RuleModule.SerializationFlagsEnum flags, string[] calc_property_names)
        {
            // Declared outside the using block so the document can be returned after the helper
            // has been disposed.
            XmlDocument d;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                //get the current user
                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                // The user, the module ids, the serialization flags and the calculated property
                // names are all passed through unchanged. What the XML contains is decided by
                // RuleModule.ExportXml.
                d = RuleModule.ExportXml(sh.Transaction, u, module_ids, flags, calc_property_names);

                sh.CommitTran();
            }

            return d;
        }

        public static void ImportXml(string token, List<int> module_ids, XmlDocument xml, BriveTor.ASM.BusinessLogic.Objects.RuleModule.SerializationFlagsEnum flags)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                User u = new AuthenticatedUser().GetUser(sh.Transaction);

                // Unlike ExportXml, the token is also passed down, in addition to the transaction
                // and the user.
                RuleModule.ImportXml(sh.Transaction, u, module_ids, xml, flags, token);

                sh.CommitTran();
            }
        }

        public static RuleModuleDataSet ReadModuleDataSet(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();

                // The token is passed down along with the transaction. The returned
                // RuleModuleDataSet is built by RuleModuleDataSetRead.
                var dataSet = RuleModule.RuleModuleDataSetRead(sh.Transaction, token);

                sh.CommitTran();

                return dataSet;
            }
        }

        public static void ApplyOpenQueryChanges(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // The transaction is begun on sh.Transaction and committed through the helper.
                sh.Transaction.BeginTran();

                RuleModule.ApplyOpenQueryChanges(sh.Transaction);

                sh.CommitTran();
            }
        }

        public static DataTable ExecuteOpenQuerySQL(string token, string sql)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The SQL text is passed to RuleModule.ExecuteOpenQuerySQL unchanged. The
                // DataTable it returns is handed back after the commit.
                var dt = RuleModule.ExecuteOpenQuerySQL(sh.Transaction, sql);

                sh.CommitTran();

                return dt;
            }
        }

        public static int CreateOQRuleGroup(string token, RuleModuleDataSet groupDataSet)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // Unlike most methods here, this one neither begins nor commits a transaction. The
                // call runs on sh.Transaction as the helper provides it, and the helper is
                // disposed after the id is returned.
                return RuleModule.CreateOQRuleGroup(sh.Transaction, groupDataSet);
            }
        }

        public static List<CustomReportRuleCreationResult> CreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Passes null where the other overload passes ruleIdsToCopy.
                var result = RuleModule.CreateOQTemplatedRuleGroup(sh.Transaction, existing_rule_group_id, module_id, null);

                sh.CommitTran();

                return result;
            }
        }

        public static List<CustomReportRuleCreationResult> CreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id, IEnumerable<int> ruleIdsToCopy)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The rule ids to copy are passed through unchanged, and how they select rules is
                // decided inside RuleModule.
                var result = RuleModule.CreateOQTemplatedRuleGroup(sh.Transaction, existing_rule_group_id, module_id, ruleIdsToCopy);

                sh.CommitTran();

                return result;
            }
        }

        public static int CreateOQRuleModule(string token, string modulename, string description, bool isStack)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The helper itself is passed along with its transaction, unlike the other open
                // query creation calls.
                int moduleid = RuleModule.CreateOQRuleModule(sh.Transaction, modulename, description, isStack, sh);

                sh.CommitTran();

                return moduleid;
            }
        }

        public static bool DeleteOQRuleModule(string token, string moduleidentifier)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The module to delete is named by its identifier string, not its numeric id. The
                // returned flag comes from RuleModule.DeleteOQRuleModule.
                bool deleted = RuleModule.DeleteOQRuleModule(sh.Transaction, moduleidentifier);

                sh.CommitTran();

                return deleted;
            }
        }

        public static bool DeleteOQRuleGroup(string token, int[] rule_group_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // All the given group ids are handled by one call and committed together.
                bool deleted = RuleModule.DeleteOQRuleGroup(sh.Transaction, rule_group_ids);

                sh.CommitTran();

                return deleted;
            }
        }

        public static void SetSettingsByIdentifier(string token, string ruleModuleIdentifier, List<Setting> settings)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Each setting is stored by module identifier through StackSetting, not through a
                // RuleModule instance. All stores share one transaction and are committed
                // together. An empty list stores nothing but still begins and commits.
                foreach (Setting s in settings)
                {
                    StackSetting.Store(sh.Transaction, ruleModuleIdentifier, s.Name, s.Value);
                }
 
                sh.CommitTran();
            }
        }

        public static void SetSettingByIdentifier(string token, string ruleModuleIdentifier, Setting setting)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Stores a single setting for the module identifier through StackSetting, the same
                // call the list version uses for each item.
                StackSetting.Store(sh.Transaction, ruleModuleIdentifier, setting.Name, setting.Value);

                sh.CommitTran();
            }
        }

        public static List<Setting> ReadSettingsByIdentifier(string token, string ruleModuleIdentifier, List<string> settingNames)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                List<Setting> result = new List<Setting>();

                sh.Transaction.BeginTran();

                foreach (string s in settingNames)
                {
                    // Each name is read through ReadSettingByIdentifier, which opens its own
                    // helper and transaction per name. The transaction begun above therefore does
                    // no reads itself. The result keeps the order and count of settingNames, so
                    // ["a", "b"] gives two Settings named "a" and "b".
                    result.Add(new Setting(s, ReadSettingByIdentifier(token, ruleModuleIdentifier, s)));
                }

                sh.CommitTran();

                return result;
            }
        }

        public static string ReadSettingByIdentifier(string token, string ruleModuleIdentifier, string settingName)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Reads one setting value for the module identifier straight from StackSetting.
                string result = StackSetting.Read(sh.Transaction, ruleModuleIdentifier, settingName);

                sh.CommitTran();

                return result;
            }
        }
        
        public static bool DeleteOQRule(string token, int[] rule_ids)
        {
            bool deleted;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // All the rule ids in the array are deleted by one RuleModule call, and the
                // returned flag comes from that call.
                deleted = RuleModule.DeleteOQRule(sh.Transaction, rule_ids);

                sh.CommitTran();
            }

            return deleted;
        }

        public static bool CreateOQRule(string token, Rule newoqrule, string actionidentifier, string subactionidentifier)
        {
            bool created;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The token is passed down in addition to the transaction. The action and
                // sub-action identifiers are passed through as given.
                created = RuleModule.CreateOQRule(sh.Transaction, newoqrule, actionidentifier, subactionidentifier, token);

                sh.CommitTran();
            }

            return created;
        }

        public static string SuggestOQGroupIdentifier(string token, string proposedidentifier)
        {
            string identifier;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Returns the identifier chosen by RuleModule.SuggestOQRuleGroupIdentifier, which
                // may differ from proposedidentifier.
                identifier = RuleModule.SuggestOQRuleGroupIdentifier(sh.Transaction, proposedidentifier);

                sh.CommitTran();
            }

            return identifier;
        }

        public static bool UpdateOQAlgorithm(string token, string ruleidentifier, string newsqlscript)
        {
            bool updated;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The rule is chosen by its identifier string. The new script text is passed
                // through unchanged.
                updated = RuleModule.UpdateOQAlgorithm(sh.Transaction, ruleidentifier, newsqlscript);

                sh.CommitTran();
            }

            return updated;
        }

        public static bool UpdateOQRuleModule(string token, int module_id, string newname, string newdescription)
        {
            bool updated;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // This overload changes the module's name and description. The other overload
                // takes a product value instead.
                updated = RuleModule.UpdateOQRuleModule(sh.Transaction, module_id, newname, newdescription);

                sh.CommitTran();
            }

            return updated;
        }

        public static bool UpdateOQRuleModule(string token, int module_id, string newProduct)
        {
            bool updated;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // This overload passes only the new product value for the module.
                updated = RuleModule.UpdateOQRuleModule(sh.Transaction, module_id, newProduct);

                sh.CommitTran();
            }

            return updated;
        }

        public static bool UpdateOQRuleGroup(string token, int rule_group_id, string newidentifier, string newname, string newdescription)
        {
            bool updated;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The group is chosen by numeric id, and its identifier, name and description are
                // replaced together.
                updated = RuleModule.UpdateOQRuleGroup(sh.Transaction, rule_group_id, newidentifier, newname, newdescription);

                sh.CommitTran();
            }

            return updated;
        }

        public static bool UpdateOQRule(string token, int rule_id, Rule updatedoqrule, string updatedaction, string updatedsubaction)
        {
            bool updated;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // The token is passed down, as in CreateOQRule. The rule is chosen by rule_id.
                updated = RuleModule.UpdateOQRule(sh.Transaction, rule_id, updatedoqrule, updatedaction, updatedsubaction, token);

                sh.CommitTran();
            }

            return updated;
        }

        public static string SuggestOQRuleIdentifier(string token, string proposedidentifier)
        {
            string identifier;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Returns the identifier chosen by RuleModule.SuggestOQRuleIdentifier for rules,
                // which is separate from the group identifier suggestion.
                identifier = RuleModule.SuggestOQRuleIdentifier(sh.Transaction, proposedidentifier);

                sh.CommitTran();
            }

            return identifier;
        }

        public static int CreateOQRuleGroup(string token, RuleGroup newoqrulegroup)
        {
            int rulegroupid;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // This overload takes a RuleGroup object and begins and commits its own
                // transaction, unlike the DataSet overload.
                rulegroupid = RuleModule.CreateOQRuleGroup(sh.Transaction, newoqrulegroup);

                sh.CommitTran();
            }

            return rulegroupid;
        }

        public static CustomReportRuleCreationResult CreateTemplatedOQRule(string token, int existing_rule_id, int rule_group_id, int module_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran();

                // Creates one rule from existing_rule_id in the given group and module, and
                // returns RuleModule's creation result.
                var result = RuleModule.CreateTemplatedOQRule(sh.Transaction, existing_rule_id, rule_group_id, module_id);

                sh.CommitTran();

                return result;
            }
        }

        public static bool UpdateRuleModuleDataSet(string token, RuleModuleDataSet updatedDataSet)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // No transaction is begun or committed in this method. The call runs on the
                // helper's transaction as provided, with the token passed down.
                RuleModule.UpdateRuleModuleDataSet(sh.Transaction, token, updatedDataSet);
            }

            // Returns true whenever the update call finishes without throwing. Failures reach the
            // caller only as exceptions.
            return true;
        }

        public static bool SynchroniseModules(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // Uses the Medium transaction length, as ReInitialiseRuleModuleManager and
                // GetOSRules do, instead of the default BeginTran.
                sh.Transaction.BeginTran(TransactionLengthEnum.Medium);
                // Calls the RuleModule class in RuleModuleArchitecture.Rules by its full name, and
                // casts the helper's transaction to the data layer Transaction type. If the
                // transaction were of another type, the cast would throw InvalidCastException.
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModule.SynchroniseModules((BriveTor.ASM.DataLayer.BaseLayer.Transaction)sh.Transaction);
                sh.CommitTran();
            }
            // Returns true once synchronisation and commit complete. Errors surface as exceptions
            // rather than as false.
            return true;
        }


        /// <summary>
        /// At the moment just re-starts the rule module manager and loads all the 
        /// installed modules into the rule module manager.
        /// </summary>
        /// <param name="token"></param>
        public static void ReInitialiseRuleModuleManager(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // Runs with the Medium transaction length, like SynchroniseModules.
                sh.Transaction.BeginTran(TransactionLengthEnum.Medium);
                RuleModule.ReInitialiseRuleModuleManager(sh.Transaction);
                sh.CommitTran();
            }
        }

        public static RuleOSDependency[] GetOSRules(string token, int rule_module_id)
        {
            RuleOSDependency[] rules;

            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Medium);
                // Reads the OS dependency entries for one module under a Medium length
                // transaction.
                rules = RuleModule.GetOSRules(sh.Transaction, rule_module_id);
                sh.CommitTran();
            }

            return rules;
        }

        public static bool RuleModuleIsEmpty(string token, string identifier)
        {
            // The initial true is overwritten by the count check on every path that returns
            // normally.
            bool isEmpty = true;

            // Uses a TokenServiceHelper, like GetModuleNameByIdentifier, rather than a
            // PermissionsServiceHelper.
            using (TokenServiceHelper sh = new TokenServiceHelper(token))
            {
                sh.Transaction.BeginTran(TransactionLengthEnum.Medium);
                // The module counts as empty only when its rule count is exactly zero. A count of
                // 3 gives false.
                isEmpty = RuleModule.GetModuleRulesCount(sh.Transaction, identifier) == 0;
                sh.CommitTran();
            }

            return isEmpty;
        }
    }
}
