/*
 * Loads rule-module plug-ins from the DLLs in the server's rule module directory and builds report
 * XML for them. The constructor reads every asm_rule_module row. For each DLL, LoadModule asks
 * GetRuleModuleType for the plug-in type, builds it through InstantiateRuleModule with the row's
 * license key, and initialises and loads it only when the type's GUID equals the row's. The
 * lookup, uninstall, deletion and report methods all work over the inherited Children collection.
 * GetReportData maps URL parameters, the license entitlement and the Resolution enum onto one
 * Report call. RuleModuleManagers keeps one manager per database configuration; XmlAccessClass and
 * Action are standalone helpers.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.EntityLayer;
using System;
using System.IO;
using System.Reflection;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Linq;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Licensing.Client;
using LicenseEntitlement = BriveTor.ASM.Licensing.Client.LicenseEntitlement;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    using User = BriveTor.ASM.BusinessLogic.Objects.User;

    /// <summary>
    /// The Children collection, keyed by string and read by most methods below, comes from the God
    /// base class. A manager is bound to the database configuration of the transaction it was built
    /// with.
    /// </summary>
    public class RuleModuleManager : God, IApplicationsProcessor
    {
        /// <summary>
        /// Prefix matched against a candidate type's direct base type name. A generic base reports
        /// its name as RuleModuleLicensing`1, so only the leading characters are compared.
        /// </summary>
        private static readonly string _rule_module_template_name = "RuleModuleLicensing";

        /// <summary>
        /// Asked for a fresh license client on every GetLicenseClient call.
        /// </summary>
        IProvideLicenseClients _license_client_provider;
        /// <summary>
        /// Kept so GetLicenseClient can open its own transaction, independent of any caller's
        /// transaction.
        /// </summary>
        DBConfiguration _db_config;

        /// <summary>
        /// Maps asm_rule_module.identifier to its row with the default case-sensitive comparer, so
        /// a row is found only when its identifier equals the plug-in type name exactly.
        /// </summary>
        private class RuleModuleDictionary : 
            Dictionary<string, asm_rule_module>
        {
            public RuleModuleDictionary(int capacity)
                : base(capacity)
            {
            }
        }

        /// <summary>
        /// Exists only so its Type object can serve as the lock for the one-time HTML page load in
        /// GetReportData.
        /// </summary>
        private class InitLock
        {
        }

        /// <summary>
        /// Internal, so managers are created from this assembly, as RuleModuleManagers does. With
        /// load_rule_modules false, the constructor reads neither the table nor the DLL directory.
        /// </summary>
        internal RuleModuleManager(IProvideLicenseClients license_client_provider, Transaction tran, bool load_rule_modules)
            : base("RuleModuleManager")
        {
            _license_client_provider = license_client_provider;
            _db_config = tran.DBL_Transaction.DBConfiguration;

            if(load_rule_modules) {
                asm_rule_module[] module_info = asm_rule_module.RetrieveAll(tran);

                Logger.Info("Number of rule modules in database is [{0}] ...", module_info.Length);

                // Duplicate identifiers in the table make Add throw ArgumentException, which is
                // not caught here and aborts construction.
                RuleModuleDictionary asm_rule_modules = new RuleModuleDictionary(module_info.Length);
                for (int i = 0; i < module_info.Length; i++)
                    asm_rule_modules.Add(module_info[i].identifier, module_info[i]);

                string dir = Singleton<ServerConfiguration>.Instance.RuleModuleDir;
                // Only the top directory is searched. A missing directory makes GetFiles throw,
                // and that exception also leaves the constructor.
                string[] dlls = System.IO.Directory.GetFiles(dir, "*.dll");

                foreach (string dll in dlls)
                {
                    // Any exception from one DLL is discarded here so one bad plug-in does not
                    // stop the rest from loading; LoadModule logs those raised inside its own try
                    // block.
                    try
                    {
                        LoadModule(dll, tran, asm_rule_modules);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void LoadModule(string file_path, Transaction tran, RuleModuleDictionary asm_rule_modules)
        {
            // A three-letter extension pattern in Directory.GetFiles also returns names such as
            // x.dllx, so the extension is checked again here, ignoring case.
            if (!file_path.EndsWith(".dll", true, null)) return; // make sure it is a .dll first

            Type rule_module_type = GetRuleModuleType(file_path);

            if (rule_module_type == null)
                return; // we couldn't get the rule module's type

            try
            {
                // A DLL whose type has no row with exactly that name is not installed, so it is
                // skipped without a log entry.
                if (asm_rule_modules.ContainsKey(rule_module_type.Name))
                {
                    asm_rule_module asm_rule_module = asm_rule_modules[rule_module_type.Name];

                    // The row's stored license key is handed to the module's constructor;
                    // InstantiateRuleModule describes the constructor signature this needs.
                    RuleModule rule_module = InstantiateRuleModule(rule_module_type, asm_rule_module.licensekey);

                    if (rule_module != null)
                    {
                        // A matching type name is not enough: the type's GUID must equal the guid
                        // stored at install time, otherwise the instance is dropped without
                        // Initialise, LoadData or a log entry.
                        if (rule_module.GetType().GUID.CompareTo(asm_rule_module.guid) == 0)
                        {
                            Logger.Info("loading rule module [{0}] ...", file_path);

                            // Initialise takes no transaction; LoadData then reads through the
                            // constructor's transaction.
                            rule_module.Initialise();
                            Logger.Info("... activating module [{0}]", file_path);
                            rule_module.LoadData(tran);

                            Logger.Info("... loaded module [{0}]", file_path);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warning("... failed to load module [{0}] exception [{1}]", file_path, e.Message);
                throw e; // re-throw it for the light-weight rule manager to see
            }
        }

        /// <summary>
        /// Returns false only when no plug-in type could be instantiated from the file. The
        /// instance is used just to read its identifier, GUID and version and is then disposed;
        /// this method does not add it to Children.
        /// </summary>
        public bool InstallRuleModule(Transaction tran, string assembly_path, Byte[] key)
        {
            RuleModule rule_module = InstantiateRuleModule(assembly_path, key);

            if (rule_module != null)
            {
                bool done = false;
                // cannot get as an entity - since each and everytime it will create a new object !?
                asm_rule_module[] rule_modules = null;
                // Rows are matched in memory, so every row is read on each call.
                rule_modules = asm_rule_module.RetrieveAll(tran);
                foreach (asm_rule_module rule in rule_modules)
                {
                    // A row matches on identifier ignoring case, or on GUID. Only the first match
                    // is updated: its four version numbers are set, and its key, guid and
                    // identifier are left as they were.
                    if (rule.identifier.ToLower().Equals(rule_module.Identifier.ToLower()) || rule.guid.Equals(rule_module.GUID))
                    {
                        rule.version_major = rule_module.Version.Major;
                        rule.version_minor = rule_module.Version.Minor;
                        rule.version_build = rule_module.Version.Build;
                        rule.version_revision = rule_module.Version.Revision;
                        rule.Update(tran);
                        done = true;
                        break;
                    }
                }
                if (!done)
                    asm_rule_module.InstallRuleModule(tran, rule_module.GUID, rule_module.Identifier, key, rule_module.Version);
                // Disposed at once because the instance was made only to read its metadata.
                rule_module.Dispose();
                rule_module = null;
                return true;
            }

            return false;
        }

        public void UninstallRuleModule(Transaction tran, string guid, System.Version version)
        {
            // The string must be in a Guid format; otherwise new Guid throws FormatException
            // before anything is removed.
            Guid g = new Guid(guid);
            // The database row goes first, then every child whose GUID matches is dropped from
            // Children.
            asm_rule_module.UninstallRuleModule(tran, g, version);

            // Keys are collected first and removed in a second pass, so Children is not changed
            // while it is being enumerated.
            List<string> removed_guids = new List<string>();

            // The cast throws InvalidCastException for any child that is not a RuleModule.
            foreach (KeyValuePair<string,Child> pair in Children)
                if (((RuleModule)pair.Value).GUID == g)
                    removed_guids.Add(pair.Key);

            foreach (string str in removed_guids)
                Children.Remove(str);
        }

        /// <summary>
        /// GetAssemblyName reads only the file's metadata without loading it. It throws for a
        /// missing file or for one that is not a managed assembly, such as a native DLL, and any
        /// such exception gives false.
        /// </summary>
        static bool IsFileAssembly(string assemblypath)
        {
            try
            {
                AssemblyName an = AssemblyName.GetAssemblyName(assemblypath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first type in the assembly whose direct base type's name starts with
        /// RuleModuleLicensing, or null. A subclass of such a subclass does not match, since only
        /// BaseType is checked. Failures are logged or swallowed and end in null rather than an
        /// exception.
        /// </summary>
        public static Type GetRuleModuleType(string assembly_path)
        {
            try
            {
                    // LicenseStorage.dll is excluded by name, ignoring case.
                    if (assembly_path.EndsWith("LicenseStorage.dll", StringComparison.InvariantCultureIgnoreCase))
                        return null;

                    if (!IsFileAssembly(assembly_path))
                        return null;

                    if (!File.Exists(assembly_path))
                    {
                        Logger.Error("assembly [{0}] doesn't exist", assembly_path);
                        return null;
                    }

                    // An assembly loaded with LoadFrom cannot be unloaded, so each DLL scanned
                    // here stays loaded in the process.
                    Assembly assembly = Assembly.LoadFrom(assembly_path);
                    
                    // Starts empty so that when GetTypes fails, the loop finds nothing and null is
                    // returned; the partial type list carried by that exception is not used.
                    Type[] types = new Type[0];
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch(Exception) { }

                    foreach (Type type in types)
                    {
                        // BaseType is null for interfaces and System.Object, hence the null check.
                        // Example: class XpModule : RuleModuleLicensing<XpModule> has base name
                        // RuleModuleLicensing`1, whose first 19 characters equal the prefix, so
                        // Compare returns 0. A type based directly on RuleModuleTemplate<T> does
                        // not match.
                        if (type != null && type.BaseType != null && String.Compare(type.BaseType.Name, 0, _rule_module_template_name, 0, _rule_module_template_name.Length) == 0)
                            return type;
                    }

                    return null;
            }
            catch (Exception e)
            {
                Logger.Error("Could not load assembly at [{0}] because [{1}]", assembly_path, e.Message);
            }

            return null;
        }

        /// <summary>
        /// Entry point for callers that hold only a file path; returns null when the file yields no
        /// plug-in type.
        /// </summary>
        public RuleModule InstantiateRuleModule(string assembly_path, byte[] key)
        {
            Type rule_module_type = GetRuleModuleType(assembly_path);
            return InstantiateRuleModule(rule_module_type, key);
        }

        /// <summary>
        /// The type needs a public constructor taking a RuleModuleManager and a byte array, or
        /// CreateInstance throws MissingMethodException. An exception inside that constructor
        /// arrives wrapped in TargetInvocationException. A created object that is not a RuleModule
        /// becomes null through the as cast.
        /// </summary>
        private RuleModule InstantiateRuleModule(Type rule_module_type, byte[] key)
        {
            if (rule_module_type != null) {

                Object[] args = new Object[] { this, key };
                RuleModule rule_module = Activator.CreateInstance(rule_module_type, args) as RuleModule;

                return rule_module;
            }

            return null;
        }

        /// <summary>
        /// Lazy: children are visited only as the caller iterates, and any child that is not a
        /// RuleModule is yielded as null.
        /// </summary>
        public IEnumerable<RuleModule> GetRuleModulesEnumerator()
        {
            foreach (Child child in GetChildEnumerator())
                yield return child as RuleModule;
        }

        /// <summary>
        /// Pairs each module's Identifier with its ProductIdentifier; the hard cast throws for a
        /// child of another type.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetRuleModuleProductEnumerable()
        {
            foreach (Child child in GetChildEnumerator())
            {
                var rule_module = (RuleModule)child;
                yield return new KeyValuePair<string, string>(rule_module.Identifier, rule_module.ProductIdentifier);
            }
        }

        /// <summary>
        /// Returns a new list, so the caller may keep or change it without affecting Children.
        /// </summary>
        public List<RuleModule> GetRuleModules()
        {
            List<RuleModule> rule_modules = new List<RuleModule>();
            foreach (Child child in Children.Values)
                rule_modules.Add(child as RuleModule);
            return rule_modules;
        }

        /// <summary>
        /// Case-insensitive match on Identifier that returns the first hit or null, scanning a
        /// fresh copy of the modules on each call.
        /// </summary>
        public RuleModule GetRuleModule(string identifier)
        {
            RuleModule rule_module = null;
            List<RuleModule> rule_modules = GetRuleModules();
            foreach (RuleModule module in rule_modules)
                if (String.Compare(module.Identifier, identifier, true) == 0)
                {
                    rule_module = module;
                    break;
                }
            return rule_module;
        }

        /// <summary>
        /// GetReportData reuses the module found here for identifiers that have a database row but
        /// no loaded child. Returns the first module with OpenQuery set, or null after logging an
        /// error.
        /// </summary>
        public RuleModule GetOpenQueryModule()
        {
            var result = GetRuleModules().FirstOrDefault(mod => mod.OpenQuery);

            if (result == null)
            {
                Logger.Error("GetOpenQueryModule called on a module that could not be loaded from the file system.");
            }

            return result;
        }

        /// <summary>
        /// Yields each distinct ProductName once, in Children's enumeration order and not sorted;
        /// the SortedList serves only as a set of names already returned. Names that differ only in
        /// case count as distinct. A null ProductName makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public IEnumerable<String> GetProductNames()
        {
            SortedList<string, string> unique_product_name = new SortedList<string, string>();

            foreach (KeyValuePair<string,Child> pair in Children)
            {
                var rule_module = (RuleModule)pair.Value;
                if (!unique_product_name.ContainsKey(rule_module.ProductName))
                {
                    unique_product_name.Add(rule_module.ProductName, null);
                    yield return rule_module.ProductName;
                }
            }
        }

        /// <summary>
        /// Same de-duplication as GetProductNames, applied to ProductIdentifier.
        /// </summary>
        public IEnumerable<String> GetProductIdentifiers()
        {
            SortedList<string, string> unique_product_identifiers = new SortedList<string, string>();

            foreach (KeyValuePair<string, Child> pair in Children)
            {
                var rule_module = (RuleModule)pair.Value;
                if (!unique_product_identifiers.ContainsKey(rule_module.ProductIdentifier))
                {
                    unique_product_identifiers.Add(rule_module.ProductIdentifier, null);
                    yield return rule_module.ProductIdentifier;
                }
            }
        }

        /// <summary>
        /// This is called in the procces application step and is used for generic intra
        /// process application after all of the rules modules have been run
        /// over them.
        /// </summary>
        public virtual void IntraProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, Child child, ReportDataGenerator caller)
        {
            // The try/finally only pairs Logger.In with Logger.Out; the base does no work, so an
            // override supplies it.
            try
            {
                Logger.In();
            }
            finally
            {
                Logger.Out();
            }
        }

        /// <summary>
        /// Per-application hook; like IntraProcessApplications, the base only logs entry and exit.
        /// </summary>
        public virtual void IntraProcessApplication(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, Child child, asm_application app)
        {
            try
            {
                Logger.In();
            }
            finally
            {
                Logger.Out();
            }
        }

        /*
         * this used to be an xml file but we needed speed
         * and to minimise the number of lines in the rule module
         * we moved it all to the database.
         */
        public enum Resolution {
            unknown               = 0,
            quick_start           = 1,
            app_group_summary     = 2,
            err_summary           = 3,
            app_detail            = 4,
            rule_app_detail       = 5,
            vistarulemodule_summary = 6,
            app_group_summary_csv = 7,
            app_detail_csv        = 8,
            app_expanded_details_csv = 9,
            pdf_summary           = 10,
            action_summary        = 11,
            action_detail         = 12,
            action_detail_csv     = 13,
            overview              = 14,
            overview_csv          = 15,
            site_map              = 16, 
            // the module summary, as the modules name it
            Summary               = vistarulemodule_summary,
            /// <summary>
            /// Enum.Parse turns each of these names into 6, which no case in GetReportData's switch
            /// handles, so all of them reach its default branch. Converting 6 back with ToString
            /// may give any one of these names.
            /// </summary>
            SUMMARY               = vistarulemodule_summary,
            RULE_SUMMARY          = vistarulemodule_summary,
            PROJECT_SUMMARY       = vistarulemodule_summary,
            FinalReportSummary    = vistarulemodule_summary,
            ResultsSummary        = vistarulemodule_summary, // Vista's results summary
            ALL_FIXES             = vistarulemodule_summary, // Windows 7's fixes
            // the web application modules' reports on their findings
            IE8_HTML_XSS          = 17,
            XSS_Signature         = 18,
            HTMLMarkup            = 19,
            ACTIVESCRIPTING       = 20,
            HTMLDOMElementAttribute = 21,
            WE_GetMixedContentFiles_Rule = 22,
            GetMixedContentFilesForSpecificDataType_Rule = 23,
            // the report levels of the OpenQuery module (Custom Reports)
            OVERVIEW_CATEGORY     = 24,
            OVERVIEW_CATEGORY_ITEM = 25,
            PROPERTIES            = 26,
            APPLICATION_CATEGORY  = 27,
            APPLICATION_ITEM      = 28,
            // the report views of the Interoperability, XenApp, AppStream and Virtualisation modules
            FILES_REREGISTER, FILES_REDIRECT, FILES_REPACKAGE, FILES_MERGE, REGISTRY_REGISTRY, COM_CAPTURE_INTEROP,
            /// <summary>
            /// Values in this run are implicit, one past the previous member. It starts at 29 with
            /// FILES_REREGISTER, puts LOCAL_COMPAT at 35 and ends with action_summary_csv at 89, so
            /// inserting a member here renumbers every later one.
            /// </summary>
            LOCAL_COMPAT, TS_COMPAT, VM_COMPAT, VO_COMPAT, APP_VOLUME,
            All, Custom, Fresh, Scripts, Virtualise,
            Industry, Generic, OSPackaging, ProColor, StandardUser, Environment,
            // the desktop modules' reports: XP, Vista, Windows 7
            FIX, NODEP, X64, X64BIT, X86,
            ByComponent, ByFile, AppsByFileOrComponent, ByRule, ApplicationCentric, ModuleCentric,
            CODE_CHANGES, INSTALLER, RUNTIME_ENV, CODE_SCANNER, PRE_INSTALL, WRAPPING, BPA, ANOMALIES, CORRELATION, OBSOLETE, NONE,
            // the reports the server and 64 bit modules take filters for
            INVENTORY, COMPATIBLE, ISSUE, COMPONENT_ALL, NonICE, ICE, ICEPP, ICECustom, FullReport, KeywordSelectedFullReport,
            ApplicationsWithIssues, ApplicationsWithoutIssues, PrerequisiteApplications, PrivateAssembly, AllApplicationsWithStatus, TIER,
            // the assessment by action as CSV, as the report viewer and the exports name it
            action_summary_csv,
            // the Win2003 module's issue kinds, which it combines
            BLOCKING              = 0x100,
            /// <summary>
            /// Single-bit values well above the 89 reached by the implicit run, so they can be
            /// combined with OR without colliding. Enum.Parse of BLOCKING, REMEDIABLE returns
            /// 0x300, which names no member.
            /// </summary>
            REMEDIABLE            = 0x200,
            REMEDIABLEWITHWARNING = 0x400,
            HASWARNING            = 0x800,
        };

        /// <summary>
        /// Looks the identifier up in Children exactly as given, without lowercasing it.
        /// </summary>
        public Resolution GetResolution(string rule_module_identifier, string resolution)
        {
            RuleModule rule_module = Children[rule_module_identifier] as RuleModule;
            return GetResolution(rule_module, resolution);
        }

        public static RuleModuleManager.Resolution GetResolution(RuleModule rule_module, string resolution)
        {
            Resolution resolution_obj = GetResolutionObj(resolution);

            return resolution_obj;
        }

        /// <summary>
        /// Case-sensitive Enum.Parse of a member name, a comma-separated list of names, or a
        /// number. Any failure, including null or an unknown name, yields unknown (0). Example:
        /// app_detail gives 4, App_Detail gives unknown, 4 gives app_detail, and 999 gives the
        /// undefined value 999 rather than unknown.
        /// </summary>
        public static Resolution GetResolutionObj(string resolution)
        {
            Resolution resolution_obj = Resolution.unknown;
            try
            {
                resolution_obj = (Resolution)Enum.Parse(typeof(Resolution), resolution);
            }
            catch (Exception)
            {
            }

            return resolution_obj;
        }

        public static string GetRuleModuleFromUrl(string url)
        {
            // Tries WebHelper first and falls back to the string scan in GetValue. If neither
            // finds FRMKEY_MODULE_ID, ToLower is called on null and throws NullReferenceException.
            return (WebHelper.GetDataFromUrl(url, "FRMKEY_MODULE_ID") ?? GetValue(url, "FRMKEY_MODULE_ID")).ToLower();
        }

        /// <summary>
        /// Extracts a query value written with one of four separators: =, the encoded %3d, or
        /// either of these followed by a single quote. skip counts the separator characters between
        /// the name and the value. The name match is case-sensitive and needs no boundary before
        /// it, and only lowercase %3d is recognised. Returns null when the name is absent.
        /// </summary>
        public static String GetValue(string url, string value)
        {
            int start = url.IndexOf(value + "=");
            int skip = 1;
            if (start == -1)
            {
                start = url.IndexOf(value + "%3d");
                skip = 3;
            }
            if (url.IndexOf(value + "%3d'") != -1)
            {
                start = url.IndexOf(value + "%3d'");
                skip = 4;
            }
            // Later checks override earlier ones, so a quoted form wins over the unquoted one
            // found before it.
            if (url.IndexOf(value + "='") != -1)
            {
                start = url.IndexOf(value + "='");
                skip = 2;
            }

            if (start != -1)
            {
                // The value ends at the first quote, ampersand, newline or percent sign after it,
                // so an encoded character inside a value cuts it short. Example: in
                // ?FRMKEY_MODULE_ID%3d'xp'&a=1, the quoted encoded form sets skip to 4, the value
                // starts at x, and the closing quote ends it, giving xp.
                int end = url.IndexOfAny(new char[] { '\'', '&', '\n', '%' }, start + value.Length + skip);

                if (end == -1)
                    return url.Substring(start + value.Length + skip);
                else
                    return url.Substring(start + value.Length + skip, end - start - value.Length - skip);
            }
            else
                return null;
        }



        /// <summary>
        /// Result of GetReportData: the module identifier as it appeared in the request, not
        /// lowercased, and the resolution actually used.
        /// </summary>
        public class ReportType
        {
            public string rule_module_identifier;
            public Resolution resolution;
        }

        #region Default HTML Page
        /// <summary>
        /// Loaded once per process from resources embedded beside Report, under a double-checked
        /// lock. The home page stays null after a failed load, so the next call tries again.
        /// </summary>
        static string _default_homepage_html=null;
        static string _no_report_html=null;

        /// <summary>
        /// Returns null in three cases: with xml set to the home page when the request names no
        /// module; with xml set to an error page when the embedded pages cannot be read; and with
        /// xml null when the chosen Report call produced nothing. Otherwise xml holds the report
        /// and the result names the module and resolution. Without an unexpired entitlement for the
        /// module's product, the request falls back to the quick start view.
        /// </summary>
        public ReportType GetReportData(Transaction tran, List<ApplicationId> app_ids, Dictionary<ApplicationId, string> app_states, NameValueCollection parameters, out string xml, CultureInfo culture, List<ApplicationId> selected_app_ids, List<Objects.RuleModule> modules, string[] merged_report_identifiers, User user, int report_customisation_id, int? pre_image_id, int? post_image_id)
        {
            Logger.Timestamp("enter GetReportData");

            ReportType rt = null;
            xml = null;

            // The outer check skips the lock once the page is loaded; the inner check stops a
            // thread that waited on the lock from reading the resources again.
            if (_default_homepage_html == null)
                lock (typeof(InitLock))
                    if (_default_homepage_html == null)
                    {
                        Assembly a = Assembly.GetExecutingAssembly();
                        try
                        {
                            // GetManifestResourceStream scopes the name by Report's namespace. A
                            // missing resource returns null, the StreamReader constructor then
                            // throws ArgumentNullException, and the catch returns the inline error
                            // page.
                            using (System.IO.StreamReader iss = new System.IO.StreamReader(a.GetManifestResourceStream(typeof(Report), "default.html")))
                                _default_homepage_html = iss.ReadToEnd();

                            using (System.IO.StreamReader iss = new System.IO.StreamReader(a.GetManifestResourceStream(typeof(Report), "no_report.html")))
                                _no_report_html = iss.ReadToEnd();
                        }
                        catch (Exception)
                        {
                            xml = "<?xml version=\"1.0\" encoding=\"utf-16\" ?><html><body><p>couldn't extract the default.html page</p></body></html>";
                            return rt;
                        }
                    }

            // get the rule_module from the url ...
            string rule_module_identifier_from_url = parameters["FRMKEY_MODULE_ID"];
            // With no module key there is nothing to report, so the home page is returned with a
            // null ReportType.
            if (rule_module_identifier_from_url == null)
            {
                xml = _default_homepage_html;
                return rt;
            }

            // find the rule module, it might need special initialisation ...
            RuleModule rule_module = null;
            // Set only after Monitor.Enter succeeds, so the finally block exits the monitor
            // exactly when it was entered.
            object open_query_lock = null;
            try
            {
            // The lookup uses the lowercased identifier, so a child stored under a mixed-case key
            // is not found here and falls through to the database path below.
            if ((Children.ContainsKey(rule_module_identifier_from_url.ToLower())) == false)
            {
                asm_rule_module[] rule_modules = asm_rule_module.RetrieveAll(tran);

                // Rows matching the identifier are served by the OpenQuery module instance, which
                // is cleared and reloaded with the row's guid and identifier. Its monitor is held
                // until the finally block so a concurrent request cannot reload it mid-report. If
                // GetOpenQueryModule returns null, Monitor.Enter throws ArgumentNullException; if
                // no row matches, rule_module stays null.
                foreach (asm_rule_module rm in rule_modules)
                {
                    if (String.Equals(rm.identifier, rule_module_identifier_from_url, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        rule_module = GetOpenQueryModule();
                        // The monitor is entered once even if several rows match, keeping it
                        // paired with the single Exit; each further match clears and reloads the
                        // same instance, so the last matching row wins.
                        if (open_query_lock == null)
                        {
                            System.Threading.Monitor.Enter(rule_module);
                            open_query_lock = rule_module;
                        }
                        // Clear drops the data loaded for an earlier identifier before the new
                        // identifier and data are set.
                        rule_module.Clear();
                        
                        // load module 
                        rule_module.Identifier = rm.identifier;
                        rule_module.LoadData(tran, rm.guid, rm.identifier);
                    }
                }
            }
            else
                rule_module = Children[rule_module_identifier_from_url.ToLower()] as RuleModule;

            // get the resolution ...
            Resolution resolution_obj = GetResolution(rule_module, parameters["FRMKEY_RESOLUTION"]);

            // get all extended options ...
            String app_groups = parameters["FRMKEY_APP_GROUPS"];
            String mode = parameters["FRMKEY_MODE"];
            String rule = parameters["FRMKEY_RULE"];
            String rows = parameters["FRMKEY_ROWS"];
            String page = parameters["FRMKEY_PAGE"];
            // A missing sort or filter becomes an empty string; the other options stay null when
            // absent.
            String by = parameters["FRMKEY_SORT"] ?? "";
            String filter = parameters["FRMKEY_FILTER"] ?? "";

            Report report = new Report(rule_module);

            // perform any general synchronisation actions
            try
            {
                Logger.Timestamp("synchronising the report axis with the database");
                // The report axes are synced and read before any report is built. A
                // ReportException propagates to the caller, and the outer finally still releases
                // the monitor.
                report.SyncAxisOne(tran);
                report.GetAxes(tran, culture);
                Logger.Timestamp("synchronised");
            }
            catch (ReportException e)
            {
                throw e;
            }

            // select xml based upon the result type and ...
            Logger.Timestamp("retrieving the report xml");

            // Looked up on every request through a fresh license client. A null entitlement
            // replaces the requested resolution with quick_start and is also passed to the summary
            // reports as a flag.
            LicenseEntitlement ent = GetLicenseClient().UnexpiredEntitlement(rule_module.ProductIdentifier);

            if (ent == null)
                resolution_obj = Resolution.quick_start;

            int? selection = null;

            int selection_param = 0;
            // A missing FRMKEY_SELECTION, or one that is not an integer, leaves selection null
            // rather than 0.
            if (int.TryParse(parameters["FRMKEY_SELECTION"], out selection_param))
            {
                selection = selection_param;
            }

	        switch(resolution_obj)
	        {
                case Resolution.quick_start:

		            by=by.ToLower().Replace("module_rag asc, name asc", "count desc, group_identifier desc");
                    // The sort text is lowercased before the replace, so the default sort by
                    // module_rag then name, in any case, becomes count then group_identifier; any
                    // other sort passes on lowercased. licensed fills two arguments.
                    bool licensed = ent != null; 
                    xml = report.GetQuickStart(tran, app_ids, by, filter, culture, selected_app_ids, rule_module, licensed, licensed);
                    break;

		        case Resolution.app_detail:
		            // Uses only app_ids[0]; an empty list throws ArgumentOutOfRangeException.
		            xml = report.GetAppDetail(tran, app_ids[0], by, culture, selected_app_ids, rule_module, modules, user.Id, post_image_id, pre_image_id, merged_report_identifiers);
		            // FRMKEY_REDAMBER only has to be present; its value is ignored.
		            if (parameters["FRMKEY_REDAMBER"] != null)
		            {
		                XmlDocument doc = new XmlDocument();
		                doc.LoadXml(xml);
		                // For a row whose std_rule_rag is 0, the whole col element holding it is
		                // removed from the report, not just the row.
		                XmlNodeList red_ambers = doc.SelectNodes("/report/col/row[@std_rule_rag = 0]");
		                foreach (XmlNode red_rule in red_ambers)
		                {
		                    red_rule.ParentNode.ParentNode.RemoveChild(red_rule.ParentNode);
		                }
		                xml = doc.OuterXml;
		            }
		            break;
		        case Resolution.app_detail_csv:
		            xml = report.GetAllIssueDetails(tran, selected_app_ids, culture, rule_module);
		            break;
		        case Resolution.err_summary:
		            xml = report.GetErrSummary(tran, app_ids, by, filter, culture, selected_app_ids, rule_module, false);
		            break;
		        case Resolution.action_summary:
		        // Both resolutions make the same call; ent == null fills two flag arguments.
		        case Resolution.action_summary_csv:
		            xml = report.GetActionSummary(tran, selected_app_ids, app_states, by, filter, culture, rule_module, ent == null, user.Id, report_customisation_id, pre_image_id, post_image_id, ent==null);
		            break;
		        case Resolution.action_detail:
		            // FRMKEY_COST, like FRMKEY_REDAMBER, takes effect when present, whatever its
		            // value.
		            xml = report.GetActionDetail(tran, app_ids[0], culture, selected_app_ids, rule_module, modules, user.Id, post_image_id, pre_image_id, merged_report_identifiers, parameters["FRMKEY_COST"] != null); 
		            if (parameters["FRMKEY_REDAMBER"] != null)
		            {
		                XmlDocument doc = new XmlDocument();
		                doc.LoadXml(xml);
		                // Only the matching subaction element is removed; its parent action stays
		                // in place.
		                XmlNodeList red_ambers = doc.SelectNodes("/report/product/module/action/subaction[@max_cst_rule_rag = 0]");
		                foreach (XmlNode red_action in red_ambers)
		                {
		                    red_action.ParentNode.RemoveChild(red_action);
		                }
		                xml = doc.OuterXml;
		            }
		            break;
		        case Resolution.action_detail_csv:
		            xml = report.GetAllActionDetails(tran, selected_app_ids, culture, rule_module);
		            break;
                default:
                    // Every other resolution, including unknown and the summary aliases, becomes
                    // an application group summary. It covers the selected applications, or all of
                    // them when none are selected.
                    List<ApplicationId> appids = selected_app_ids.Count > 0 ? selected_app_ids : app_ids;
                    xml = report.GetAppGroupSummary(tran, appids, app_states, by, filter, culture, rule_module, ent == null, user.Id, report_customisation_id, pre_image_id, post_image_id, selection, parameters["Time"]);
		            break;
	        }
            // A null report gives a null ReportType with xml null, and the lock is still released.
            if (xml == null) return rt;

            Logger.Timestamp("retrieving the report xsl");
            Logger.Timestamp("dumping out the report xml and xsl for debug");

            rt = new ReportType();
            // The identifier is stored as received, not lowercased, and the resolution is the one
            // used, which may have been forced to quick_start.
            rt.rule_module_identifier = rule_module_identifier_from_url;
            rt.resolution = resolution_obj;

            Logger.Timestamp("exit GetReportData");

	        return rt;
            }
            finally
            {
                // Releases the OpenQuery module's monitor on every exit path, exceptions included,
                // once it has been entered.
                if (open_query_lock != null)
                    System.Threading.Monitor.Exit(open_query_lock);
            }
        }

        #endregion

        public void HandleApplicationDeletion(Transaction tr, ApplicationId app_id)
        {
            // Only modules with Active set receive the deletion, each within the caller's
            // transaction.
            foreach (var mod in GetRuleModules().Where(m => m.Active))
            {
                mod.HandleApplicationDeletion(tr, app_id);
            }
        }
        #region SNIPPETS
        /// <summary>
        /// Each snippet getter returns an XSLT text stored as an embedded resource under its full
        /// manifest name, which changes if the file is renamed or moved.
        /// </summary>
        public static string GetCountRagsXsltSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.count_rags_snippet.xslt");
        }

        public static string GetCountQSRagsXsltSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.count_qs_rags_snippet.xslt");
        }

        public static string GetJournalRagsXsltSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.journal_rags_snippet.xslt");
        }


        public static string GetCountAgnosticRagsXsltSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.count_rags_schema_agnostic.xslt");
        }
        
        public static string GetInsertReportIconSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.insert_report_icon_snippet.xslt");
        }

        public static string GetReportTitleSnippet()
        {
            return Resource.GetStringResource("BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.report_title_snippet.xslt");
        }
        #endregion

        public LicenseClient GetLicenseClient()
        {
            // Opens a separate transaction on the manager's database configuration just to obtain
            // the client and commits it before returning. If the provider throws, the using block
            // disposes the transaction without a commit.
            using (Transaction t = new Transaction(_db_config))
            {
                t.BeginTran();
                LicenseClient client = _license_client_provider.GetLicenseClient(t);
                t.CommitTran();
                return client;
            }
        }
    }

    /// <summary>
    /// Holds one RuleModuleManager per database configuration identifier, compared ignoring case.
    /// </summary>
    public class RuleModuleManagers : ThreadSafeDictionary<string, RuleModuleManager>
    {
        /// <summary>
        /// Serialises creation so that concurrent callers for the same database build one manager,
        /// since construction reads the table and loads every DLL.
        /// </summary>
        object lock_object = new object();

        public RuleModuleManagers() : base(StringComparer.OrdinalIgnoreCase) {}
        /// <summary>
        /// Creates a manager for the transaction's database when none exists. When one exists, it
        /// is rebuilt only if overwrite_existing and force_reload are both set, because the lookup
        /// inside the lock then succeeds. Example: an existing manager with overwrite true and
        /// force false stays in place.
        /// </summary>
        public void CreateRuleModuleManager(bool overwrite_existing, Transaction tran, bool load_rule_modules, bool force_reload, IProvideLicenseClients license_client_provider)
        {
            RuleModuleManager rmm;
            if (!TryGetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier, out rmm))
            {
                lock (lock_object)
                {
                    if (!TryGetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier, out rmm))
                    {
                        // Fully built before SetValue, so a reader finds either no entry or a
                        // constructed manager.
                        rmm = new RuleModuleManager(license_client_provider, tran, load_rule_modules);
                        this.SetValue(tran.DBL_Transaction.DBConfiguration.Identifier, rmm);
                    }
                }
            }
            else if (overwrite_existing)
            {
                lock (lock_object)
                {
                    if (!TryGetRuleModuleManager(tran.DBL_Transaction.DBConfiguration.Identifier, out rmm) ||
                        force_reload)
                    {
                        rmm = new RuleModuleManager(license_client_provider, tran, load_rule_modules);
                        // The new manager replaces the entry; the old one is not disposed here and
                        // keeps serving callers that already hold it.
                        this.SetValue(tran.DBL_Transaction.DBConfiguration.Identifier, rmm);
                    }
                }
            }
        }

        public RuleModuleManager GetRuleModuleManager(string db_identifier)
        {
            RuleModuleManager rmm;
            // Throws ASMConfigEntry when no manager was created for that identifier.
            if(!TryGetRuleModuleManager(db_identifier, out rmm))
                throw new ASMConfigEntry("No Rule Module Manager was found for the specified db identifier: " + db_identifier);
            return rmm;
        }

        public bool TryGetRuleModuleManager(String db_identifier, out RuleModuleManager rmm)
        {
            return base.TryGetValue(db_identifier, out rmm);
        }
    }

    
    /// <summary>
    /// Reads values from one XML file by XPath. The file is loaded on first use, xPath must be set
    /// before each query, and queries run against root, the document element unless Root is set
    /// after loading.
    /// </summary>
    public class XmlAccessClass
    {
	    private XmlDocument doc;
        private XmlNodeList nodeList;
        private XmlNode root;
        private String xmlFileName = "";
	
	    public string xPath
        {
                            get;
                            set;
        }
        /// <summary>
        /// Setting Root before the first query has no lasting effect, because LoadXmlFile replaces
        /// root with the document element when it loads.
        /// </summary>
        public XmlNode Root
        {
            set
            {
                                root = value;
                }
        }
		
    	public XmlAccessClass(String fileName)
	    {
            // Only stores the path; nothing is read until a query runs.
            xmlFileName = fileName;
	    }

	    //This function get the count of the node depending on the xPath
	    public int GetNodesCount()
	    {
            int iCount = 0;
            try
            {
                if (doc == null)
                {
                    LoadXmlFile();
                }
                // Also caches the node list that GetNodeValue(int) reads from.
                nodeList = root.SelectNodes(xPath);
                iCount = nodeList.Count;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return iCount;
	    }

	    //This function returns the list of nodes based on the xPath
	    public XmlNodeList  GetNodes()
	    {
            try
            {
                if (doc == null)
                {
                    LoadXmlFile();
                }
                // Unlike GetNodesCount, this does not refresh the cached node list.
                return root.SelectNodes(xPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
	    }

	    //This method is used to find the value of the node based on the index
	    public string  GetNodeValue(int idx)
	    {
            string strVal = "";
            try
            {
                if (doc == null)
                {
                    LoadXmlFile();
                }
                // Reads from the list cached by the last GetNodesCount, not from xPath. Without an
                // earlier GetNodesCount the list is null and this throws NullReferenceException;
                // an idx outside the list makes the indexer return null, so InnerText throws as
                // well.
                XmlNode node = nodeList[idx];
                strVal = node.InnerText;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strVal;
	    }

	    //This method is used to find the value of the node based on the xPath
	    public string  GetNodeValue()
	    {
            String strVal = "";
            try
            {
                if (doc == null)
                {
                    LoadXmlFile();
                }
                // A missing node throws an Exception naming the XPath; an invalid XPath surfaces
                // as XPathException.
                XmlNode node = root.SelectSingleNode(xPath);
                if (node == null)
                {
                    string strMsg = string.Format("xPath {0} not found", xPath);
                    throw new Exception(strMsg);
                }
                strVal = node.InnerText;
            }
            catch (System.Xml.XPath.XPathException xEx)
            {
                throw xEx;
            }
            catch (Exception ex)
            {
                throw;
            }

            return strVal;
	    }

        public XmlNode GetNode()
        {
            XmlNode node = null;
            try
            {
                if (doc == null)
                {
                    LoadXmlFile();
                }
                // Returns null when nothing matches, unlike GetNodeValue.
                node = root.SelectSingleNode(xPath);
            }
            catch (System.Xml.XPath.XPathException xEx)
            {
                throw xEx;
            }
            catch (Exception ex)
            {
                throw;
            }
            return node;
        }

	//This method is used to format the value of the path
        public string GetPath()
        {
            // Only the first character decides the separator: a value starting with a backslash
            // gets a trailing backslash, anything else a trailing slash. Example: \\srv\share
            // becomes \\srv\share\, and c:\data becomes c:\data/. An empty value throws
            // IndexOutOfRangeException.
            string sVal = GetNodeValue();
            if (sVal[0] == '\\')
            {
                if (!sVal.EndsWith("\\"))
                {
                    sVal = sVal + "\\";
                }
            }
            else
            {
                if (!sVal.EndsWith("/"))
                {
                    sVal = sVal + "/";
                }
            }
            return sVal;
	    }

        protected void LoadXmlFile()
        {
            try
            {
                if (doc == null)
                {
                    doc = new XmlDocument();
                    // With XmlResolver null, external DTDs and entities are not fetched while the
                    // file loads.
                    doc.XmlResolver = null;
                    doc.Load(xmlFileName);
                    root = doc.DocumentElement;
                }
            }
            catch (XmlException xEx)
            {
                throw xEx;
            }
        }
    }

    /// <summary>
    /// Plain holder for an action's id, type, name, rag, complexity and description, with no check
    /// on any value.
    /// </summary>
    public class Action
    {
        string _type;
        Guid _id;
        string _name;
        string _rag;
        string _complexity;
        string _description;
	
        public Guid ID
        {
                    set
                    {
                                    _id = value;
                    }
                    get
                    {
                                    return _id;
                    }
        }
        public string Type
        {
                    set
                    {
                                    _type = value;
                    }
                    get
                    {
                                    return _type;
                    }
        }
        public string Name
        {
                    set
                    {
                                    _name = value;
                    }
                    get
                    {
                                    return _name;
                    }
        }
        public string Rag
        {
                    set
                    {
                                    _rag = value;
                    }
                    get
                    {
                                    return _rag;
                    }
        }
        public string Complexity
        {
                    set
                    {
                                    _complexity = value;
                    }
                    get
                    {
                                    return _complexity;
                    }
        }
        public string Description
        {
                    set
                    {
                                    _description = value;
                    }
                    get
                    {
                                    return _description;
                    }
        }
    }
}
