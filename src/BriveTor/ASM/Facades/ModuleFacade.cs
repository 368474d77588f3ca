/*
 * Wraps the ASMRuleModule and ASMAction web services as static calls that the Windows Forms client
 * makes with the current UserProfile.Session, adding the client's error handling and retries. Most
 * methods share one pattern: start the service call, optionally show a ServiceCallForm while it
 * runs, then finish it with the matching End method. A timeout that FacadeCommon.Login can recover
 * from repeats the same method with the same arguments. Other failures go to HandleError or the
 * Windows event log and leave a null or empty default. The module list read by GetAllModules is
 * cached in static fields shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WebServices.Security;
using System.Web.Services.Protocols;
using BriveTor.ASM.Common.Exceptions;
using Attribute = BriveTor.ASM.Common.WebServices.Attribute;

namespace BriveTor.ASM.Facades
{
    /// <summary>
    /// Holds no instance state; the only state is the static module cache declared beside
    /// GetLicensedModules, which GetAllModules fills and SetLicencedActiveModules mutates through
    /// the returned array.
    /// </summary>
    public class ModuleFacade : BaseFacade
    {
        #region Rule Module Settings

        /// <summary>
        /// Saves several settings of the rule module named by its identifier in one service call.
        /// It does not retry on timeout; any failure goes to HandleError.
        /// </summary>
        public static void StoreRuleModuleSettings(string ruleModuleIdentifier, List<Setting> settings)
        {
            try
            {
                // Replaces every null Value with an empty string before sending, so each value
                // sent is a string. This changes the caller's Setting objects, not copies of them.
                foreach(Setting s in settings.Where(s=>s.Value==null)) s.Value=string.Empty;

                WebServiceFactory.ASMRuleModule.SetSettingsByIdentifier(UserProfile.Session, ruleModuleIdentifier, settings.ToArray());
            }
            catch (Exception exception)
            {
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error storing rule module settings", exception);
            }
        }

        /// <summary>
        /// Saves a single setting by module identifier, with no null substitution and no timeout
        /// retry; failures go to HandleError.
        /// </summary>
        public static void StoreRuleModuleSetting(string ruleModuleIdentifier, Setting setting)
        {
            try
            {
                WebServiceFactory.ASMRuleModule.SetSettingByIdentifier(UserProfile.Session, ruleModuleIdentifier, setting);
            }
            catch (Exception exception)
            {
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error storing rule module setting", exception);
            }
        }

        /// <summary>
        /// Reads the named settings of one module; settingNames is turned into an array, so it must
        /// not be null.
        /// </summary>
        public static Setting[] ReadRuleModuleSettings(string ruleModuleIdentifier, List<string> settingNames)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.ReadSettingsByIdentifier(UserProfile.Session, ruleModuleIdentifier, settingNames.ToArray());
            }
            catch (Exception exception)
            {
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error reading rule module settings", exception);
            }
            // Reached only when HandleError returns instead of throwing, so the caller must expect
            // null here rather than an empty array.
            return null;
        }

        /// <summary>
        /// Reads one setting value as a string; null comes back only through the error path, after
        /// HandleError has returned.
        /// </summary>
        public static string ReadRuleModuleSetting(string ruleModuleIdentifier, string name)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.ReadSettingByIdentifier(UserProfile.Session, ruleModuleIdentifier, name);
            }
            catch (Exception exception)
            {
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error reading rule module setting", exception);
                return null;
            }
        }

        #endregion Rule Module Settings

        #region Modules

        /// <summary>
        /// Reads the module with the given id by passing a one-element id array. FirstOrDefault
        /// makes an empty reply come back as null rather than throw.
        /// </summary>
        public static RuleModule GetModuleById(int moduleId)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.Read(UserProfile.Session, new[] { moduleId }).FirstOrDefault();
            }
            catch (Exception exception)
            {
                // Used throughout the class: when the failure is a timeout and FacadeCommon.Login
                // succeeds, the whole method is called again with the same arguments. Its result
                // becomes this call's result.
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    return GetModuleById(moduleId);
                }
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error retrieving the rule module by its id", exception);
                return null;
            }
        }

        /// <summary>
        /// Has no try/catch, so every service error reaches the caller unchanged.
        /// </summary>
        public static BriveTor.ASM.Common.DataSets.DashboardReports GetReportAnalysisStates()
        {
            var dashboard_analysis_states = WebServiceFactory.ASMRuleModule.GetReportAnalysisStates(UserProfile.Session);
            var dds = new BriveTor.ASM.Common.DataSets.DashboardReports();
            // Only the first table of the returned DataSet is merged into a new typed
            // DashboardReports dataset. Any other tables are left out, and the reply must hold at
            // least one table.
            dds.Merge(dashboard_analysis_states.Tables[0]);
            return dds;
        }

        /// <summary>
        /// Returns the static _rule_modules array itself, not a copy. Callers that change its
        /// elements, as SetLicencedActiveModules does, change the cache that later callers see.
        /// </summary>
        public static RuleModule[] GetAllModules()
        {
            try
            {
                // Fetches the server's current module hash on every call; it decides whether the
                // cached array is read again.
                string new_hash = WebServiceFactory.ASMRuleModule.Hash(UserProfile.Session);

                if (_rule_modules!=null &&
                    _rule_modules_hash != null ||
                    new_hash.CompareTo(_rule_modules_hash) != 0)
                {
                    // Stores the new hash before the read, so a read that fails afterwards still
                    // leaves the new hash in the cache.
                    _rule_modules_hash = new_hash;

                    _rule_modules = WebServiceFactory.ASMRuleModule.Read(UserProfile.Session, new int[0]);
                }
            }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    return GetAllModules();
                }

                // On a non-timeout failure, the message and stack trace are written to the Windows
                // event log instead of HandleError. The method then returns the existing cache,
                // which is an empty array if no read has worked yet.
                string str = string.Format("There was an error getting modules details\r\n{0}\r\n{1}", exception.Message, exception.StackTrace);
                System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);

                if (exception.InnerException != null)
                {
                    str = string.Format("There was also an inner exception:\r\n{0}\r\n{1}", exception.InnerException.Message, exception.InnerException.StackTrace);
                    System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);
                }
            }

            return _rule_modules;
        }

        /// <summary>
        /// Looks a module up by its string identifier on the server; returns null after HandleError
        /// on a non-timeout failure.
        /// </summary>
        public static RuleModule GetModuleByIdentifier(string moduleIdentifier)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.GetModuleByIdentifier(UserProfile.Session, moduleIdentifier);
            }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    return GetModuleByIdentifier(moduleIdentifier);
                }
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", "There was an error retrieving the rule module by its identifier", exception);
                return null;
            }
        }

        /// <summary>
        /// Runs the server-side open-query apply under a non-cancellable ServiceCallForm. Unlike
        /// most methods here, errors other than a recoverable timeout are thrown to the caller, not
        /// passed to HandleError.
        /// </summary>
        public static void ApplyOpenQueryChanges(bool showForm = true)
        {
            using (ServiceCallForm fm = new ServiceCallForm("Applying Custom Report changes...", false))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginApplyOpenQueryChanges(UserProfile.Session, fm.ServiceFinished, null);
                    // With showForm false no dialog appears, and the thread waits in
                    // EndApplyOpenQueryChanges below until the call completes.
                    if (showForm)
                    {
                        fm.ShowDialog(null,asyncResult);

                        // A cancelled dialog cancels the pending call and throws
                        // CancelledException. The first catch rethrows it at once, so it skips the
                        // timeout retry and the general handler.
                        if (fm.DialogResult == DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMRuleModule.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }
                    }
                    WebServiceFactory.ASMRuleModule.EndApplyOpenQueryChanges(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (SoapException se)
                {
                    // SOAP faults are caught before the general handler so they are never treated
                    // as timeouts. The wrapper turns the fault into the exception it describes; if
                    // it returns instead, the original SoapException is rethrown.
                    XMLExceptionWrapper.unwrap_and_throw(se);
                    throw;
                }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { ApplyOpenQueryChanges(showForm); }
                    else { throw; }
                }
            }
        }

        /// <summary>
        /// Reads the module's external product name, stored as a named module setting. useGui
        /// chooses between a cancellable progress dialog and a plain blocking call.
        /// </summary>
        public static string GetExternalRuleModuleProductName(int moduleId, bool useGui = false)
        {
            string settingName = "AppDAN.ASM.RuleModule.ExternalProductName";

            try
            {
                Setting[] settings;

                if (useGui)
                {
                    using (ServiceCallForm fm = new ServiceCallForm("Retrieving rule module product name...", true))
                    {
                        var asyncResult = WebServiceFactory.ASMRuleModule.BeginReadSettings(UserProfile.Session, moduleId, new[] { settingName }, fm.ServiceFinished, null);
                        fm.ShowDialog(null,asyncResult);

                        if (fm.DialogResult == DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMRuleModule.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }

                        settings = WebServiceFactory.ASMRuleModule.EndReadSettings(asyncResult);
                    }
                }
                else
                {
                    settings = WebServiceFactory.ASMRuleModule.ReadSettings(UserProfile.Session, moduleId, new[] { settingName });
                }

                // Only the first returned setting's value is used, since a single name was asked
                // for. A null or empty reply falls through to return null.
                if (settings != null && settings.Any())
                {
                    return settings[0].Value;
                }
            }
            catch (ServiceCallForm.CancelledException) { throw; }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return GetExternalRuleModuleProductName(moduleId, useGui); }
                HandleError("ModuleFacade.GetExternalRuleModuleProductName", "There was an error getting external product name for rule module", exception);
            }

            return null;
        }

        /// <summary>
        /// Writes the external product name setting for one module, with the same useGui choice and
        /// cancel rule as the read above. Other errors go to HandleError rather than being thrown.
        /// </summary>
        public static void UpdateExternalRuleModuleProductName(int moduleId, string newProductName, bool use_gui = false)
        {
            var ruleModuleExternalProductName = new Setting();
            ruleModuleExternalProductName.Name = "AppDAN.ASM.RuleModule.ExternalProductName";
            ruleModuleExternalProductName.Value = newProductName;

            try
            {
                if (use_gui)
                {
                    using (ServiceCallForm fm = new ServiceCallForm("Updating rule module product name...", true))
                    {
                        var asyncResult = WebServiceFactory.ASMRuleModule.BeginSetSettings(UserProfile.Session, moduleId, new[] { ruleModuleExternalProductName }, fm.ServiceFinished, null);
                        fm.ShowDialog(null,asyncResult);

                        if (fm.DialogResult == DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMRuleModule.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }

                        WebServiceFactory.ASMRuleModule.EndSetSettings(asyncResult);
                    }
                }
                else
                {
                    WebServiceFactory.ASMRuleModule.SetSettings(UserProfile.Session, moduleId, new[] { ruleModuleExternalProductName });
                }
            }
            catch (ServiceCallForm.CancelledException) { throw; }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { UpdateExternalRuleModuleProductName(moduleId, newProductName, use_gui); }
                else { HandleError("ModuleFacade.UpdateExternalRuleModuleProductName", "There was an error updating rule module external product name", exception); }
            }            
        }

        /// <summary>
        /// Sends the changed module objects to the server in one call. With use_gui, a cancellable
        /// dialog is shown while the server applies the changes. A cancel propagates as
        /// CancelledException; other non-timeout errors go to HandleError.
        /// </summary>
        public static void UpdateRuleModules(RuleModule[] modules, bool use_gui)
        {
            try
            {
                if (use_gui)
                {
                    using (ServiceCallForm fm = new ServiceCallForm("Applying Rule Module changes and calculating impact on report data...", true))
                    {
                        var asyncResult = WebServiceFactory.ASMRuleModule.BeginUpdateRuleModules(UserProfile.Session, modules, fm.ServiceFinished,null);
                        fm.ShowDialog(null,asyncResult);

                        if(fm.DialogResult==DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMRuleModule.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }

                        WebServiceFactory.ASMRuleModule.EndUpdateRuleModules(asyncResult);
                    }
                }
                else WebServiceFactory.ASMRuleModule.UpdateRuleModules(UserProfile.Session, modules);
            }
            catch (ServiceCallForm.CancelledException) { throw; }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { UpdateRuleModules(modules, use_gui); }
                else {HandleError("ModuleFacade.UpdateRuleModules", "There was an error updating the rule modules", exception); }
            }
        }

        /// <summary>
        /// Fetches modules, groups, rules, customisations and attributes in one round trip. The
        /// hash goes by ref so the server can replace it with its current value.
        /// </summary>
        public static void ReadModulesGroupsRulesCustomisations(ref string hash, out RuleModule[] modules, out RuleGroup[] groups, out Rule[] rules, out ReportCustomisation[] customisations, out Attribute[] attributes)
        {
            // Empty arrays are assigned first, so a caller without either RuleModules privilege
            // gets empty arrays, not nulls, from the early return.
            modules = new RuleModule[0];
            groups = new RuleGroup[0];
            rules = new Rule[0];
            customisations = new ReportCustomisation[0];
            attributes = new Attribute[0];

            if (!RoleFacade.CheckRolePermission(UIPrivileges.RuleModules_Read, UIPrivileges.RuleModules_Administer)) return;

            try
            {
                modules = WebServiceFactory.ASMRuleModule.ReadModulesGroupsRulesCustomisations(UserProfile.Session, ref hash, out groups, out rules, out customisations, out attributes);
            }
            catch (Exception exception)
            {
                // The retry passes the same hash and out variables, so a successful retry's
                // results replace whatever the failed call left.
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    ReadModulesGroupsRulesCustomisations(ref hash, out modules, out groups, out rules, out customisations, out attributes);
                }
                else
                {
                    // Non-timeout failures are only logged to the event log; the caller gets no
                    // exception and must rely on the out values.
                    string str = string.Format("There was an error getting modules details\r\n{0}\r\n{1}", exception.Message, exception.StackTrace);
                    System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);

                    if (exception.InnerException != null)
                    {
                        str = string.Format("There was also an inner exception:\r\n{0}\r\n{1}", exception.InnerException.Message, exception.InnerException.StackTrace);
                        System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty array, never null, after HandleError reports a failure. A caller can
        /// enumerate the result without a null check if HandleError returns.
        /// </summary>
        public static ModuleOSDependancyItem[] GetModuleOSDependancies()
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.ReadModuleOSFamilies(UserProfile.Session);
            }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    return GetModuleOSDependancies();
                }
                string str = "There was an error reading the module os dependancies";
                HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", str, exception);
                return (new ModuleOSDependancyItem[0]);
            }
        }

        /// <summary>
        /// Returns null both when the user lacks both RuleModules privileges and when the service
        /// call fails for a reason other than a timeout.
        /// </summary>
        public static string ModuleCustomisationHash()
        {
            string ret_val = null;

            if (RoleFacade.CheckRolePermission(UIPrivileges.RuleModules_Read, UIPrivileges.RuleModules_Administer))
            {
                try { ret_val = WebServiceFactory.ASMRuleModule.ModuleCustomisationHash(UserProfile.Session); }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                    {
                        return ModuleCustomisationHash();
                    }
                    else
                    {
                        string str = "There was an error getting modules details";
                        System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ModuleCustomisationHash", str, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Routes errors from the action, complexity and settings methods to HandleError under a
        /// fixed source name, so those call sites only pass a message.
        /// </summary>
        private static void ModuleFacade_ErrorHandler(Exception se, string err_str)
        {
            HandleError("BriveTor.ASM.Facades.ModuleFacade.cs", err_str, se);
        }

        /// <summary>
        /// Example: of modules A (active), B (active, Stack) and C (inactive), the default call
        /// returns only A, and passing false returns A and B. An OpenQuery module is kept only if
        /// RuleFacade.GetAllRules finds at least one rule for it, which costs one extra call per
        /// such module.
        /// </summary>
        public static List<RuleModule> GetLicensedActiveModules(bool filterStacksOut = true)
        {
            var rule_modules = GetLicensedModules().Where(mod => mod.Active)
                .Where(mod => !filterStacksOut || !mod.Stack)
                .Where(module => !module.OpenQuery || RuleFacade.GetAllRules(module.Id).Any())
                .ToList();

            // When stacks are kept, each stack module's ProductName is replaced by its external
            // product name setting, read without a dialog. That name may be null if the setting is
            // missing or the read fails.
            if (!filterStacksOut)
            {
                foreach (var module in rule_modules.Where(m => m.Stack))
                {
                    module.ProductName = GetExternalRuleModuleProductName(module.Id, false);
                }
            }

            return rule_modules;
        }

        /// <summary>
        /// Shorthand for GetLicensedActiveModules(false): stack modules stay in the list with their
        /// external product names filled in.
        /// </summary>
        public static List<RuleModule> GetLicensedActiveModulesWithStacks()
        {
            return GetLicensedActiveModules(false);
        }

        /// <summary>
        /// Last module hash and module array read by GetAllModules, shared across all callers. They
        /// start as null and an empty array, so GetAllModules can return an empty array but not
        /// null before its first good read.
        /// </summary>
        private static string _rule_modules_hash = null;
        private static RuleModule[] _rule_modules = new RuleModule[0];
        /// <summary>
        /// Returns an empty list, not null, when the user lacks both privileges, when the read
        /// fails, or when nothing comes back.
        /// </summary>
        public static List<RuleModule> GetLicensedModules()
        {
            List<RuleModule> list = new List<RuleModule>();
            if (!RoleFacade.CheckRolePermission(UIPrivileges.RuleModules_Read, UIPrivileges.RuleModules_Administer)) return list;

            RuleModule[] rule_modules = new RuleModule[0];
            int[] module_ids = new int[0];
            try
            {
                // The begin call has no callback and is ended straight away, so the thread waits
                // for the reply as a plain synchronous call would.
                var asyncResult = WebServiceFactory.ASMRuleModule.BeginRead(UserProfile.Session, module_ids, null, null);
                rule_modules = WebServiceFactory.ASMRuleModule.EndRead(asyncResult);
            }
            catch (Exception exception)
            {
                if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                {
                    rule_modules = WebServiceFactory.ASMRuleModule.Read(UserProfile.Session, module_ids);
                    return rule_modules.ToList();
                }
                else
                {
                    string str = string.Format("There was an error getting modules details\r\n{0}\r\n{1}", exception.Message, exception.StackTrace);
                    System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);

                    if (exception.InnerException != null)
                    {
                        str = string.Format("There was also an inner exception:\r\n{0}\r\n{1}", exception.InnerException.Message, exception.InnerException.StackTrace);
                        System.Diagnostics.EventLog.WriteEntry("BriveTor.ASM.Facades.ModuleFacade.ReadModulesGroupsRulesCustomisations", str, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }

            if (rule_modules != null && rule_modules.Any())
            {
                // Keeps licensed modules and drops the open-query module; ToUpper makes the
                // identifier test case-insensitive, so "OpenQueryModule" is dropped too.
                return rule_modules.Where(mod => mod.Licensed && mod.Identifier.ToUpper()!="OPENQUERYMODULE").ToList();
            }
            else
            {
                return list;
            }
        }

        /// <summary>
        /// The dictionary maps module id to the wanted Active flag. Example: with cached modules 3
        /// and 5 and a dictionary {5: true, 9: false}, only module 5 is set active and sent; module
        /// 3 is left as it is and id 9 is ignored.
        /// </summary>
        public static void SetLicencedActiveModules(Dictionary<int, bool> modules, bool use_gui)
        {
            RuleModule[] rule_modules = ModuleFacade.GetAllModules();

            List<RuleModule> dirty_rule_modules = new List<RuleModule>();

            // Collect the dirty modules
            foreach (RuleModule mod in rule_modules)
            {
                if (modules.ContainsKey(mod.Id))
                {
                    // Sets Active on the object inside the GetAllModules cache, so the cache shows
                    // the new flag even if the update below fails.
                    mod.Active = modules[mod.Id];
                    dirty_rule_modules.Add(mod);
                }
            }

            if ((rule_modules != null) && (rule_modules.Length > 0))
            {
                // UpdateRuleModules handles its own timeouts and errors, so this catch only sees
                // what it lets out, such as a user cancel or anything thrown from HandleError.
                // Those are rethrown unless they are a timeout that Login recovers from.
                try { UpdateRuleModules(dirty_rule_modules.ToArray(), use_gui); }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login())
                    {
                        SetLicencedActiveModules(modules, use_gui);
                        return;
                    }
                    throw exception;
                }
            }
        }
        #endregion Modules

        #region Actions

        /// <summary>
        /// Reads the action information for one rule module under a non-cancellable dialog owned by
        /// parent. Returns null when a non-timeout error has been reported.
        /// </summary>
        public static ActionInfoPack GetActionInfoPack(Form parent, string rule_module_identifier, bool skip_appsXrules)
        {
            ActionInfoPack action_info_pack = null;

            using (ServiceCallForm fm = new ServiceCallForm("Retrieving action information", false))
            {
                try
                {
                    var asyncResult= WebServiceFactory.ASMAction.BeginReadActionInfoPack(UserProfile.Session, rule_module_identifier, skip_appsXrules, fm.ServiceFinished,null);
                    fm.ShowDialog(parent,asyncResult);
                    // The End call returns the service's result, or throws the error from the
                    // call, which the handlers below then sort.
                    action_info_pack= WebServiceFactory.ASMAction.EndReadActionInfoPack(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return GetActionInfoPack(parent, rule_module_identifier, skip_appsXrules); }

                    string str = "There were errors when trying to retrieve the action info pack";
                    ModuleFacade_ErrorHandler(exception, str);
                }

                return action_info_pack;
            }
        }

        /// <summary>
        /// Sends an action info pack to the server for one module. delete_actions_not_in_pack is
        /// passed through for the server to apply; errors other than timeouts and cancels are
        /// reported, not thrown.
        /// </summary>
        public static void SynchroniseActionInfoPack(Form parent, int rule_module_identifier, ActionInfoPack action_info_pack, bool delete_actions_not_in_pack)
        {
            using (ServiceCallForm fm = new ServiceCallForm("Writing action information",false))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMAction.BeginSynchroniseActionInfoPack(UserProfile.Session, rule_module_identifier,action_info_pack, delete_actions_not_in_pack, fm.ServiceFinished,null);
                    fm.ShowDialog(parent, asyncResult);
                    WebServiceFactory.ASMAction.EndSynchroniseActionInfoPack(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { SynchroniseActionInfoPack(parent, rule_module_identifier, action_info_pack,delete_actions_not_in_pack); return; }

                    string str = "There were errors when trying to writing the action info pack";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            } 
        }

        #endregion Actions

        #region Complexity

        /// <summary>
        /// Saves complexity thresholds under a non-cancellable dialog. The thresholds returned by
        /// the End call go only into the parameter, so the caller does not see them.
        /// </summary>
        public static void UpdateComplexityThresholds(Threshold[] thresholds)
        {
            using (ServiceCallForm fm = new ServiceCallForm("Saving complexity thresholds",false))
            {
                try
                {                    
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginUpdateComplexityThresholds(UserProfile.Session, 0, thresholds, fm.ServiceFinished,null);
                    fm.ShowDialog(null, asyncResult);
                    thresholds= WebServiceFactory.ASMRuleModule.EndUpdateComplexityThresholds(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (Exception exception)
                {
                    // The retry sends the parameter's current value; after a failed call this is
                    // still the caller's original array.
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { UpdateComplexityThresholds(thresholds); return; }

                    string str = "There was an error saving complexity thresholds";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }
        }

        /// <summary>
        /// Reads complexity values for the applications listed in appIds for one module. On a
        /// reported error it returns the empty array set up above, not null.
        /// </summary>
        public static ApplicationComplexity[] ReadApplicationComplexities(int moduleId, string appIds)
        {
            ApplicationComplexity[] application_complexities = new ApplicationComplexity[0];

            using (ServiceCallForm fm = new ServiceCallForm("Reading applications complexities",false))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginReadModuleApplicationComplexities(UserProfile.Session, moduleId, appIds, fm.ServiceFinished,null);
                    fm.ShowDialog(null, asyncResult);
                    application_complexities = WebServiceFactory.ASMRuleModule.EndReadModuleApplicationComplexities(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) {throw;}
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return ReadApplicationComplexities(moduleId, appIds); }

                    string str = "There was an error getting application complexities";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }

            return application_complexities;
        }

        /// <summary>
        /// Reads the saved complexity thresholds, returning an empty array rather than null after a
        /// reported error.
        /// </summary>
        public static Threshold[] ReadComplexityThresholds()
        {
            Threshold[] thresholds = new Threshold[0];
            using (ServiceCallForm fm = new ServiceCallForm("Reading complexity thresholds",false))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginReadComplexityThresholds(UserProfile.Session, 0, fm.ServiceFinished,null);
                    fm.ShowDialog(null,asyncResult);
                    thresholds= WebServiceFactory.ASMRuleModule.EndReadComplexityThresholds(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) {throw;}
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return ReadComplexityThresholds(); }

                    string str = "There was an error getting complexity thresholds";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }

            return thresholds;
        }

        /// <summary>
        /// Sends thresholds and application ids and receives complexities. The server's thresholds
        /// come back through the End call's out parameter and replace the caller's array via ref.
        /// </summary>
        public static ApplicationComplexity[] ReadModuleThresholdApplicationComplexities(int module_id, ref Threshold[] thresholds, string app_sids)
        {
            ApplicationComplexity[] application_complexities = new ApplicationComplexity[0];

            using (ServiceCallForm fm = new ServiceCallForm("Updating application complexity thresholds",false))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginReadModuleThresholdApplicationComplexities(UserProfile.Session, module_id, thresholds, app_sids,fm.ServiceFinished,null);
                    fm.ShowDialog(null,asyncResult);
                    application_complexities= WebServiceFactory.ASMRuleModule.EndReadModuleThresholdApplicationComplexities(asyncResult,out thresholds);
                }
                catch (ServiceCallForm.CancelledException) {throw;}
                catch (Exception exception)
                {
                    // The retry passes thresholds by ref again, so a successful retry also
                    // replaces the caller's array.
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return ReadModuleThresholdApplicationComplexities(module_id,ref thresholds,app_sids); }

                    string str = "There was an error saving complexity thresholds";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }

            return application_complexities;
        }

        #endregion Complexity

        #region Settings

        /// <summary>
        /// Reads the named settings of a module by numeric id. allow_cancel controls whether the
        /// dialog can be cancelled, and a cancel reaches the caller as CancelledException. Returns
        /// null, not an empty array, after a reported error.
        /// </summary>
        public static Setting[] ReadSettings(int module_id, string[] names,bool allow_cancel, Form parent)
        {
            Setting[] settings = null;

            using (ServiceCallForm fm = new ServiceCallForm("Reading Module Settings", allow_cancel))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginReadSettings(UserProfile.Session, module_id, names, fm.ServiceFinished,null);
                    fm.ShowDialog(parent,asyncResult);
                    settings = WebServiceFactory.ASMRuleModule.EndReadSettings(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) {throw;}
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { return ReadSettings(module_id, names,allow_cancel, parent); }

                    string str = "There were errors when trying to read the module settings";
                    ModuleFacade_ErrorHandler(exception, str);
                }

                return settings;
            }
        }

        /// <summary>
        /// Writes settings for a module by numeric id. Unlike StoreRuleModuleSettings, null values
        /// are sent unchanged.
        /// </summary>
        public static void SetSettings(int module_id, Setting[] settings,bool allow_cancel, Form parent)
        {
            using (ServiceCallForm fm = new ServiceCallForm("Setting module settings",allow_cancel))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginSetSettings(UserProfile.Session, module_id,settings, fm.ServiceFinished,null);
                    fm.ShowDialog(parent,asyncResult);
                    WebServiceFactory.ASMRuleModule.EndSetSettings(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { SetSettings(module_id, settings,allow_cancel, parent); return; }

                    string str = "There were errors when trying to set the module settings";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }
        }

        /// <summary>
        /// Deletes the named settings of a module. Like the read and write above, a cancel is
        /// rethrown and other non-timeout errors are only reported.
        /// </summary>
        public static void DeleteSettings(int module_id, string[] names,bool allow_cancel, Form parent)
        {
            using (ServiceCallForm fm = new ServiceCallForm("Deleting module settings",allow_cancel))
            {
                try
                {
                    var asyncResult = WebServiceFactory.ASMRuleModule.BeginDeleteSettings(UserProfile.Session, module_id, names, fm.ServiceFinished,null);
                    fm.ShowDialog(parent,asyncResult);
                    WebServiceFactory.ASMRuleModule.EndDeleteSettings(asyncResult);
                }
                catch (ServiceCallForm.CancelledException) { throw; }
                catch (Exception exception)
                {
                    if (FacadeCommon.ExceptionIsTimeout(exception) && FacadeCommon.Login()) { DeleteSettings(module_id, names,allow_cancel, parent); return; }

                    string str = "There were errors when trying to delete the module settings";
                    ModuleFacade_ErrorHandler(exception, str);
                }
            }
        }

        #endregion Settings

        #region XML Import/export

        /// <summary>
        /// Calls the export service directly, with no progress dialog and no error handling, so any
        /// failure is thrown to the caller. allow_cancel and parent are accepted but not used.
        /// </summary>
        public static XmlNode ExportXML(int[] module_ids, SerializationFlagsEnum flags, string[] calc_property_names, bool allow_cancel, Form parent)
        {
            XmlNode ret_val = null;

            ret_val = WebServiceFactory.ASMRuleModule.ExportXml(UserProfile.Session, module_ids, flags,calc_property_names);
            return ret_val;
        }

        /// <summary>
        /// Returns true when the import call completes and false after reporting any failure. It
        /// has no timeout retry, so a timed-out import counts as failed.
        /// </summary>
        public static bool ImportXml(int[] module_ids, XmlDocument xml, SerializationFlagsEnum flags)
        {
            bool ret_val = true;

            // The XmlDocument is passed as an XmlNode, which it derives from, to match the service
            // signature.
            try { WebServiceFactory.ASMRuleModule.ImportXml(UserProfile.Session, module_ids, (XmlNode)xml, flags); }
            catch (Exception exception)
            {
                string str = "There was an error reading Importing Rule Configuration XML";
                ModuleFacade_ErrorHandler(exception, str);
                ret_val = false;
            }

            return ret_val;
        }

        #endregion XML Import/export
    }
}
