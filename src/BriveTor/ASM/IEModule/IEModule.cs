/*
 * Builds the Internet Explorer compatibility rule module: its rule groups and rules, its name,
 * icons, description and report stylesheets, and the database caches its rules read. Initialise
 * creates one group object per category and passes that group to each rule's constructor.
 * File-based rules also receive one shared IEScriptFileView. Before a report runs,
 * PreProcessApplications builds caches for the current image's OS and its applications in a fixed
 * order, committing after each script. PostProcessApplications runs a clean-up step before the
 * base class does. A static constructor checks that the configured rule module directory exists
 * before the type can be used.
 */
using System;
using System.Runtime.InteropServices;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.IO;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using System.Linq;
using System.Data;
using System.Threading;
using System.Globalization;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Concurrent;

namespace BriveTor.ASM.IEModule
{
    // This Guid identifies the rule module and will be used to reference it from
    // Rule definition files and the Manager. It is also used to reference
    // the class through COM interop.
    [Guid("F257FEDF-0220-4b85-AC80-52BB69BF6E32")]
    public sealed class IEModule : BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleLicensing<IEModule>
    {
        /// <summary>
        /// Runs once, before the first use of the type. If the configured RuleModuleDir directory
        /// is missing, the ASMConfigEntry thrown here reaches callers wrapped in a
        /// TypeInitializationException. Every later use of the type in the same process then fails
        /// the same way without checking again.
        /// </summary>
        static IEModule()
        {
            string rule_module_dir = Singleton<ServerConfiguration>.Instance.RuleModuleDir;
            if (!Directory.Exists(rule_module_dir))
            {
                throw new ASMConfigEntry("The RuleModuleDir config setting does not exist.");
            }
        }

        /// <summary>
        /// IEModule constructor.
        /// </summary>
        /// <param name="ruleModuleManager">The rule module manager.</param>
        public IEModule(
             BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager ruleModuleManager,
            byte[] key)
            : base(
                ruleModuleManager,
                "WebApp Compatibility Manager",
                "WebApp Compatibility Manager")
        {
            // Names the XML file that the base class works with for this module.
            base._xmlFileName = "asm_iemodule.xml";
        }

        public static string ResourceIcon { get; set; }

        // Implement the abstract method
        public override Guid GUID { get { return typeof(IEModule).GUID; } }

        // Implement the abstract method
        public override bool RequiresConflictChecking  // false indicates no connection to a Conflict Manager is required
        {
            get { return false; }
        }


        /// <summary>
        /// Creates all of the rule groups supported by the
        /// rule module, and the associated rules.
        /// </summary>
        public override void Initialise()
        {
            // Create the file retriever.
            IEScriptFileView ieScriptFileRetriever = new IEScriptFileView();

            {   // PLUGINS
                // Each block builds one group bound to this module, then builds its rules bound to
                // that group. The rule objects are not kept in variables, so whatever ties a rule
                // to its group happens inside the rule constructors that receive it. Moving a line
                // to another block only changes which group that rule is given.
                IE_PLUGINS rgIeAtCompat = new IE_PLUGINS(this);
                new BriveTor.ASM.IEModule.PLUGINS.IE_BHO_001(rgIeAtCompat);
                new BriveTor.ASM.IEModule.PLUGINS.IE_PLUGINS_001(rgIeAtCompat);
                new BriveTor.ASM.IEModule.PLUGINS.IE_EXTERNAL_PLUGINS_001(rgIeAtCompat);
            }

            {   // ACTIVEX
                IE_ACTIVEX rgActivex = new IE_ACTIVEX(this);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_CLIENT_ALL_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_CLIENT_MISSING_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_EXTERNAL_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_PROVIDED_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_SERVER_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_SAFESCRIPTINGBLOCKED_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_DISABLE_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_NOTSAFESCRIPTING_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_UNSIGNED_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_ZINTERNET_SCRIPT_DISABLED_001(rgActivex);
                new BriveTor.ASM.IEModule.ACTIVEX.IE_AX_ZINTRA_SCRIPT_DISABLED_001(rgActivex);
            }

            {   // X64
                // The x64 rules take no file retriever. They are SQL-only rules whose queries come
                // from embedded resources named in their own constructors, such as
                // x64.IE_x64_001.sql.
                IE_x64 rgX64 = new IE_x64(this);
                new BriveTor.ASM.IEModule.PLUGINS.IE_x64_001(rgX64);
                new BriveTor.ASM.IEModule.PLUGINS.IE_x64_002(rgX64);
            }
   
            {   // PAGE
                IE_PAGE rgPAGE = new IE_PAGE(this);
                // From here on, file-based rules all receive the one IEScriptFileView created at
                // the top of the method. Any state it keeps is therefore shared by every page,
                // script, obsolete, CSS, XSLT and library rule that is given it.
                new BriveTor.ASM.IEModule.PAGE.IE_PAGE_EXT_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE7_PAGE_BASE_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE7_PAGE_OBJECT_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE7_PAGE_PROLOG_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE8_PAGE_ENCODE_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE8_PAGE_UPLOAD_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE8_PAGE_HTTPS_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE9_PAGE_FRAME_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE10_PAGE_COMMENTS_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE10_PAGE_XML_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE10_PAGE_NAMESPACES_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE9_PAGE_OBJECT_001(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE9_PAGE_FRAME_002(rgPAGE, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.PAGE.IE9_PAGE_AUTOBIND_001(rgPAGE, ieScriptFileRetriever);
            }
            
            {   // SCRIPT
                IE_SCRIPT rgSCRIPT = new IE_SCRIPT(this);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_CASE_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE_SCRIPT_UA_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE7_SCRIPT_DHTML_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE7_SCRIPT_OPENER_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE_SCRIPT_VERSION_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_ATTR_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_CLASS_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_JSON_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE7_SCRIPT_STATUSBAR_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_ATTR_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_SRC_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_URLHASH_001(rgSCRIPT, ieScriptFileRetriever);
                // Unlike its neighbours, this rule receives only the group and no file retriever.
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_UA_001(rgSCRIPT);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_MIME_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_FSO_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_LANG_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_LANG_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_MATH_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_XML_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_MOUSE_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_EXEC_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_SCROLL_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_LOAD_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_SELECTION_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_SIZE_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_POPUP_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_XDR_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_DOM_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_DOM_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE8_SCRIPT_DOM_003(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_003(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_004(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_005(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_006(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_007(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_008(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_009(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE9_SCRIPT_DOM_010(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_DOM_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_DOM_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_DOM_003(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_DOM_004(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_DOM_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_EVENTS_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE10_SCRIPT_EVENTS_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_EVENTS_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_EVENTS_002(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_EVENTS_003(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_STYLE_001(rgSCRIPT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.SCRIPT.IE11_SCRIPT_STYLE_002(rgSCRIPT, ieScriptFileRetriever);
            }
            {   // OBSOLETE
                IE_OBS rgOBS = new IE_OBS(this);
                new BriveTor.ASM.IEModule.OBS.IE7_OBS_PROTO_001(rgOBS, ieScriptFileRetriever);
                // IE8_OBS_ANIM_001 and IE7_OBS_MIME_002 are built without the file retriever; the
                // other rules in this group are built with it.
                new BriveTor.ASM.IEModule.OBS.IE8_OBS_ANIM_001(rgOBS);
                new BriveTor.ASM.IEModule.OBS.IE7_OBS_CDF_001(rgOBS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.OBS.IE7_OBS_MIME_002(rgOBS);
                new BriveTor.ASM.IEModule.OBS.IE10_OBS_VML_001(rgOBS, ieScriptFileRetriever);
            }

            {   // OS
                // Every rule in the OS group is built from the group alone, with no file
                // retriever.
                IE_OS rgOS = new IE_OS(this);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_015a(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_015b(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_017a(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_017b(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_022a(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_UAC_022b(rgOS);
                new BriveTor.ASM.IEModule.OS.IE_OS_VDEPNX_001(rgOS);
                new BriveTor.ASM.IEModule.OS.IE7_OS_INET_GOPHER_001(rgOS);
            }

            {   // CSS
                IE_CSS rgCSS = new IE_CSS(this);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_001(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_002(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_003(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_004(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_005(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE7_CSS_006(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE8_CSS_001(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE8_CSS_002(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE9_CSS_001(rgCSS, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.RENDER.IE10_CSS_001(rgCSS, ieScriptFileRetriever);
            }

            {   // XSLT
                IE_XSLT rgXSLT = new IE_XSLT(this);
                new BriveTor.ASM.IEModule.XSLT.IE9_XSLT_PROCESS_001(rgXSLT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.XSLT.IE9_XSLT_PROCESS_002(rgXSLT, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.XSLT.IE9_XSLT_PROCESS_003(rgXSLT, ieScriptFileRetriever);
            }

            {   // LIB
                IE_LIB rgLIB = new IE_LIB(this);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_MOOTOOLS_001(rgLIB, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_PROTOTYPE_001(rgLIB, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_SCRIPTACULOUS_001(rgLIB, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_DOJO_001(rgLIB, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_JQUERY_001(rgLIB, ieScriptFileRetriever);
                new BriveTor.ASM.IEModule.LIB.IE9_LIB_JQUERY_002(rgLIB, ieScriptFileRetriever);
            }
        }
        // Implement the abstract method InternalName
        public override string InternalName(System.Globalization.CultureInfo culture)
        {
            // Returns the same short name for every culture.
            return "IE";
        }

        /// <summary>
        /// Both micro icons come from the same module_ie bitmap, converted to bytes on each call;
        /// only LargeIcon uses the 64 variant.
        /// </summary>
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(global::BriveTor.ASM.IEModule.Images.module_ie);
        }

        public override byte[] MicroIcon(System.Globalization.CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(global::BriveTor.ASM.IEModule.Images.module_ie);
        }

        public override byte[] LargeIcon(System.Globalization.CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(global::BriveTor.ASM.IEModule.Images.module_ie_64);
        }

        // Implement the abstract method Description
        public override string InternalDescription(System.Globalization.CultureInfo culture)
        {
            // The same English text is returned for every culture.
            return "Internet Explorer Compatibility reporting identifies issues when moving to a new version of Internet Explorer.";
        }

        /// <summary>
        /// Caches are built only when the caller has a current image and at least one application
        /// id. In every case the base implementation runs afterwards.
        /// </summary>
        public override void PreProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            if (caller.CurrentImage != null)
            {
                List<string> appIdList = WebAppModule.GetAppIds(tran, caller);

                if (appIdList.Count > 0)
                {
                    // Ids are joined with commas and no spaces, so 12 and 15 become "12,15".
                    // CreateFileCache later splits on the same comma, and the SQL scripts receive
                    // this text as their APP_IDS value.
                    string appidstring = string.Join(",", appIdList.ToArray());
                    Update_ProgressControl(appIdList[0], tran, "Name", "text", "purpose", "detail");
                    // Order matters here. The cache tables for this OS and these applications come
                    // first, then the file cache and sitemap rows, then the page file references.
                    // The two helpers in this class each commit their work before the next step
                    // starts.
                    CreateCache(tran, caller.CurrentImage.OSid.ToString(), appidstring);
                    CreateFileCache(tran, appidstring);
                    PageMeta.CreatePageFileReferencesCache(tran, appidstring);
                }
            }
            base.PreProcessApplications(tran, caller);
        }

        private void Update_ProgressControl(string product_id, BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, string name, string text, string purpose, string detail)
        {
        }

        private void CreateFileCache(Transaction tran, string appids)
        {

            // First builds the shared web application file cache for all ids at once, then runs
            // the sitemap script once per id.
            WebAppModule.CreateFileCache(tran, appids);

            string[] values = appids.Split(',');

            string sql;

            // With appids "12,15" this loop runs twice, substituting 12 and then 15 for the APP_ID
            // placeholder. Split does not trim, so ids must arrive without spaces, which is how
            // the Join in PreProcessApplications produces them.
            foreach (string appid in values)
            {
                sql = "";
                sql = Resource.GetStringResource("BriveTor.ASM.IEModule.IE_SAVE_SITEMAP.sql");
                sql = sql.Replace("{APP_ID}", appid);
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.CommandText = sql;
                tran.Cmd.ExecuteNonQuery();
                // Committing after each application keeps the earlier applications' sitemap rows
                // even if a later script fails. BeginTran then reopens a transaction, so the next
                // statement and the caller still have one to work in.
                tran.CommitTran();
                tran.BeginTran(true);
            }
        }


        /// <summary>
        /// Create the Cache Tables.
        /// </summary>
        /// <param name="tran"></param>
        private void CreateCache(Transaction tran, String os_id, string appids)
        {
            // GetType() returns the runtime type even when called through base, so the script is
            // read from this module's assembly. Placeholders are replaced as plain text: OS id 3
            // with ids "12,15" puts 3 in place of OS_ID and 12,15 in place of APP_IDS.
            string sql = WebAppModule.GetStringResource(base.GetType().Assembly, "BriveTor.ASM.IEModule.IE_CREATE_CACHE_TABLES.sql");
            sql = sql.Replace("{OS_ID}", os_id);
            sql = sql.Replace("{APP_IDS}", appids);
            tran.Cmd.CommandText = sql;
            tran.Cmd.ExecuteNonQuery();
            // Commits the cache tables before the file cache is built, then opens a new
            // transaction for the steps that follow.
            tran.CommitTran();
            tran.BeginTran(true);
        }


        /// <summary>
        /// Remove the Cache Tables.
        /// </summary>
        /// <param name="tran"></param>
        private void RemoveCache(Transaction tran)
        {
            // Runs the removal script, commits and reopens the transaction. Any failure, including
            // one from the commit, is rethrown as an ApplicationException with the same message
            // and the original exception as its inner exception.
            try
            {
                string sql = WebAppModule.GetStringResource("BriveTor.ASM.IEModule.IE_REMOVE_CACHE_TABLES.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.ExecuteNonQuery();
                tran.CommitTran();
                tran.BeginTran(true);
            }
            catch (System.Exception ex)
            {
                throw new ApplicationException(ex.Message, ex);
            }
        }
 
        public override void PostProcessApplications(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            // The CommentTester clean-up always runs before the base post-processing, whether or
            // not PreProcessApplications built any caches.
            CommentTester.CommentTester.CleanUp();
            
            base.PostProcessApplications(tran, caller);
        }

        public override bool ReportSupportsFilter(Guid filterIdentifier, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution ruleType)
        {
            // The decision is handed entirely to WebAppModule, so this module supports exactly the
            // filters that helper reports.
            return WebAppModule.ReportSupportsFilter(filterIdentifier, ruleType);
        }

        public override IEnumerable<string> RequiredEnvironments
        {
            // Returns a new empty array on every read: the module lists no required environments.
            get { return new string[0]; }
        }


        /// <summary>
        /// Only the summary stylesheet is specific to this module; every other resolution uses the
        /// shared Report stylesheet.
        /// </summary>
        public override string GetXSLT(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution resolution, System.Globalization.CultureInfo culture)
        {
            string xslt;

            switch (resolution)
            {
                case (RuleModuleManager.Resolution.Summary):
                    try
                    {
                        // The resource name comes from the current thread's UI culture; for
                        // example, fr-FR gives ierulemodule_summary_fr-FR.xslt.
                        xslt = Resource.GetStringResource(string.Format("BriveTor.ASM.IEModule.ierulemodule_summary_{0}.xslt", System.Threading.Thread.CurrentThread.CurrentUICulture.Name));
                    }
                    catch (System.Exception)
                    {
                        // If that lookup throws for any reason, the en-US summary is used instead;
                        // this fallback lookup has no guard of its own.
                        xslt = Resource.GetStringResource("BriveTor.ASM.IEModule.ierulemodule_summary_en-US.xslt");
                    }
                    break;
                default:
                    xslt = Report.GetXSLT(resolution);
                    break;
            }

            return xslt;
        }
    }
}
