/*
 * Registers this module's compatibility rules, supplies its report stylesheet and icons, and
 * builds database caches before rules run over web applications. Initialise creates one rule group
 * per category and then each rule for that group. Page, script, OBS and CSS rules also get one
 * shared script file view, while plugin, ActiveX and x64 rules get only their group. The rule
 * objects are not stored here. PreProcessApplications builds the caches for the current image's
 * applications and then defers to the base class, and PostProcessApplications cleans up the
 * comment tester before deferring to the base. The static constructor refuses to initialise the
 * type when the configured rule module directory is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

using BriveTor.ASM.FFModule.OBS;
using BriveTor.ASM.FFModule.PAGE;
using BriveTor.ASM.FFModule.PLUGINS;
using BriveTor.ASM.FFModule.RENDER;
using BriveTor.ASM.FFModule.SCRIPT;
using Report = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Report;

namespace BriveTor.ASM.FFModule
{
    /// <summary>
    /// The GUID property reads this attribute, so changing the value changes the module's identity.
    /// </summary>
    [Guid("D5E3AE08-5105-43A9-AE8A-C9CDD97D88B2")]
    public sealed class FFModule : RuleModuleLicensing<FFModule>
    {
        /// <summary>
        /// Runs once before the type is first used; an exception thrown here leaves the type
        /// unusable for the rest of the process, since later accesses fail with a type
        /// initialisation error.
        /// </summary>
        static FFModule()
        {
            string rules_dir = Singleton<ServerConfiguration>.Instance.RuleModuleDir;
            if (!Directory.Exists(rules_dir))
            {
                throw new ASMConfigEntry("The RuleModuleDir config setting does not exist.");
            }
        }

        /// <summary>
        /// The same string is passed to the base class for both name arguments.
        /// </summary>
        public FFModule(RuleModuleManager ruleModuleManager, byte[] key)
            : base(ruleModuleManager, "WebApp Compatibility Manager", "WebApp Compatibility Manager")
        {
            this._xmlFileName = "asm_ffmodule.xml";
        }

        public override string GetXSLT(RuleModuleManager.Resolution resolution, CultureInfo culture)
        {
            string xslt;

            // Only the final report summary has a module-specific stylesheet; every other
            // resolution uses the shared Report stylesheet.
            switch (resolution)
            {
                case RuleModuleManager.Resolution.FinalReportSummary:
                    try
                    {
                        // The resource name is built from the thread's current UI culture, not the
                        // culture parameter; for example, UI culture "de-DE" gives
                        // "BriveTor.ASM.FFModule.ffrulemodule_summary_de-DE.xslt".
                        xslt = Resource.GetStringResource(
                            string.Format("BriveTor.ASM.FFModule.ffrulemodule_summary_{0}.xslt",
                                          Thread.CurrentThread.CurrentUICulture.Name));
                    }
                    catch (Exception)
                    { //fall to the default
                        // Any failure to load the culture-specific resource falls back to en-US;
                        // if this fallback also fails, its exception propagates to the caller.
                        xslt =
                            Resource.GetStringResource("BriveTor.ASM.FFModule.ffrulemodule_summary_en-US.xslt");
                    }
                    break;
                default:
                    xslt = Report.GetXSLT(resolution);
                    break;
            }
            return xslt;
        }

        /// <summary>
        /// Returns the same bitmap as MicroIcon.
        /// </summary>
        public override byte[] GroupMicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_firefox);
        }

        public override void Initialise()
        {

            // One file view instance is shared by every page, script, OBS and CSS rule created
            // below.
            FFScriptFileView ffFileView = new FFScriptFileView();

            // Each group is built from this module, and each rule is then constructed with the
            // group it belongs to.
            FF_PLUGINS ff100 = new FF_PLUGINS(this);

            new FF_BHO_001(ff100);
            new FF_PLUGINS_001(ff100);
            new FF_EXTERNAL_PLUGINS_001(ff100);

            FF_ACTIVEX ff200 = new FF_ACTIVEX(this);
            new ACTIVEX.FF_AX_1(ff200);

            FF_x64 ff300 = new FF_x64(this);

            new FF_x64_001(ff300);
            new FF_x64_002(ff300);

            FF_PAGE ff400 = new FF_PAGE(this);

            new PAGE.FF_PAGE_EXT_001(ff400, ffFileView);
            new PAGE.FF_PAGE_BASE_001(ff400, ffFileView);
            new PAGE.FF_PAGE_UPLOAD_001(ff400, ffFileView);
            new PAGE.FF_PAGE_HTTPS_001(ff400, ffFileView);
            new PAGE.FF_PAGE_FRAME_001(ff400, ffFileView);

            FF_SCRIPT ff500 = new FF_SCRIPT(this);

            new SCRIPT.FF_SCRIPT_CASE_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_UA_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DHTML_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_VERSION_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EXEC_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_SCROLL_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_LOAD_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_SELECTION_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_SIZE_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_POPUP_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_XDR_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_CLASS_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_JSON_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_STATUSBAR_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_ATTR_002(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_SRC_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_URLHASH_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_MIME_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_FSO_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_002(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_003(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_004(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_005(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_006(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_007(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_008(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_009(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_DOM_010(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_URL_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_STYLE_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_STYLE_002(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_STYLE_003(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_STYLE_004(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EVENT_001(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EVENT_002(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EVENT_003(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EVENT_004(ff500, ffFileView);
            new SCRIPT.FF_SCRIPT_EVENT_005(ff500, ffFileView);

            FF_OBS ffass = new FF_OBS(this);

            new FF_OBS_PROTO_001(ffass, ffFileView);
            new FF_OBS_CDF_001(ffass, ffFileView);

            // This OBS rule is built with its group only, without the shared file view.
            new FF_OBS_MIME_002(ffass);

            FF_CSS ffcss = new FF_CSS(this);

            new FF_CSS_001(ffcss, ffFileView);
            new FF_CSS_002(ffcss, ffFileView);
            new FF_CSS_004(ffcss, ffFileView);
            new FF_CSS_005(ffcss, ffFileView);
            new FF_CSS_006(ffcss, ffFileView);
            new FF_CSS_001_1(ffcss, ffFileView);
            new FF_CSS_002_1(ffcss, ffFileView);
            new FF_CSS_007(ffcss, ffFileView);
            new FF_CSS_008(ffcss, ffFileView);
            new FF_CSS_009(ffcss, ffFileView);
            new FF_CSS_010(ffcss, ffFileView);
        }

        public override string InternalDescription(CultureInfo culture)
        {
            return "Firefox Compatibility reporting identifies issues when moving to a Firefox from Internet Explorer.";
        }

        public override string InternalName(CultureInfo culture)
        {
            return "Firefox";
        }

        public override byte[] LargeIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_firefox_64);
        }

        public override byte[] MicroIcon(CultureInfo culture)
        {
            return Resource.GetBytesFromBitmap(Images.module_firefox);
        }

        public override void PreProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // With no current image, no caches are built, but the base method still runs.
            if (caller.CurrentImage != null)
            {
                List<string> app_ids = WebAppModule.GetAppIds(tran, caller);
                if (app_ids.Count > 0)
                {
                    // Joins the ids into the comma list that the cache SQL expects; for example,
                    // ids "12" and "15" give "12,15".
                    string app_list = string.Join(",", app_ids.ToArray());

                    Update_ProgressControl(app_ids[0], tran, "Name", "text", "purpose", "detail");

                    // The cache tables are keyed by the image's OS id and the application list.
                    // The file and page reference caches that follow take only the application
                    // list.
                    CreateCache(tran, caller.CurrentImage.OSid.ToString(), app_list);
                    CreateFileCache(tran, app_list);

                    PageMeta.CreatePageFileReferencesCache(tran, app_list);
                }
            }

            base.PreProcessApplications(tran, caller);
        }

        public override void PostProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Comment tester cleanup runs before the base post-processing.
            CommentTester.CommentTester.CleanUp();
            base.PostProcessApplications(tran, caller);            
        }

        public override bool ReportSupportsFilter(Guid filter_identifier, RuleModuleManager.Resolution rule_type)
        {
            return WebAppModule.ReportSupportsFilter(filter_identifier, rule_type);
        }

        private void CreateCache(Transaction tran, string os_id, string appids)
        {
            string sql = WebAppModule.GetStringResource(Assembly.GetExecutingAssembly(), "BriveTor.ASM.FFModule.FF_CREATE_CACHE_TABLES.sql");

            // Placeholders are replaced as plain text in the SQL resource, so os_id and appids are
            // inserted as given.
            sql = sql.Replace("{OS_ID}", os_id);
            sql = sql.Replace("{APP_IDS}", appids);

            tran.Cmd.CommandText = sql;
            tran.Cmd.ExecuteNonQuery();
            // Commits the cache tables and immediately opens a new transaction on the same object,
            // so callers keep a live transaction after this method.
            tran.CommitTran();
            tran.BeginTran(true);
        }

        private void RemoveCache(Transaction tran)
        {
            try
            {
                string sql = WebAppModule.GetStringResource(Assembly.GetExecutingAssembly(), "BriveTor.ASM.FFModule.FF_REMOVE_CACHE_TABLES.sql");

                tran.Cmd.CommandText = sql;
                tran.Cmd.ExecuteNonQuery();
                tran.CommitTran();
                tran.BeginTran(true);
            }
            catch (Exception e)
            {
                // Any failure is rethrown as ApplicationException, keeping the message and the
                // original exception as the inner exception.
                throw new ApplicationException(e.Message, e);
            }
        }

        private void Update_ProgressControl(string product_id, Transaction tran,
			                                    string name, string text, string purpose, string detail)
        {
        }

        private void CreateFileCache(Transaction tran, string appids)
        {
            //create file and sitemap caches
            WebAppModule.CreateFileCache(tran, appids);

            string sql;

            // Runs the sitemap SQL once per id in the comma list, with a commit after each;
            // "12,15" gives two runs, and if a later id fails, the earlier ones stay committed.
            foreach (string app_id in appids.Split(','))
            {
                sql = Resource.GetStringResource("BriveTor.ASM.FFModule.FF_SAVE_SITEMAP.sql");
                sql = sql.Replace("{APP_ID}", app_id);

                // Resets the command to plain text before each run, since the shared command
                // object may have been changed by the file cache step above.
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.CommandText = sql;
                tran.Cmd.ExecuteNonQuery();
                tran.CommitTran();
                tran.BeginTran(true);
            }
        }

        #region Properties

        public static String ResourceIcon { get; set; }

        public override Guid GUID
        {
            // Reads the Guid attribute on this class.
            get { return typeof(FFModule).GUID; }
        }
        
        public override Boolean RequiresConflictChecking
        {
            get { return false; }
        }

        public override System.Collections.Generic.IEnumerable<string> RequiredEnvironments
        {
            // Returns a new empty array on every get, so no environments are required.
            get { return new string[] { }; }
        }


        #endregion Properties
    }
}
