/*
 * Hosts server-rendered reports in tabbed WebBrowser controls and turns toolbar clicks and calls
 * from page scripts into report navigation, exports and fixes. GetReport is the central path. It
 * builds or accepts a report URL, enables the shortcut buttons from module licensing, picks or
 * creates a tab, records the report on that tab and starts navigation. The browser's Navigating,
 * Navigated and DocumentCompleted handlers then keep the tab caption, progress display, report
 * type, module id and toolbar in step with the page actually loaded. They also wire the page's fix
 * buttons to the transform and shim handlers. The COM-visible public methods are reached from page
 * script through ObjectForScripting and cover exports to HTML, Word, MHT, CSV and PDF, printing,
 * source viewing and switching views. The shared state is _currentWebView and _displayName, which
 * follow the selected tab, plus the cached _modules list; SetCurrentReport must run after the
 * target tab is selected.
 */
namespace BriveTor.ASM
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using BriveTor.ASM.Applications;
    using BriveTor.ASM.Applications.Selection;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Controls;
    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common.Reporting;
    using BriveTor.ASM.Common.Tuples.Generic;
    using static BriveTor.ASM.Common.UIHelper;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Controls;
    using BriveTor.ASM.Facades;
    using BriveTor.ASM.Import;
    using BriveTor.ASM.Integration;
    using BriveTor.ASM.Menus;
    using BriveTor.ASM.Plugins;
    using BriveTor.ASM.Profiles;
    using BriveTor.ASM.Security;
    using ScintillaNet;
    using Application = BriveTor.ASM.Common.WebServices.Application;
    using SelectionDialog = BriveTor.ASM.Applications.Selection.SelectionDialog;
    using Registry = Microsoft.Win32.Registry;

    /// <summary>
    /// ComVisible is needed because each browser created here sets ObjectForScripting to this form,
    /// and the WebBrowser control only accepts a COM-visible class as the scripting object. Every
    /// public ComVisible method below can therefore be called from page script through
    /// window.external.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class ReportViewer : BaseForm, IExport
    {
        /// <summary>
        /// Cached list of all rule modules, reloaded in the constructor and on every Activated.
        /// GetReport and InvalidateReportsShortcuts scan it to decide whether the module behind the
        /// current report is licensed, which drives the Enabled state of four shortcut buttons.
        /// </summary>
        private List<RuleModule> _modules;

        #region Export Report Resolutions
        /// <summary>
        /// The resolution constants are sent as the FRMKEY_RESOLUTION query value when CSV exports
        /// are requested. The action summary value is also matched directly as a case label in
        /// ExportReport(string).
        /// </summary>
        private const string REPORT_SUMMARY_CSV = "app_group_summary_csv";

        private const string REPORT_ISSUE_DETAIL_CSV = "app_detail_csv";

        private const string REPORT_ACTION_DETAIL_CSV = "action_detail_csv";
        
        private const string REPORT_ACTION_SUMMARY_CSV = "action_summary_csv";

        #endregion

        /// <summary>
        /// Appended to every tab caption this class sets, whether from SetTitle, GetReport,
        /// GetSearchandBrowse or AddBrowserTab.
        /// </summary>
        private const string PADDING = "      ";

        /// <summary>
        /// Starts as a browser with no parent. AddBrowserTab and tab selection replace it with the
        /// selected tab's browser, and SetCurrentReport checks Parent before casting for this
        /// reason. Most handlers and exports act on whatever this field holds, not on the event
        /// sender.
        /// </summary>
        private WebBrowser _currentWebView = new WebBrowser();

        /// <summary>
        /// Caption text computed by SetCurrentReport. It is copied into each new tab's DisplayName
        /// and read back from the tab on selection change, so switching tabs restores that tab's
        /// name.
        /// </summary>
        private string _displayName = string.Empty;

        /// <summary>
        /// True only while PopulateModules refills cbModule, so that cbModule_SelectedIndexChanged
        /// ignores the selection changes made by the refill instead of reloading a report for each
        /// one.
        /// </summary>
        bool _modules_is_loading;

        private IContainer components;
        private Panel pnlWebBrowser;
        private TabControlEx tabControl1;
        private GALNORIOToolStrip galnorioToolStrip1;
        private ToolStripButton btnBack;
        private ToolStripButton btnForward;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton buttonChangeSelection;
        private ToolStripButton btnPivotActions;
        private ToolStripButton btnByError;
        private ToolStripButton btnByAction;
        private ToolStripButton btnAssessemnt;
        private ToolStripButton btnEstate;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripComboBox cbModule;
        private ToolStripLabel lblReport;
        private ToolStripButton bProperties;

        /// <summary>
        /// Returns the report record kept on the selected tab. It assumes a tab exists: with no
        /// tabs SelectedTab is null, and reading CurrentReport then throws a
        /// NullReferenceException, so callers such as the shortcut buttons rely on a report having
        /// been opened first.
        /// </summary>
        private CoreReportData GetCurrentReport()
        {
            return (((TabPageEx)tabControl1.SelectedTab).CurrentReport);
        }

        /// <summary>
        /// The help mapping passed to the base ties this view to the action report help topic.
        /// Module data is loaded before any report can be requested.
        /// </summary>
        public ReportViewer() : base(BriveTor.ASM.Common.UIHelper.HelpMapping.ACTIONREPORT)
        {
            InitializeComponent();

            Text = BriveTor.ASM.Properties.Resources.ReportViewerTitle;

            // Each navigation button's Name is replaced by the one PermissionHelper builds from
            // the form type, the control type and the base name. The same helper's
            // ControlShowPermission then runs on every paint of the button.
            btnBack.Name = PermissionHelper.Instance.GetName(this.GetType(), btnBack.GetType(), "btnBack");
            btnBack.Paint += new PaintEventHandler(BriveTor.ASM.Security.PermissionHelper.Instance.ControlShowPermission);

            btnForward.Name = PermissionHelper.Instance.GetName(this.GetType(), btnForward.GetType(), "btnForward");
            btnForward.Paint += new PaintEventHandler(BriveTor.ASM.Security.PermissionHelper.Instance.ControlShowPermission);

            // Fills _modules so the licensing loop in GetReport has a list on the first call.
            UpdateModules();
        }

        private void UpdateModules()
        {
            _modules = ModuleFacade.GetAllModules().ToList();
        }

        /// <summary>
        /// Reloads modules each time the view becomes active, so licensing checks use current data.
        /// It also resyncs Back and Forward with the current browser's history, which may have
        /// changed while another view was shown.
        /// </summary>
        public override void Activated()
        {
            base.Activated();
            UpdateModules();
            btnBack.Enabled = _currentWebView.CanGoBack;
            btnForward.Enabled = _currentWebView.CanGoForward;
        }

        /// <summary>
        /// Only forwards to the base property. Sealing the override means the assignment in the
        /// constructor cannot reach a derived override.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public WebBrowser GetBrowser()
        {
            return _currentWebView;
        }

        /// <summary>
        /// Opens a report in the current or a new tab. With no url, the request is built from the
        /// query, the module's image ids under the "default" profile, a customisation id, the
        /// session token, the report page and the optional app selection. With a url, as from
        /// NavigateTo, that address is used verbatim. The toolbar is then set for the report type
        /// before and after the navigation starts.
        /// </summary>
        public void GetReport(CoreReportData query, OpenOperation op, Uri url = null, int? appSelection = null)
        {
            string urlreq;

            if (url == null)
            {
                int? image_id = null;
                int? preimage_id = null;
                // When the module has no image configuration, both ids stay null and are passed to
                // the request builder as null.
                ModuleImageConfiguration mod = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", query.RuleModuleIdentifier);
                if (mod != null)
                {
                        if (mod.Image != null)
                            image_id = mod.Image.Imageid;

                        if (mod.PreImage != null)
                            preimage_id = mod.PreImage.Imageid;
                }

                // A customisation id is only looked up for module-based reports. Action, OS and
                // history reports, and any query without a module identifier, get an empty string.
                // For example, an ESTATE query for module "X" sends
                // GetDefaultCustomisation("X").Id formatted with the invariant culture, so no
                // culture-specific digits reach the URL.
                string customisation_id = (query.Type != ReportType.ACTION_REPORT && query.Type != ReportType.OSREPORT
                    && query.Type != ReportType.HISTORYREPORT)
                    && !string.IsNullOrEmpty(query.RuleModuleIdentifier) ? CustomisationFacade.GetDefaultCustomisation(query.RuleModuleIdentifier).Id.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;

                // The full address is the web services base URL followed by the relative request
                // that ReportHelper builds, so the builder's output must not repeat the base.
                urlreq = WebServiceFactory.WebServicesBaseUrl +
                         ReportHelper.BuildReportRequest(query, image_id, preimage_id,
                                                         UserProfile.Instance.Session, customisation_id,
                                                         query.ReportPage, appSelection);
            }
            else
            {
                urlreq = url.ToString();
            }

            // This is the same report-type test as for the customisation id. All five shortcuts
            // are enabled first, then four of them are narrowed by licensing; btnEstate stays
            // enabled whatever the licence says.
            if (query.Type != ReportType.ACTION_REPORT && query.Type != ReportType.OSREPORT
                && query.Type != ReportType.HISTORYREPORT
                && !string.IsNullOrEmpty(query.RuleModuleIdentifier))
            {
                btnAssessemnt.Enabled = true;
                btnEstate.Enabled = true;
                btnByAction.Enabled = true;
                btnByError.Enabled = true;
                btnPivotActions.Enabled = true;

                // Makes the shortcut buttons visible; the switch at the end of the method sets
                // visibility again by report type.
                ShowShortcuts();

                var check_licensing_status = false;
                var issues_licensing_status = false;

                // The first module whose identifier equals the query's module exactly
                // (case-sensitive here) wins. So does any open-query module while the session's
                // current module is also an open query. Both flags copy that module's Licensed
                // value. If nothing matches, both stay false and the four licence-bound buttons
                // end disabled.
                foreach (var module in _modules)
                {
                    if (module.Identifier == query.RuleModuleIdentifier ||
                        (module.OpenQuery && UserProfile.Instance.SessionData.CurrentModule.OpenQuery)) //if its a open query, we need to let it through as the module id will be the one its based off
                    {
                        var actual_module = module;
                        check_licensing_status = actual_module.Licensed;
                        issues_licensing_status = actual_module.Licensed;
                        break;
                    }
                }

                btnAssessemnt.Enabled = check_licensing_status;
                btnByAction.Enabled = check_licensing_status;
                btnByError.Enabled = issues_licensing_status;
                btnPivotActions.Enabled = issues_licensing_status;

            }
            else
            {
                btnAssessemnt.Enabled = false;
                btnEstate.Enabled = false;
                btnByAction.Enabled = false;
                btnByError.Enabled = false;
                btnPivotActions.Enabled = false;
            }

            // OPEN_TAB always creates a tab. OPEN reuses the selected tab, or creates one when
            // none exist. A reused tab is recaptioned with _displayName, which still holds the
            // previous report's name because SetCurrentReport runs afterwards; the navigation
            // handlers replace the caption once the page loads.
            if (op == OpenOperation.OPEN_TAB)
            {
                // AddBrowserTab makes the new tab's browser the current one, so SetCurrentReport
                // and Navigate below act on it.
                AddBrowserTab(tabControl1, query);
            }
            else
            {
                if (tabControl1.TabPages.Count == 0)
                {
                    AddBrowserTab(tabControl1, query);
                }
                else
                {
                    tabControl1.SelectedTab.Text = _displayName + PADDING;
                }
            }

            // Must follow the tab handling, because it stores the report on _currentWebView's
            // parent tab and recomputes _displayName.
            SetCurrentReport(query);

            // Navigation is asynchronous; the title, progress and toolbar updates happen later in
            // the Navigating, Navigated and DocumentCompleted handlers.
            _currentWebView.Navigate(urlreq);

            // The five admin impact types replace the shortcut buttons with the module label and
            // combo, and fill the combo for the query's module. Every other type shows the
            // shortcuts and hides the combo.
            switch (GetCurrentReport().Type)
            {
                case ReportType.ADMIN_IMPACT_AFTER_REBUILD_REPORT:
                case ReportType.ADMIN_IMPACT_ANALYSIS_REPORT:
                case ReportType.ADMIN_IMPACT_BEFORE_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_BUILD_REPORT:
                    lblReport.Visible = true;
                    cbModule.Visible = true;
                    btnAssessemnt.Visible = false;
                    btnEstate.Visible = false;
                    btnByAction.Visible = false;
                    btnByError.Visible = false;
                    btnPivotActions.Visible = false;
                    PopulateModules(query.RuleModuleIdentifier);
                    break;
                default:
                    btnAssessemnt.Visible = true;
                    btnEstate.Visible = true;
                    btnByAction.Visible = true;
                    btnByError.Visible = true;
                    btnPivotActions.Visible = true;
                    lblReport.Visible = false;
                    cbModule.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Refills cbModule with licensed active modules, skipping those ReportHelper.IsReportWeb
        /// reports. The previous choice is kept if it is still listed. That choice is the currently
        /// selected item's identifier, or, when nothing is selected, the user setting read with
        /// modIdentifier as key. Errors are unwrapped, logged by WebServiceFactory and shown to the
        /// user.
        /// </summary>
        void PopulateModules(string modIdentifier)
        {
            _modules_is_loading = true;
            try
            {
                // remember the last manual selection
                string selected_id;
                if (cbModule.SelectedItem is ModuleInfo)
                    selected_id = (cbModule.SelectedItem as ModuleInfo).Identifier;
                else
                    selected_id = UserProfile.Instance.GetUserSetting(modIdentifier);

                cbModule.Items.Clear();
                // The combo shows ModuleInfo.Name, that is "ProductName: Name", while Identifier
                // is used for matching and settings.
                if (cbModule.ComboBox != null) cbModule.ComboBox.DisplayMember = "Name";
                // With Sorted set, Add returns the position the item took in the sorted list, and
                // that position is what SelectedIndex is given when the item matches the
                // remembered id.
                cbModule.Sorted = true;
                foreach (RuleModule mod in ModuleFacade.GetLicensedActiveModules(true))
                {
                    if ( ! ReportHelper.IsReportWeb(mod.Identifier))
                    {
                        int index = cbModule.Items.Add(new ModuleInfo(mod));

                        // move pointer to new item if its the last selected
                        if (selected_id == mod.Identifier)
                            cbModule.SelectedIndex = index;
                    }
                }
                // When no item matched the remembered id, the first sorted entry is selected so
                // the combo never shows an empty choice while it has items.
                if (cbModule.SelectedItem == null && cbModule.Items.Count > 0)
                    cbModule.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ex = WebServiceFactory.unwrap_and_log_exception(ex);
                new ThemedMessageBox("Error",
                    "An error occurred while loading modules",
                    ex.Message).ShowDialog(this);
            }
            // Reset after the try/catch so a caught loading error does not leave the selection
            // handler permanently disabled.
            _modules_is_loading = false;
        }

        /// <summary>
        /// Splits a report URL through ExportHelper.GetReportDetails. The report and resolution
        /// parts come back as out values and the id part is the return value. The navigation
        /// handlers pass that id on to SetTitle as the module.
        /// </summary>
        private static string UpdateTabTitle(string url, out string report, out string resolution)
        {
            string id;
            ExportHelper.GetReportDetails(url, out id, out report, out resolution);

            return id;
        }

        /// <summary>
        /// Builds the selected tab's caption. If the URL named a report, the title is "ModuleName -
        /// report" when the module has an image configuration, and otherwise the bare report. With
        /// no report name, it falls back to the stored query's ReportTitle. For example, prefix
        /// "Loading", module name "M" and report "R" give "Loading M - R" plus PADDING.
        /// DocumentCompleted passes an empty prefix, so its captions start with a space.
        /// </summary>
        private void SetTitle(string prefix, string report, string module)
        {
            string title = null;
            CoreReportData query = GetCurrentReport();

            if (report != string.Empty)
            {
                var module_test = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", module);

                if (module_test != null)
                {
                    title = string.Format("{0} - {1}", module_test.ModuleName, report);
                }
                else
                {
                    title = report;
                }
            }
            else if (query != null && !string.IsNullOrWhiteSpace(query.ReportTitle))
            {
                title = query.ReportTitle;
            }

            // use tab to indicate title
            if ( ! string.IsNullOrEmpty(title))
                tabControl1.SelectedTab.Text = prefix + " " + title + PADDING;
            else
                tabControl1.SelectedTab.Text = prefix + PADDING;
        }

        /// <summary>
        /// navigate back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // GoBack can throw while the browser is in a bad state; the error is shown instead of
            // crashing the view.
            try
            {
                _currentWebView.GoBack();
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Failed to retrieve the report", "Failed to retrieve the report due to error: ", ex.Message).ShowDialog(this);
            }
        }

        /// <summary>
        /// navigate forward
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnForward_Click(object sender, EventArgs e)
        {
            try
            {
                _currentWebView.GoForward();
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Failed to retrieve the report", "Failed to retrieve the report due to error: ", ex.Message).ShowDialog(this);
            }
        }

        #region Search and Browse Report
        /// <summary>
        /// Show the Search And browse Report
        /// </summary>
        public void GetSearchandBrowse()
        {
            // The search and browse page has no module, so the query carries a null identifier. A
            // reused tab keeps its old caption, because _displayName is not recomputed here, until
            // the navigation handlers retitle it. Back and Forward are disabled up front and
            // re-enabled by the browser's CanGoBackChanged and CanGoForwardChanged handlers.
            var query = new CoreReportData(ReportType.SEARCH_BROWSE, null);

            if (tabControl1.TabPages.Count == 0)
            {
                AddBrowserTab(tabControl1, query);
            }
            else
            {
                ((TabPageEx)tabControl1.SelectedTab).CurrentReport = query;
                tabControl1.SelectedTab.Text = _displayName + PADDING;
            }

            btnForward.Enabled = false;
            btnBack.Enabled = false;

            // The session token goes in the FRMKEY_TOKEN query pair; this page is not built
            // through ReportHelper.BuildReportRequest.
            var uri = new UriExt(WebServiceFactory.WebServicesBaseUrl + "Reporting/SearchBrowseReport.aspx");
            uri.AddQueryPair("FRMKEY_TOKEN", UserProfile.Instance.Session);

            _currentWebView.Show();
            _currentWebView.Navigate(uri.ToString());

            // Copies any FRMKEY_MODULE_ID from the browser's URL into the tab's stored report.
            HistoryNavigationButtonsUpdate();
        }
        #endregion
        /// <summary>
        /// Derives the report type from the URL and the module from its FRMKEY_MODULE_ID parameter,
        /// then opens it in the current tab. The non-null url makes GetReport use the address as
        /// given instead of rebuilding it.
        /// </summary>
        public void NavigateTo(Uri url)
        {
            var type = ReportHelper.ReportTypeFromUrl(url);
            var uri = new UriExt(url);
            var query = new CoreReportData(type, uri.Query["FRMKEY_MODULE_ID"]);

            GetReport(query, OpenOperation.OPEN, url);
        }

        /// <summary>
        /// Does not touch the buttons. It copies the module id from the URL now shown into the
        /// selected tab's CurrentReport, so that after back/forward or in-page links the shortcut
        /// buttons and exports use the module of the visible page. URLs without FRMKEY_MODULE_ID
        /// leave the stored id unchanged.
        /// </summary>
        private void HistoryNavigationButtonsUpdate()
        {
            if (_currentWebView.Url != null && _currentWebView.Url.Query.Contains("FRMKEY_MODULE_ID"))
            {
                var moduleId = WebHelper.GetDataFromUrl(_currentWebView.Url, "FRMKEY_MODULE_ID");
                ((TabPageEx)tabControl1.SelectedTab).CurrentReport.RuleModuleIdentifier = moduleId;
            }
        }

        /// <summary>
        /// Callable from page script. The direct cast assumes this view's Parent is an ASMParent;
        /// any other parent throws InvalidCastException.
        /// </summary>
        [ComVisible(true)]
        public void GoToAppList()
        {
            ((ASMParent)Parent).SwitchView(typeof(BriveTor.ASM.Applications.ApplicationForm));
        }

        /// <summary>
        /// Returns the application ids to report on, or null when the export should stop. Stored
        /// selections win. Otherwise the server's full list is used: a maxApps of 0 means no limit.
        /// For example, CSV exports pass 0 and so take every app without asking, while the PDF
        /// export passes 50000, so 60000 apps trigger a Yes/No prompt. No switches to the
        /// application list and returns null. With no analysed apps, the user is warned or asked to
        /// use stale analysed ones.
        /// </summary>
        private List<int> GetApplications(int maxApps)
        {
            List<int> sids = null;

            if (UserProfile.Instance.PersistentData.ApplicationSIDs != null && UserProfile.Instance.PersistentData.ApplicationSIDs.Count > 0)
            {
                sids = UserProfile.Instance.PersistentData.ApplicationSIDs;
            }
            else
            {
                bool currentStale;
                var apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, false, "reportviewer", out currentStale);
                if (apps != null && apps.Length > 0)
                {
                    if (maxApps != 0 && apps.Length > maxApps) //if we are exporting stuff like CSV and have more than maxApps go with all applications
                    {
                        var selectResult = MessageBox.Show(string.Format("There are no selected applications, would you like to create a report for all existing {0} applications?", apps.Length),
                           BriveTor.ASM.Properties.Resources.ReportViewer_GetApplications_Applications_Selection, MessageBoxButtons.YesNo);

                        if (selectResult == DialogResult.Yes)
                        {
                            sids = apps.Select(app => app.Id).ToList();
                        }
                        else
                        {
                            ((ASMParent)Parent).SwitchView(typeof(BriveTor.ASM.Applications.ApplicationForm));
                        }
                    }
                    else //no max apps or not exceeding the max apps, use all
                    {
                        sids = apps.Select(app => app.Id).ToList();
                    }
                }
                else
                {
                    // currentStale is reset before it is passed by reference; the "relationship1"
                    // argument is handed to the facade unchanged.
                    currentStale = false;
                    apps = ApplicationFacade.GetAllApplications("relationship1", ref currentStale);
                    // Zero imported applications only shows a warning, leaving sids null so
                    // callers write no file.
                    if (apps.Length == 0)
                    {
                        new ThemedMessageBox("Warning", "Export",
                            "There are no applications imported", false).ShowDialog();
                    }
                    else
                    {
                        var selectResult = new ThemedMessageBox("Warning", "Export", "There are no selected applications and the current report is " +
                                                                              "Stale, would you like to create a report for all existing "
                                                                              + "applications", true).ShowDialog();
                        // Only OK on the stale prompt fetches all stale analysed applications; any
                        // other answer leaves sids null.
                        if (selectResult == DialogResult.OK)
                        {

                            var allApplications = ApplicationFacade.GetAllStaleAnalysedApplicationsWithGui(ParentForm, false, "reportviewerstale", out currentStale);
                            sids = allApplications.Select(app => app.Id).ToList();
                        }
                    }
                }
            }

            return sids;
        }

        /// <summary>
        /// Creates a browser parented directly to the form; the returned instance is not stored.
        /// The tab handler is subscribed here, after InitializeComponent has built tabControl1.
        /// </summary>
        private void ReportViewer_Load(object sender, EventArgs e)
        {
            CreateWebBrowserInstance(this);

            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;
        }

        /// <summary>
        /// Switching tabs re-points the shared state at the newly selected tab's own browser and
        /// saved display name. An index of -1 (no tab, for example after Deactivated clears the
        /// pages) leaves the state untouched.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == -1) return;

            var tabPageEx = (TabPageEx)tabControl1.SelectedTab;
            _currentWebView = tabPageEx.WebBrowser;
            _displayName = tabPageEx.DisplayName;

            btnBack.Enabled = _currentWebView.CanGoBack;
            btnForward.Enabled = _currentWebView.CanGoForward;
        }
        /// <summary>
        /// Reads FRMKEY_APP_SID from the current page URL. A missing or non-integer value returns
        /// null, meaning the page has no application context, and callers quietly stop. For
        /// example, "...&amp;FRMKEY_APP_SID=42" loads application 42. An id that parses but finds
        /// no application throws, and the callers' catch blocks show the message.
        /// </summary>
        Application get_application_from_report()
        {
            string id = WebHelper.GetDataFromUrl(_currentWebView.Url, "FRMKEY_APP_SID");

            int app_id;
            if (id != null && int.TryParse(id, out app_id))
            {
                var app = ApplicationFacade.GetApplication(app_id);
                if (app == null) throw new ApplicationException("the Application details could not be retrieved using the Application id in the report");
                return app;
            }

            return null;
        }

        /// <summary>
        /// Collects the transform modifications the user ticked in the page. Each checkbox whose id
        /// matches checkbox_mst_&lt;a&gt;_&lt;b&gt; (two underscore-free parts) pairs with an
        /// element xml_mst_&lt;a&gt;_&lt;b&gt;. That element's inner HTML is HTML-encoded
        /// Modifications XML. Each matching child node is deserialized into the result. No
        /// document, or nothing ticked, gives an empty list.
        /// </summary>
        List<BriveTor.MSI.Modification> get_transform_fixes_from_report()
        {
            var fixes = new List<BriveTor.MSI.Modification>();

            if (_currentWebView.Document != null)
            {
                var elements = _currentWebView.Document.GetElementsByTagName("input");
                var regex = new Regex(@"^checkbox_mst_([^_]*)_([^_]*)$");
                foreach (HtmlElement element in elements)
                {

                    var elementtype = element.GetAttribute("type");
                    if (elementtype != null && elementtype == "checkbox" && element.Id != null)
                    {
                        var result = regex.Match(element.Id);
                        bool @checked;
                        // The checked attribute must parse as a boolean; an element whose
                        // attribute does not parse is skipped like an unticked one.
                        if (result.Success && bool.TryParse(element.GetAttribute("checked"), out @checked))
                        {
                            if (@checked)
                            {
                                var regxEle = _currentWebView.Document.GetElementById("xml_mst_" + result.Groups[1].Value + "_" + result.Groups[2].Value);
                                if (regxEle != null && !System.String.IsNullOrEmpty(regxEle.InnerHtml))
                                {
                                    var doc = new System.Xml.XmlDocument();
                                    var inner = regxEle.InnerHtml;
                                    // Joins adjacent encoded Modifications blocks into one. For
                                    // example,
                                    // "&lt;Modifications&gt;A&lt;/Modifications&gt;&lt;Modifications&gt;B&lt;/Modifications&gt;"
                                    // becomes a single element holding A and B, so LoadXml sees
                                    // exactly one root after decoding.
                                    inner = inner.Replace("&lt;/Modifications&gt;&lt;Modifications&gt;", string.Empty);
                                    doc.LoadXml(System.Web.HttpUtility.HtmlDecode(inner));
                                    var nodes = doc.SelectNodes("/Modifications/" + BriveTor.MSI.Modification.SerializationName);
                                    if (nodes != null)
                                        foreach (System.Xml.XmlNode node in nodes)
                                        {
                                            fixes.Add(BriveTor.MSI.Modification.Deserialize(node));
                                        }
                                    
                                }
                            }
                        }
                    }
                }

            }

            return fixes;
        }

        /// <summary>
        /// Click handler for the page's button_save_mst elements, attached in DocumentCompleted. It
        /// needs an application context and at least one ticked fix. It then asks where to save the
        /// transform and lets ApplicationFixer build it, supplying a delegate that lets the user
        /// locate the source file. The finally block disposes every modification whether the save
        /// was cancelled, failed or succeeded.
        /// </summary>
        void perform_transform_fix(object sender, EventArgs args)
        {
            try
            {
                Application app = get_application_from_report();
                if (app == null) return;

                List<BriveTor.MSI.Modification> modifications = get_transform_fixes_from_report();
                if (modifications.Count == 0)
                {
                    MessageBox.Show(Framework.ReportViewer_perform_transform_fix_No_fixes_are_available_selected, Framework.ReportViewer_perform_transform_fix_Nothing_to_fix);
                    return;
                }

                try
                {
                    string srcFilename = string.Empty;

                    // A failure to resolve the imported source is swallowed, leaving srcFilename
                    // empty so the dialogs simply open without a suggested name or folder.
                    try
                    {
                        // attempt to get the file that was imported from, as this is most commonly the location of the windows installer we want to fix
                        var source = new ApplicationSource(app.SourceFile);
                        srcFilename = source.msi;
                    }
                    catch (Exception)
                    {
                    }

                    var sfd = new SaveFileDialog
                    {
                        CheckPathExists = true,
                        CreatePrompt = false,

                        DefaultExt = "mst",
                        FileName = srcFilename.Length == 0 ? srcFilename : Path.GetFileNameWithoutExtension(srcFilename) + " - BriveTor Fix",
                        Filter = BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Transform____mst____mst_All_files__________,
                        FilterIndex = 0,

                        InitialDirectory = srcFilename.Length == 0 ? srcFilename : Path.GetDirectoryName(srcFilename),
                        OverwritePrompt = true,

                        Title = BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Save_fix_transform,

                        ValidateNames = true
                    };

                    if (sfd.ShowDialog(this) == DialogResult.OK)
                    {
                        // Passed to ApplyTransformFixes. It opens a file picker titled with the
                        // product name and returns the chosen path, or null when the user cancels.
                        ApplicationFixer.FileNotFoundHandler filenotfoundhandler = () =>
                            {
                                var selfd = new OpenFileDialog
                                {
                                    CheckFileExists = true,

                                    FileName = srcFilename.Length == 0 ? srcFilename : Path.GetFileName(srcFilename),
                                    FilterIndex = 0,
                                    InitialDirectory = srcFilename.Length == 0 ? srcFilename : Path.GetDirectoryName(srcFilename),
                                    Title = BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Please_locate_the_src_msi_for_application__ + app.ProductName,
                                };

                                if (selfd.ShowDialog() != DialogResult.OK)
                                    return null;

                                return selfd.FileName;
                            };

                        ApplicationFixer.ApplyTransformFixes(app, modifications, sfd.FileName, filenotfoundhandler);

                        // inform user
                        MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Successfully_generated_the_transform__ + Environment.NewLine + sfd.FileName, BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Transform_Generation_Complete);
                    }
                }
                finally
                {
                    // clean memory maps as they were created manually
                    foreach (var mod in modifications)
                        mod.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_perform_transform_fix_Failed_to_perform_the_transform_fix_due_to_error__ + ex.Message);
            }
        }

        /// <summary>
        /// Click handler for the page's button_save_shim elements. It needs an application context,
        /// then shows FixChoice and a save dialog suggesting "&lt;source name&gt; - BriveTor Fix"
        /// with the sdb extension. On confirmation it writes the embedded LanroNia_Fixes resource
        /// bytes to the chosen file unchanged. Errors anywhere are shown in a message box.
        /// </summary>
        void perform_shim_fix(object sender, EventArgs args)
        {
            try
            {
                var app = get_application_from_report();

                if (app != null)
                {
                    string srcFilename = string.Empty;

                    try
                    {
                        // attempt to get the file that was imported from, as this is most commonly the location of the windows installer we want to fix
                        var source = new ApplicationSource(app.SourceFile);
                        srcFilename = source.msi;
                    }
                    catch (Exception)
                    {
                    }

                    var fixChoice = new FixChoice();
                    if (fixChoice.ShowDialog() == DialogResult.OK)
                    {
                        var sfd = new SaveFileDialog
                        {
                            CheckPathExists = true,
                            CreatePrompt = false,

                            DefaultExt = "sdb",
                            FileName = srcFilename.Length == 0 ? srcFilename : Path.GetFileNameWithoutExtension(srcFilename) + " - BriveTor Fix",
                            Filter = BriveTor.ASM.Properties.Resources.ReportViewer_perform_shim_fix_Shim_database____sdb____sdb_All_files__________,
                            FilterIndex = 0,

                            InitialDirectory = srcFilename.Length == 0 ? srcFilename : Path.GetDirectoryName(srcFilename),
                            OverwritePrompt = true,

                            Title = BriveTor.ASM.Properties.Resources.ReportViewer_perform_shim_fix_Save_fix_shim,

                            ValidateNames = true
                        };

                        if (sfd.ShowDialog(this) == DialogResult.OK) //make sure user didnt cancel save box
                        {
                            // File.Create truncates an existing file; the dialog's OverwritePrompt
                            // has already asked the user about that case.
                            using (var fs = File.Create(sfd.FileName))
                            {
                                byte[] AppTitleFixes;

                                AppTitleFixes = Properties.Resources.LanroNia_Fixes;

                                fs.Write(AppTitleFixes, 0, AppTitleFixes.Length);
                            }

                            // inform user
                            MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_perform_shim_fix_Successfully_generated_the_shim_database__ + Environment.NewLine + sfd.FileName, BriveTor.ASM.Properties.Resources.ReportViewer_perform_shim_fix_Shim_Generation_Complete);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_perform_shim_fix_Failed_to_generate_the_shim_fix_due_to_error__ + ex.Message);
            }
        }

        /// <summary>
        /// Goes to the forward path processing
        /// </summary>
        /// <param name="SelectedApps"></param>
        [ComVisible(true)]
        public void ForwardProcessing(string SelectedApps)
        {
            // Called from page script with the selected applications as one string. It only acts
            // when the control three parents up is exactly an ASMParent, compared by GetType and
            // not by subclass. It switches that parent to ForwardPathPostProcessing and passes the
            // string to the view it returns.
            if (this.Parent.Parent.Parent != null && this.Parent.Parent.Parent.GetType() == typeof(ASMParent))
            {
                ((ASMParent)Parent.Parent.Parent).SwitchView(typeof(BriveTor.ASM.Administration.ForwardPathPostProcessing));
                BaseForm FormInstance = ((ASMParent)Parent.Parent.Parent).GetView(typeof(BriveTor.ASM.Administration.ForwardPathPostProcessing));
                if (FormInstance.GetType() == typeof(BriveTor.ASM.Administration.ForwardPathPostProcessing))
                {
                    ((BriveTor.ASM.Administration.ForwardPathPostProcessing)FormInstance).SelectApps(SelectedApps);
                }
            }
        }

        /// <summary>
        /// Accepts the journal of an external data source
        /// </summary>
        /// <param name="compat_id"></param>
        [ComVisible(true)]
        public void ApplyingExternalDataSource(int compat_id)
        {
            // The compatibility id comes from page script and is passed on with false as the
            // second argument; this method does not wait for or report on the result.
            ExternDataSourceFacade.AcceptJournalAsync(compat_id, false);
        }

        /// <summary>
        /// export report to html file to disk
        /// </summary>
        /// <param name="initialfilename"></param>
        [ComVisible(true)]
        public void ExportToHTMLFile(string initialfilename)
        {
            // Asks for a target file, with '/' in the suggested name turned into '_'. The page
            // markup is read here on the UI thread, and only the string, the URL and the chosen
            // path go to the worker thread running HtmlHelper.ToHtml. Without a loaded document
            // the thread is never started and nothing is written.
            var exportPathPrompt = new SaveFileDialog
            {
                Filter = BriveTor.ASM.Properties.Resources.ReportViewer_ExportToHTMLFile_Web_page____html____html,
                FileName = CleanFilename(initialfilename)
            };

            if (exportPathPrompt.ShowDialog() == DialogResult.OK)
            {
                Thread exportThread = new Thread(HtmlHelper.ToHtml);

                if (_currentWebView.Document != null)
                {
                    exportThread.Start(new Triple<string, Uri, string>(_currentWebView.Document.GetElementsByTagName("html")[0].OuterHtml,
                                                                   _currentWebView.Url,
                                                                   exportPathPrompt.FileName));
                }
            }
        }
        /// <summary>
        /// The navigation methods from here on exist for links in report pages: each switches the
        /// main window to another view through TopParent, passing true as the second argument.
        /// </summary>
        [ComVisible(true)]
        public void NavigateToImport()
        {
            TopParent.SwitchView(typeof(ImportForm), true);
        }

        [ComVisible(true)]
        public void NavigateToSelection()
        {
            TopParent.SwitchView(typeof(BriveTor.ASM.Applications.ApplicationForm), true);
        }

        [ComVisible(true)]
        public void NavigateToAnalyze()
        {
            TopParent.SwitchView(typeof(BriveTor.ASM.Analysis.AnalysisForm), true);
        }

        [ComVisible(true)]
        public void RequestHelp()
        {
            TopParent.RequestHelp(BriveTor.ASM.Common.UIHelper.HelpMapping.GETSTARTED);
        }

        [ComVisible(true)]
        public void NavigateToConfigMgrLoadData()
        {
            TopParent.SwitchView(typeof(ConnectedIntegrationImport), true);
        }


        /// <summary>
        /// Passing null makes CleanFilename return null, so the save dialog opens without a
        /// suggested name.
        /// </summary>
        [ComVisible(true)]
        public void ExportToHTML()
        {
            ExportToHTMLFile(null);
        }


        /// <summary>
        /// export report to word file
        /// </summary>
        /// <param name="output">The passed in parameter is the title of the report,
        /// it also looks like later on it contains HTML but this is ONLY in very few cases</param>
        [ComVisible(true)]
        public void ExportToWord(string output)
        {
            output = CleanFilename(output);

            if (_currentWebView.Document != null)
            {
                // static vs dynamic parts
                ExportHelper.ExportToWord(ref output, _currentWebView.Document.GetElementsByTagName("html")[0].OuterHtml,
                                          _currentWebView.Url, CleanFilename(_currentWebView.Document.Title), UserProfile.Instance.FilesTempLocation, WebServiceFactory.WebServicesBaseUrl);
            }

            OpenInWord(output);
        }

        /// <summary>
        /// Only '/' is replaced; null passes through as null.
        /// </summary>
        private string CleanFilename(string filename)
        {
            return filename == null ? null : filename.Replace("/", "_");
        }

        /// <summary>
        /// opens an HTML file in word
        /// </summary>
        /// <param name="filename">File to open</param>
        private static void OpenInWord(string filename)
        {
            try
            {
                var wordPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\12.0\\Word\\InstallRoot", false);
                // if we cannot find Office Word2007
                if (wordPath == null)
                {
                    wordPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\14.0\\Word\\InstallRoot", false);
                    if (wordPath == null)
                    {
                        // if we cannot find Office Word2003
                        wordPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office\\11.0\\Word\\InstallRoot", false);
                        if (wordPath == null)
                        {
                            wordPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\App Paths\\winword.exe", false);
                            if (wordPath == null)
                            {
                                throw new Exception("Unable to find a valid version of Word 2003, 2007 or 2010");
                            }
                        }
                    }
                }

                // The executable name is appended directly, so the Path value is expected to end
                // with a separator, for example "C:\Office\" becomes "C:\Office\winword.exe".
                var applicationPath = (string)wordPath.GetValue("Path");
                // add the word executable name
                applicationPath += "winword.exe";

                wordPath.Close();

                // The quotes keep a file name with spaces as one argument. The working directory
                // is the user's temp location, so the bare file names passed by the Word export
                // methods resolve there.
                var start = new ProcessStartInfo
                {
                    Arguments = "\"" + filename + "\"",
                    FileName = applicationPath,
                    UseShellExecute = false,
                    // since we've suplied a FileName to work on, open word in normal size
                    WindowStyle = ProcessWindowStyle.Normal,
                    WorkingDirectory = UserProfile.Instance.FilesTempLocation
                };

                Process word = Process.Start(start);

            }
            catch (Exception ex)
            {
                var message = "Error Creating Word File: " + ex.Message + " " + filename;
                new ThemedMessageBox("Warning", "Export File Error", message).ShowDialog();
            }
        }

        private void ExportDetailReportToWord(HtmlDocument html_doc)
        {
            ExportDetailReportToWordFile(html_doc, "BriveTor Detail Report");
        }

        /// <summary>
        /// Makes the collapsible detail, manifestation and remediation sections visible, captures
        /// the whole html element's markup and converts it with ExportHelper.WordifyHtml. It then
        /// restores each section's Enabled state and hidden style, brands the markup and writes it
        /// to "&lt;exportfilename&gt; [&lt;id&gt;].htm" in the temp folder. Word is opened on that
        /// file, or an error is shown if the write fails.
        /// </summary>
        public static void ExportDetailReportToWordFile(HtmlDocument html_doc, string exportfilename)
        {
            var originalHidden = new Dictionary<HtmlElement, ExportHelper.EnabledHidden>();

            foreach (HtmlElement span in html_doc.All)
            {
                // MSHTML reports tag names in upper case, so only span and table-row elements are
                // considered.
                if (span.TagName != "SPAN" && span.TagName != "TR") continue;

                if (span.Id == null) continue;

                if (span.Id.Contains("DetailText") || span.Id.Contains("ManifestationText") || span.Id.Contains("RemediationText"))
                {
                    // A section counts as hidden when its style lacks "block". For example,
                    // "display: none" is recorded as hidden and rewritten to "display: block", and
                    // the restore loop turns "block" back into "none". An empty style is recorded
                    // as hidden, but neither Replace changes it.
                    bool isHidden = !span.Style.ToLower().Contains("block");

                    // store h-value so we can restore after we're done changing it
                    originalHidden.Add(span, new ExportHelper.EnabledHidden(span.Enabled, isHidden));

                    // force display of all span controls
                    span.Enabled = true;
                    span.Style = isHidden ? span.Style.Replace("none", "block") : span.Style;
                }
            }

            // The root markup is taken from Body.Parent, the html element, so head content such as
            // styles is included in the Word output.
            if (html_doc.Body != null && html_doc.Body.Parent != null)
            {
                // perform our code
                string wordHtml = ExportHelper.WordifyHtml(html_doc.Body.Parent.OuterHtml);

                // restore hidden variable
                foreach (KeyValuePair<HtmlElement, ExportHelper.EnabledHidden> element in originalHidden)
                {
                    element.Key.Enabled = element.Value.first;
                    element.Key.Style = element.Value.second ? element.Key.Style.Replace("block", "none") : element.Key.Style;
                }

                // brand it, using the current url as the reports root
                wordHtml = ExportHelper.BrandHtml(wordHtml, WebServiceFactory.WebServicesBaseUrl);

                // For example, the default caller produces "BriveTor Detail Report [<friendly
                // id>].htm"; only the bare name is handed to OpenInWord, relying on its temp
                // working directory.
                string filename = string.Format(exportfilename + " [{0}].htm", ExportHelper.GetFriendlyFileId());

                string wordPath = Path.Combine(UserProfile.Instance.FilesTempLocation, filename);

                if (ExportHelper.Write(filename, wordPath, wordHtml))
                {
                    OpenInWord(filename);
                    return;
                }

                var message = "Error Creating Word File: " + filename;
                new ThemedMessageBox("Warning", "Export File Error", message).ShowDialog();
            }
        }


        /// <summary>
        /// Follows the same reveal, capture, restore, brand, write and open sequence as the detail
        /// export, with the fixed name "BriveTor Error Report [&lt;id&gt;].htm".
        /// </summary>
        private static void ExportErrorReportToWord(HtmlDocument html_doc)
        {
            var originalHidden = new Dictionary<HtmlElement, ExportHelper.EnabledHidden>();

            foreach (HtmlElement span in html_doc.All)
            {
                if (span.TagName != "SPAN" && span.TagName != "TR") continue;

                if (span.Id == null) continue;

                if (span.Id.Contains("DetailText") || span.Id.Contains("ManifestationText") || span.Id.Contains("RemediationText"))
                {
                    bool isHidden = !span.Style.ToLower().Contains("block");

                    // store h-value so we can restore after we're done changing it
                    originalHidden.Add(span, new ExportHelper.EnabledHidden(span.Enabled, isHidden));

                    // force display of all span controls
                    span.Enabled = true;
                    span.Style = isHidden ? span.Style.Replace("none", "block") : span.Style;
                }
            }

            if (html_doc.Body != null && html_doc.Body.Parent != null)
            {
                // perform our code
                string wordHtml = ExportHelper.WordifyHtml(html_doc.Body.Parent.OuterHtml);

                // restore hidden variable
                foreach (KeyValuePair<HtmlElement, ExportHelper.EnabledHidden> element in originalHidden)
                {
                    element.Key.Enabled = element.Value.first;
                    element.Key.Style = element.Value.second ? element.Key.Style.Replace("block", "none") : element.Key.Style;
                }
                
               // brand it, using the current url as the reports root
                wordHtml = ExportHelper.BrandHtml(wordHtml, WebServiceFactory.WebServicesBaseUrl);

                string filename = string.Format("BriveTor Error Report [{0}].htm", ExportHelper.GetFriendlyFileId());

                string wordPath = Path.Combine(UserProfile.Instance.FilesTempLocation, filename);

                if (ExportHelper.Write(filename, wordPath, wordHtml))
                {
                    OpenInWord(filename);
                    return;
                }

                var message = "Error Creating Word File: " + filename;
                new ThemedMessageBox("Warning", "Export File Error", message).ShowDialog();
            }
        }

        /// <summary>
        /// Called from page script; outfilename must not be null because '/' is replaced on it
        /// directly. The user picks the output file, with FilterIndex 2 choosing the second entry
        /// of the Framework.mht filter. A temporary .htm path in the user's temp folder is sent
        /// along to ExportHelper.ToMHT on a worker thread. Cancelling returns before any thread is
        /// made.
        /// </summary>
        [ComVisible(true)]
        public void ExportToMHT(string outfilename)
        {
            var initialName = outfilename.Replace("/", "_");
            string filename = string.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
            string mhtPath = Path.Combine(UserProfile.Instance.FilesTempLocation, filename);

            string outputFile;
            //Show saveFileDialog            
            var saveFileDialog1 = new SaveFileDialog { FileName = initialName, Filter = Framework.mht, FilterIndex = 2 };

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                outputFile = saveFileDialog1.FileName;
            }
            else
            {
                return;
            }

            Thread exportThread = new Thread(ExportHelper.ToMHT);

            if (_currentWebView.Document != null)
            {
                // The markup is read on the UI thread before the thread starts; without a document
                // the thread is never started.
                exportThread.Start(new Quadruple<string, Uri, string, string>(_currentWebView.Document.GetElementsByTagName("html")[0].OuterHtml, 
                    _currentWebView.Url, 
                    outputFile,
                    mhtPath));
            }
        }

        /// <summary>
        /// These change only visibility; the Enabled state comes from GetReport and
        /// InvalidateReportsShortcuts, so a shown button can still be disabled.
        /// </summary>
        public void HideShortcuts()
        {
            btnAssessemnt.Visible = false;
            btnByAction.Visible = false;
            btnPivotActions.Visible = false;
            btnEstate.Visible = false;
            btnByError.Visible = false;
        }
        private void ShowShortcuts()
        {
            btnAssessemnt.Visible = true;
            btnByAction.Visible = true;
            btnPivotActions.Visible = true;

            btnEstate.Visible = true;
            btnByError.Visible = true;
        }

        private void btnEstate_Click(object sender, EventArgs e)
        {
            RenderEstateViewReport(OpenOperation.OPEN);
        }

        private void btnAssessemnt_Click(object sender, EventArgs e)
        {
            RenderAssessmentApplicationReport(OpenOperation.OPEN);
        }

        private void btnByError_Click(object sender, EventArgs e)
        {
            RenderPivotIssuesReport(OpenOperation.OPEN);
        }

        /// <summary>
        /// The shortcut handlers reopen the current tab (OPEN) with a new report type for the
        /// module of the report now shown. Each builds a fresh CoreReportData from
        /// GetCurrentReport().RuleModuleIdentifier, which is why HistoryNavigationButtonsUpdate
        /// keeps that identifier in step with the page.
        /// </summary>
        private void RenderEstateViewReport(OpenOperation op)
        {
            GetReport(new CoreReportData(ReportType.ESTATE, GetCurrentReport().RuleModuleIdentifier), op);
        }

        private void RenderAssessmentApplicationReport(OpenOperation op)
        {
            GetReport(new CoreReportData(ReportType.ASSESSMENT_REPORT, GetCurrentReport().RuleModuleIdentifier), op);
        }

        private void RenderPivotIssuesReport(OpenOperation op)
        {
            GetReport(new CoreReportData(ReportType.PIVOT_ISSUES, GetCurrentReport().RuleModuleIdentifier), op);
        }

        private void btnByAction_Click(object sender, EventArgs e)
        {
            RenderAssessmentActionReport(OpenOperation.OPEN);
        }

        private void RenderAssessmentActionReport(OpenOperation op)
        {
            GetReport(new CoreReportData(ReportType.ACTION_VIEW, GetCurrentReport().RuleModuleIdentifier), op);
        }

        private void btnPivotActions_Click(object sender, EventArgs e)
        {
            RenderPivotActionsReport(OpenOperation.OPEN);
        }

        private void RenderPivotActionsReport(OpenOperation op)
        {
            GetReport(new CoreReportData(ReportType.PIVOT_ACTIONS, GetCurrentReport().RuleModuleIdentifier), op);
        }

        /// <summary>
        /// Stores a copy of the report on the tab, so later changes to the caller's object are not
        /// reflected, but only when the current browser sits in a tab. It also computes
        /// _displayName, for example "ModuleName - &lt;report display name&gt;" when the module has
        /// an image configuration, else just the report display name.
        /// </summary>
        private void SetCurrentReport(CoreReportData report)
        {
            if (_currentWebView.Parent != null)
                ((TabPageEx)_currentWebView.Parent).CurrentReport = new CoreReportData(report);

            var data = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", report.RuleModuleIdentifier);

            _displayName = data != null
                               ? string.Format("{0} - {1}", data.ModuleName, ExportHelper.GetReportDisplayName(report.Type))
                               : string.Format("{0}", ExportHelper.GetReportDisplayName(report.Type));
        }

        /// <summary>
        /// Creates a tab whose caption is the _displayName in effect before the new report is
        /// recorded; the navigation handlers later set the real title. The tab keeps its own copy
        /// of the query and its own browser. _currentWebView is assigned explicitly at the end, so
        /// it holds whether or not selecting the tab raised SelectedIndexChanged.
        /// </summary>
        private void AddBrowserTab(TabControlEx parent, CoreReportData query)
        {
            TabPageEx tab = new TabPageEx {Text = _displayName + PADDING};
            tab.WebBrowser = CreateWebBrowserInstance(tab);

            tab.CurrentReport = new CoreReportData(query);
            tab.DisplayName = _displayName;

            parent.Dock = DockStyle.Fill;
            parent.TabPages.Add(tab);
            parent.SelectedTab = tab;

            _currentWebView = tab.WebBrowser;
        }

        /// <summary>
        /// Builds a browser filling its parent, with its Tag pointing at that parent. Drag-and-drop
        /// is turned off where the control allows it; a failure to do so is only logged.
        /// ObjectForScripting exposes this form's ComVisible methods to page script. Script errors
        /// and the context menu are suppressed.
        /// </summary>
        private WebBrowser CreateWebBrowserInstance(Control parent)
        {
            WebBrowser browser = new WebBrowser
            {
                Parent = parent,
                Dock = DockStyle.Fill,
                Tag = parent
            };

            try
            {
                browser.AllowWebBrowserDrop = false;
            }
            catch (Exception ex)
            {
                Logger.Warning("_currentWebView.AllowWebBrowserDrop = false threw [{0}]", ex.Message);
            }
            browser.WebBrowserShortcutsEnabled = true;
            browser.ObjectForScripting = this;
            
            // Don't show any script errors
            browser.ScriptErrorsSuppressed = true;

            // Remove the right click menus
            browser.IsWebBrowserContextMenuEnabled = false;

            // event handlers
            browser.DocumentCompleted += _currentWebView_DocumentCompleted;
            browser.Navigating += _currentWebView_Navigating;
            browser.Navigated += _currentWebViewNavigated;
            // The history handlers use the captured browser, while the navigation handlers read
            // _currentWebView, so Back and Forward reflect whichever browser's history last
            // changed.
            browser.CanGoBackChanged += delegate(object sender, EventArgs args) { btnBack.Enabled = browser.CanGoBack; };
            browser.CanGoForwardChanged += delegate(object sender, EventArgs args) { btnForward.Enabled = browser.CanGoForward; };

            return browser;
        }

        /// <summary>
        /// Refreshes the form titles and resets the parent's cursor before deciding whether this
        /// navigation should change the UI. JavaScript navigations, URLs that yield no report
        /// details, CSV export requests (FRMKEY_EXPORT_TYPE) and navigations while the page is
        /// already Interactive return early. Otherwise the tab shows "Loading" with the report
        /// title and a progress indicator, and the change-selection and properties buttons are
        /// shown or hidden by report.
        /// </summary>
        private void _currentWebView_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            RefreshTitle();

            // Stop the Parent constantl;y overriding the cursor
            if (Parent != null)
                Parent.Cursor = Cursors.Arrow;

            string report, resolution;
            string url = e.Url.ToString();
            string tabTitle = UpdateTabTitle(url, out report, out resolution);
            if (url.ContainsCI("javascript") ||
                _currentWebView.StatusText.ContainsCI("javascript") ||
                (resolution == string.Empty && report == string.Empty && tabTitle == string.Empty))
                return;

            // don't trigger any UI changes on csv exports
            if (e.Url.Query.Contains("FRMKEY_EXPORT_TYPE"))
                return;

            if (_currentWebView.ReadyState == WebBrowserReadyState.Interactive)
                return;

            SetTitle("Loading", report, tabTitle);
            var tab = _currentWebView.Parent as TabPageEx;
            if (tab != null)
                tab.ShowProgress();

            // hide details button on report types not worth of it..
            buttonChangeSelection.Visible = (
                report != string.Empty &&
                report != ReportHelper.ReportRepresentatives[ReportType.COMPATIBILITY_DETAIL].Identifier &&
                report != ReportHelper.ReportRepresentatives[ReportType.COMPATIBILITY_SUMMARY].Identifier &&
                report != ReportHelper.ReportRepresentatives[ReportType.ESTATE].Identifier &&
                report != ReportHelper.ReportRepresentatives[ReportType.SEARCH_BROWSE].Identifier &&
                report != ReportHelper.ReportRepresentatives[ReportType.FORWARD_PATH].Identifier);

            // Properties only applies to the compatibility summary and detail reports, the only
            // ones this button is shown for.
            bProperties.Visible = report != null && (report.Equals(ReportHelper.ReportRepresentatives[ReportType.COMPATIBILITY_SUMMARY].Identifier) ||
                                                     report.Equals(ReportHelper.ReportRepresentatives[ReportType.COMPATIBILITY_DETAIL].Identifier));
        }

        /// <summary>
        /// True when the URL's path ends with FYI.aspx in any letter case; the navigation handlers
        /// skip report type and title updates for that page.
        /// </summary>
        private bool IsErrorUrl(Uri url)
        {
            return url.LocalPath.EndsWith("FYI.aspx", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// After each completed navigation the stored report type is re-derived from the URL
        /// actually shown, so back/forward and in-page links keep the tab's report type, toolbar
        /// and module id consistent with the visible page.
        /// </summary>
        private void _currentWebViewNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (IsErrorUrl(_currentWebView.Url))
                return;

            GetCurrentReport().Type = ReportHelper.ReportTypeFromUrl(_currentWebView.Url);

            InvalidateReportsShortcuts();

            HistoryNavigationButtonsUpdate();
        }

        /// <summary>
        /// Search and browse gets its own form title and subtitle; all other reports use the base
        /// titles. Invalidate repaints the header with the new text. It reads GetCurrentReport, so
        /// it needs a selected tab.
        /// </summary>
        private void RefreshTitle()
        {
            //Hardcoded check for Search and browse report

            if (GetCurrentReport().Type == ReportType.SEARCH_BROWSE)
            {
                Title = Titles.ReportViewer_SearchAndBrowse_Title;
                SubTitle = Titles.ReportViewer_SearchAndBrowse_SubTitle;
            }
            else
            {
                base.SetTitles();
            }

            Invalidate();
        }

        /// <summary>
        /// When a page finishes loading, the final caption is set with an empty prefix and the tab
        /// switches from progress to the browser. The page's fix buttons are wired to the transform
        /// and shim handlers, and any app_group_element receives the current application group
        /// name.
        /// </summary>
        private void _currentWebView_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Parent.Cursor = Cursors.Arrow;

            if (!IsErrorUrl(e.Url))
            {
                string report, resolution;
                string url = e.Url.ToString();
                string tabTitle = UpdateTabTitle(url, out report, out resolution);
                SetTitle(string.Empty, report, tabTitle);
                Invalidate();
            }

            var tab = _currentWebView.Parent as TabPageEx;
            if (tab != null)
                tab.ShowBrowser();

            if (_currentWebView.Document != null)
            {
                // The cheap text test avoids walking the DOM on pages that contain no fix buttons.
                if (_currentWebView.DocumentText.Contains("button_save_mst"))
                {
                    foreach (HtmlElement e1 in _currentWebView.Document.All.GetElementsByName("button_save_mst"))
                        e1.AttachEventHandler("onclick", perform_transform_fix);

                }
                if (_currentWebView.DocumentText.Contains("button_save_shim"))
                {
                    foreach (HtmlElement e1 in _currentWebView.Document.All.GetElementsByName("button_save_shim"))
                        e1.AttachEventHandler("onclick", perform_shim_fix);
                }

                var applicationGroupHtmlElement = _currentWebView.Document.GetElementById("app_group_element");
                if (applicationGroupHtmlElement != null)
                {
                    applicationGroupHtmlElement.InnerText = Program.ParentForm.CurrentApplicationGroup;
                }

            }
        }

        /// <summary>
        /// Refresh the buttons according to the report url
        /// </summary>
        private void InvalidateReportsShortcuts()
        {
            string reportId = WebHelper.GetDataFromUrl(_currentWebView.Url, "FRMKEY_MODULE_ID");
            if (reportId != "overview_summary"
                && reportId != "forward_path"
                && !string.IsNullOrEmpty(reportId)
                && ReportHelper.ReportTypeFromUrl(_currentWebView.Url) != ReportType.HISTORYREPORT)
            {
                btnAssessemnt.Enabled = true;
                btnEstate.Enabled = true;
                btnByAction.Enabled = true;
                btnByError.Enabled = true;
                btnPivotActions.Enabled = true;

                ShowShortcuts();

                bool checkLicence = false;
                bool issuesLicence = false;

                foreach (var module in _modules)
                {
                    if (string.Equals(module.Identifier,reportId, StringComparison.InvariantCultureIgnoreCase) ||
                        (module.OpenQuery && UserProfile.Instance.SessionData.CurrentModule.OpenQuery)) //if its a open query, we need to let it through as the module id will be the one its based off
                    {
                        RuleModule actualModule = module;
                        checkLicence = actualModule.Licensed;
                        issuesLicence = actualModule.Licensed;
                        break;
                    }
                }
                btnAssessemnt.Enabled = checkLicence;
                btnByAction.Enabled = checkLicence;
                btnByError.Enabled = issuesLicence;
                btnPivotActions.Enabled = issuesLicence;
            }
            else
            {
                btnAssessemnt.Enabled = false;
                btnEstate.Enabled = false;
                btnByAction.Enabled = false;
                btnByError.Enabled = false;
                btnPivotActions.Enabled = false;
            }

            switch (GetCurrentReport().Type)
            {
                case ReportType.ADMIN_IMPACT_AFTER_REBUILD_REPORT:
                case ReportType.ADMIN_IMPACT_ANALYSIS_REPORT:
                case ReportType.ADMIN_IMPACT_BEFORE_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_BUILD_REPORT:
                    lblReport.Visible = true;
                    cbModule.Visible = true;
                    btnAssessemnt.Visible = false;
                    btnEstate.Visible = false;
                    btnByAction.Visible = false;
                    btnByError.Visible = false;
                    btnPivotActions.Visible = false;
                    PopulateModules(reportId);
                    break;
                default:
                    btnAssessemnt.Visible = true;
                    btnEstate.Visible = true;
                    btnByAction.Visible = true;
                    btnByError.Visible = true;
                    btnPivotActions.Visible = true;
                    lblReport.Visible = false;
                    cbModule.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// export the issue detail csv report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ExportIssueDetailCsv(object sender, EventArgs e)
        {
            var query = new NameValueCollection {
                {"FRMKEY_MODULE_ID", GetCurrentReport().RuleModuleIdentifier},
                {"FRMKEY_RESOLUTION", REPORT_ISSUE_DETAIL_CSV},
                {"FRMKEY_PAGE", 0.ToString(System.Globalization.CultureInfo.InvariantCulture)}
            };

            if (UserProfile.Instance.SessionData.CurrentModule.Licensed)
            {
                if (GetCurrentReport().RuleModuleIdentifier != ReportHelper.ReportRepresentatives[ReportType.ACTION_REPORT].Identifier)
                {
                    ExportCsv(query, 0, "BriveTor_Issue_Detail_Report");
                }
                else
                {
                    ExportReport("overview_csv");
                }
            }
            else
            {
                new BriveTor.ASM.Common.Controls.ThemedMessageBox("Warning", "Report Export",
                            "Report type not Licensed").ShowDialog();
            }
        }

        /// <summary>
        /// export the action detail csv report
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        public void ExportActionDetailCsv(object s, EventArgs e)
        {
            var query = new NameValueCollection
            {
                {"FRMKEY_MODULE_ID", GetCurrentReport().RuleModuleIdentifier},
                {"FRMKEY_RESOLUTION", REPORT_ACTION_DETAIL_CSV},
                {"FRMKEY_PAGE", 0.ToString(System.Globalization.CultureInfo.InvariantCulture)}
            };

            if (UserProfile.Instance.SessionData.CurrentModule.Licensed)
            {
                if (GetCurrentReport().RuleModuleIdentifier != ReportHelper.ReportRepresentatives[ReportType.ACTION_REPORT].Identifier)
                {
                    ExportCsv(query, 0, "BriveTor_Action_Detail_Report");
                }
                else
                {
                    ExportReport("overview_csv");
                }
            }
            else
            {
                new BriveTor.ASM.Common.Controls.ThemedMessageBox("Warning", "Report Export",
                            "Report type not Licensed").ShowDialog();
            }

        }

        /// <summary>
        /// Has no licence check, unlike the detail exports. The file prefix is the page title with
        /// '/' replaced, for example "Summary 1/2" gives "Summary 1_2". The action report goes
        /// through ExportReport(string.Empty) instead.
        /// </summary>
        public void ExportSummaryCsv(object sender, EventArgs e)
        {
            var query = new NameValueCollection
            {
                {"FRMKEY_MODULE_ID", GetCurrentReport().RuleModuleIdentifier },
                {"FRMKEY_RESOLUTION", REPORT_SUMMARY_CSV },
                {"FRMKEY_PAGE", 0.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            if (GetCurrentReport().RuleModuleIdentifier != ReportHelper.ReportRepresentatives[ReportType.ACTION_REPORT].Identifier)
            {
                ExportCsv(query, 0, _currentWebView.DocumentTitle.Replace("/", "_"));
            }
            else
            {
                ExportReport(string.Empty);
            }

        }

        /// <summary>
        /// Toolbar-style entry point: default file location, open when done, and true for
        /// useDefaultImageIds, so the page's image selectors are not read.
        /// </summary>
        public void ExportSummaryPdf(object sender, EventArgs e)
        {
            ExportSummaryPdf(null, GetCurrentReport().RuleModuleIdentifier, true, false);
        }

        /// <summary>
        /// Script entry point that maps a page-supplied export name to an export routine. The
        /// action summary CSV resolution and "overview_csv" both go to the private two-argument
        /// overload with the current module. A CancelledException from a service call form ends the
        /// export quietly, and any other error is shown to the user.
        /// </summary>
        [ComVisible(true)]
        public void ExportReport(string output)
        {
            try
            {
                switch (output)
                {
                    case "summary_csv": //if its the summary report
                        ExportSummaryCsv(null, null);
                        break;

                    case "detail_csv":
                        ExportIssueDetailCsv(null, null);
                        break;

                    case "summary_pdf":
                        ExportSummaryPdf(null, GetCurrentReport().RuleModuleIdentifier, true, false);
                        break;

                    case "detail_doc":
                        ExportDetailReportToWord(_currentWebView.Document);
                        break;

                    case "error_doc":
                        ExportErrorReportToWord(_currentWebView.Document);
                        break;

                    case REPORT_ACTION_SUMMARY_CSV:
                    case "overview_csv":
                        ExportReport(GetCurrentReport().RuleModuleIdentifier, output);
                        break;

                    case "action_summary":
                        ExportActionSummary(0);
                        break;

                    case "appissues_detail":
                        ExportIssueDetailCsv(null, null);
                        break;

                    case "appactions_detail":
                        ExportActionDetailCsv(null, null);
                        break;

                    default:
                        new BriveTor.ASM.Common.Controls.ThemedMessageBox("Warning", "Report Export",
                            "Unknown Report type").ShowDialog();
                        return;
                }
            }
            catch (ServiceCallForm.CancelledException)
            {
                return;
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Error", "Failed to initialise the Journal View",
                    ex.Message).ShowDialog(this);
            }
        }

        [ComVisible(true)]
        public void Print()
        {
            //- Need to save our complete report html fully, since if the
            // user has just clicked on a journal op within our HTML report
            // when he calls this the location url will be the local disk copy
            // of the journal op

            var printPreview = new WebBrowser {Parent = this};
            printPreview.DocumentCompleted += delegate(object sender, WebBrowserDocumentCompletedEventArgs e)
            {
                using (var wb = sender as WebBrowser)
                {
                    if (wb != null)
                        wb.ShowPrintPreviewDialog();
                }
            };

            if (_currentWebView.Document != null)
            {
                var mhtml = ExportHelper.PrepareToMht(_currentWebView.Document.GetElementsByTagName("html")[0].OuterHtml,
                                                      _currentWebView.Url);
                printPreview.DocumentText = mhtml;
            }
        }

        /// <summary>
        /// Opens a half-screen window showing a stored file with matches highlighted. Matches
        /// arrive HTML-encoded and comma-separated, and backslashes are removed before splitting.
        /// The highlighting language comes from the text after the last '.' of path: the listed
        /// extensions are matched case-sensitively, and anything else, including a path without a
        /// dot, uses html. A non-numeric file_id throws when parsed, and any failure is rethrown as
        /// an ApplicationException with the original message.
        /// </summary>
        [ComVisible(true)]
        public void ShowFile(string file_id, string matches, string path)
        {
            matches = System.Web.HttpUtility.HtmlDecode(matches) ?? string.Empty;
            matches = matches.Replace("\\", string.Empty);
            var listOfMatches = matches.Split(',');

            if (listOfMatches.Length < 1)
            {
                MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_ShowFile_No_matches_highligted_in_source__matches_passed_in_are_0);
            }

            var form = new Form {Icon = TopParent.Icon};

            var screenSize = Screen.PrimaryScreen.Bounds;
            // The window takes the primary screen's origin and half its size, for example
            // 1920x1080 gives 960x540 at the top-left.
            screenSize.Height = screenSize.Height / 2;
            screenSize.Width = screenSize.Width / 2;

            form.Bounds = screenSize;
            form.Text = string.Format("View Source - {0}", path);

            var scintilla = new Scintilla
            {
                Dock = DockStyle.Fill,

                // UTF-8 is the default acc to us, and we need to be able to search for UTF-8 and BINARY contents
                Encoding = System.Text.Encoding.UTF8
            };

            form.Controls.Add(scintilla);

            try
            {
                scintilla.Margins[0].Width = 30;

                string extension = path.Split('.').Last();
                switch (extension)
                {
                    case "js":
                        scintilla.ConfigurationManager.Language = "js";
                        break;

                    case "xml":
                        scintilla.ConfigurationManager.Language = "xml";
                        break;

                    case "vb":
                        scintilla.ConfigurationManager.Language = "vbscript";
                        break;

                    case "vbs":
                        scintilla.ConfigurationManager.Language = "vbscript";
                        break;

                    case "py":
                        scintilla.ConfigurationManager.Language = "python";
                        break;

                    case "sql":
                        scintilla.ConfigurationManager.Language = "mssql";
                        break;

                    default:
                        scintilla.ConfigurationManager.Language = "html";
                        break;
                }

                // for now we only support showing "*text" files..
                scintilla.Text = FileFacade.RetrieveContents(int.Parse(file_id));
                // Bare line feeds in the retrieved text become Environment.NewLine before the form
                // is shown.
                scintilla.Text = scintilla.Text.Replace("\n", Environment.NewLine);

                form.Show();
            }
            catch (Exception e1)
            {
                throw new ApplicationException(e1.Message, e1.InnerException);
            }

            try //Scintilla is buggy as hell, we need a try catch here to prevent the app from crashing
            {
                HighlightMatches(scintilla, listOfMatches);
            }
            catch (Exception e2)
            {
                throw new ApplicationException(e2.Message, e2.InnerException);
            }
        }

        /// <summary>
        /// Highlight "found" regular expressions in a scintilla control buffer
        /// </summary>
        /// <param name="scintilla">The control containing the buffer</param>
        /// <param name="listOfMatches">The expressions to search for</param>
        private static void HighlightMatches(Scintilla scintilla, IEnumerable<string> listOfMatches)
        {
            var founds = new List<Range>();

            foreach (var match in listOfMatches.Where(m => !string.IsNullOrEmpty(m) && m != ","))
            {
                string regex = match;

                // The greedy text group takes everything before the last "{{digits-digits}}"
                // suffix, for example "foo bar{{120-130}}" gives text "foo bar" and start 120.
                Match matched = Regex.Match(regex, @"(?<string>.*){{(?<start>\d+)-(?<end>\d+)}}");
                Range range;
                if (matched.Success)
                {
                    // the start offset may be off, since a UTF-8 character can take several bytes
                    int start = int.Parse(matched.Groups["start"].Value);
                    var section = scintilla.GetRange(start, scintilla.Text.Length);

                    // try to find it! first as an excat match, second as a regex 
                    range = scintilla.FindReplace.Find(section, matched.Groups["string"].Value, SearchFlags.MatchCase);
                    if (range == null)
                    {
                        // For example, "foo  bar" becomes the pattern "foo.*?bar", so the words
                        // still match when whitespace or line breaks between them differ from the
                        // search text.
                        var x = string.Join(".*?", matched.Groups["string"].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                        var regext2 = new Regex(x, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        range = scintilla.FindReplace.Find(section, regext2);
                    }
                }
                else
                {
                    // fallback
                    range = scintilla.FindReplace.Find(regex);
                }

                // workaround for BIG FAT scintilla bug
                scintilla.Update();

                // if we found it, add it to be highlighed, else it might have gotten bugged by the Find() above
                if (range != null && range.Length > 0)
                {
                    scintilla.Caret.Goto(range.End);
                    founds.Add(range);
                }
            }

            // actually mark all founds
            if (founds.Count > 0)
                MarkAll(scintilla, founds);
        }

        /// <summary>
        /// Sets the marker and indicator colours, marks and highlights every range, then moves the
        /// caret to the first one. The caller only calls this with a non-empty list.
        /// </summary>
        private static void MarkAll(Scintilla scintilla, List<Range> founds)
        {
            scintilla.FindReplace.Marker.Symbol = MarkerSymbol.RoundRectangle;
            scintilla.FindReplace.Indicator.Color = Color.DarkBlue;
            scintilla.FindReplace.Marker.ForeColor = Color.Maroon;
            scintilla.FindReplace.Marker.BackColor = Color.Maroon;
            scintilla.FindReplace.MarkAll(founds);
            scintilla.FindReplace.HighlightAll(founds);
            scintilla.Caret.Goto(founds[0].Start);
        }

        /// <summary>
        /// Uses the module's default image ids and asks for the action summary CSV for the chosen
        /// applications. The server returns a download URL. The file is saved as
        /// "BriveTorActionSummaryReport&lt;id&gt;.csv" in the temp folder and opened with its
        /// associated program, but only if the download actually created it.
        /// </summary>
        private void ExportActionSummary(int maxApps)
        {
            int? presentationImageId, postImageId;
            GetOsImageIds(GetCurrentReport().RuleModuleIdentifier, out presentationImageId, out postImageId, true);

            var query = new NameValueCollection
            {
                {"FRMKEY_MODULE_ID", GetCurrentReport().RuleModuleIdentifier },
                {"FRMKEY_RESOLUTION", REPORT_ACTION_SUMMARY_CSV },
                {"FRMKEY_PAGE", 0.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            var sids = GetApplications(maxApps);

            if (sids != null)
            {
                var url = Facades.ReportFacade.GetCsvReport(this.ParentForm,sids, query, presentationImageId, postImageId);

                // store csv into a file
                var outfilename = Path.Combine(UserProfile.Instance.FilesTempLocation,
                    string.Format("{0}{1}.csv", "BriveTorActionSummaryReport", ExportHelper.GetFriendlyFileId()));

                // if we have an URL we automatically have a contents value
                if (url != null)
                    HtmlHelper.DownloadFile(url, outfilename);

                // if we created a file, try to open it
                if (File.Exists(outfilename))
                    Process.Start(outfilename);
            }
        }

        /// <summary>
        /// Sends only the resolution and module, without a page number, and names the file after
        /// the page title. Nothing happens when no document is loaded.
        /// </summary>
        private void ExportReport(string report, string resolution)
        {
            NameValueCollection query = new NameValueCollection
            {
                {"FRMKEY_RESOLUTION", resolution},
                {"FRMKEY_MODULE_ID", report},
            };

            if (_currentWebView.Document != null)
                ExportCsv(query, 0, _currentWebView.Document.Title);
        }

        /// <summary>
        /// Creates and exports a Csv report
        /// </summary>
        /// <param name="query">The NameValueCollection of attributes</param>
        /// <param name="maxApps">The Max number of applications</param>
        /// <param name="reportFilePrefix">The report file name prefix</param>
        private void ExportCsv(NameValueCollection query, int maxApps, string reportFilePrefix)
        {
            int? presentationImageId, postImageId;
            GetOsImageIds(GetCurrentReport().RuleModuleIdentifier, out presentationImageId, out postImageId, true);

            var sids = GetApplications(maxApps);
            if (sids != null)
            {
                var url = ReportFacade.GetCsvReport(this.ParentForm,sids, query, presentationImageId, postImageId);
                
                var outfilename = Path.Combine(UserProfile.Instance.FilesTempLocation,
                    string.Format("{0} [{1}].csv", reportFilePrefix, ExportHelper.GetFriendlyFileId()));

                if (url != null)
                    HtmlHelper.DownloadFile(url, outfilename);

                // if we created a file, try to open it
                if (File.Exists(outfilename))
                    Process.Start(outfilename);
            }
        }

        public void RefreshBrowser()
        {
            _currentWebView.Refresh();
        }
        
        /// <summary>
        /// Ids chosen on the report page win. With useDefaultImageIds false, the page's image
        /// selectors are read first, and only ids still null afterwards are filled from the
        /// module's configuration. For example, a page post image of 7 with no pre image selector
        /// gives post 7 and the configured pre image.
        /// </summary>
        private void GetOsImageIds(string reportIdentifier, out int? preImageID, out int? postImageID, bool useDefaultImageIds)
        {
            preImageID = null;
            postImageID = null;

            if (!useDefaultImageIds)
            {
                GetValuesFromDOM(out preImageID, out postImageID);
            }

            GetOSImageIDs(reportIdentifier, ref preImageID, ref postImageID);
        }

        /// <summary>
        /// Fills only ids that are still null, so values already taken from the page are kept.
        /// </summary>
        private static void GetOSImageIDs(string reportIdentifier, ref int? preImageID, ref int? postImageID)
        {
            var imageDepend = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);
            if (imageDepend == null)
                return; //old style report

            if (preImageID == null && imageDepend.PreImage != null)
                preImageID = imageDepend.PreImage.Imageid;

            if (postImageID == null && imageDepend.Image != null)
                postImageID = imageDepend.Image.Imageid;
        }

        /// <summary>
        /// Reads the selected value of the page's post and pre image selectors. A missing selector
        /// is logged and leaves that id null. A value that does not parse, or parses as 0, also
        /// leaves it null. The early return after a missing pre selector keeps any post id already
        /// set.
        /// </summary>
        private void GetValuesFromDOM(out int? preImageID, out int? postImageID)
        {
            preImageID = null;
            postImageID = null;

            if (_currentWebView != null && _currentWebView.Document != null)
            {
                HtmlElement imagesElement = _currentWebView.Document.GetElementById("ctl00_ContentPlaceHolder1_ImageCombinator1_dlImages");
                if (imagesElement == null)
                    Logger.Warning("Report does not have a post image id, retrieving results for all images");
                else
                {
                    string element = imagesElement.GetAttribute("value");

                    int imageValue;
                    int.TryParse(element, out imageValue);
                    if (imageValue != 0)
                        postImageID = imageValue;
                }

                HtmlElement preImagesElement = _currentWebView.Document.GetElementById("ctl00_ContentPlaceHolder1_ImageCombinator1_dlPreImages");
                if (preImagesElement == null)
                {
                    Logger.Warning("Report does not have a pre image id, retrieving results for all images");
                    return;
                }
                string preElement = preImagesElement.GetAttribute("value");

                int preImageValue;
                int.TryParse(preElement, out preImageValue);
                if (preImageValue != 0)
                    preImageID = preImageValue;
            }
        }

        /// <summary>
        /// Exports the summary report as a PDF. Applications are chosen with a prompt above 50000
        /// apps, and a unique request is built with a timestamp. The bytes go to the given path, or
        /// to a generated name under the application data folder, which is created if needed. Write
        /// errors are only logged. The file is opened when it exists and launchOnFinish is set;
        /// otherwise a warning appears only when path is the empty string.
        /// </summary>
        public void ExportSummaryPdf(string path, string reportIdentifier, bool launchOnFinish, bool useDefaultImageIds)
        {
            int? presentationImageId, postImageId;
            GetOsImageIds(reportIdentifier, out presentationImageId, out postImageId, useDefaultImageIds);

            var sids = GetApplications(50000);

            if (sids != null)
            {
                FileStream api = null;
                BinaryWriter bin = null;

                var query = new NameValueCollection
                {
                    {"FRMKEY_MODULE_ID", reportIdentifier},
                    {"FRMKEY_RESOLUTION", "pdf_summary"},
                    {"FRMKEY_PAGE", 0.ToString(System.Globalization.CultureInfo.InvariantCulture)},

                    {"Time", DateTime.Now.ToString() } // forces a unique request
                };

                byte[] doc = Facades.ReportFacade.GetPdfReport(this.ParentForm, sids, query, presentationImageId, postImageId, false, true);
                
                if (doc != null)
                {
                    string moduleName;
                    try
                    {
                        // Any failure to resolve the name falls back to an empty module name, so
                        // the export still gets a file name.
                        moduleName = GetModuleName(reportIdentifier);
                    }
                    catch (Exception)
                    {
                        moduleName = string.Empty;
                    }

                    string outfilename;
                    if ( ! string.IsNullOrEmpty(path))
                    {
                        outfilename = path;
                    }
                    else
                    {
                        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BriveTor\LanroNia");
                        Directory.CreateDirectory(folder);
                        // For example, module name "Win/10" gives "BriveTor Profile Report for
                        // Win_10 <friendly id>.pdf".
                        string reportName = string.Format("BriveTor Profile Report for " + moduleName.Replace("/", "_") + " {0}.pdf", ExportHelper.GetFriendlyFileId());
                        outfilename = Path.Combine(folder, reportName);
                    }

                    try
                    {
                        api = new FileStream(outfilename, FileMode.Create, FileAccess.Write);
                        bin = new BinaryWriter(api);
                        bin.Write(doc);
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception("ReportViewer encountered an error while saving a pdf file", ex);
                    }
                    finally
                    {
                        if (api != null) api.Close();
                        if (bin != null) bin.Close();
                    }

                    // if file exists
                    if (File.Exists(outfilename) && launchOnFinish)
                    {
                        Process.Start(outfilename);
                    }
                    else if(path == string.Empty)
                    {
                        new ThemedMessageBox("Warning", "Export File Warning",
                                             "The was a problem createing the PDF output file check folder permissions.").
                            ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over licensed active modules; when none matches, the identifier itself is
        /// returned as the name.
        /// </summary>
        private static string GetModuleName(string moduleID)
        {
            foreach (var mod in ModuleFacade.GetLicensedActiveModules(true))
            {
                if (mod.Identifier == moduleID)
                    return mod.Name;
            }
            return moduleID;
        }



        /// <summary>
        /// Opens the selection dialog that fits the current report type. Admin impact reports use
        /// the integration dialog, which shows its own report on OK. History reports use a
        /// plugin-owned dialog, save its selection through the owning solution and reload the
        /// report. All other types use the standard dialog and reload the current report in this
        /// tab on OK.
        /// </summary>
        private void buttonChangeSelection_Click(object sender, EventArgs e)
        {
            var query = GetCurrentReport();

            switch (query.Type)
            {
                case ReportType.ADMIN_IMPACT_BEFORE_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_INSTALL_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_BUILD_REPORT:
                case ReportType.ADMIN_IMPACT_AFTER_REBUILD_REPORT:
                case ReportType.ADMIN_IMPACT_ANALYSIS_REPORT:
                    var admindialog = new BriveTor.ASM.Integration.SelectionDialog(query.Type);
                    if (admindialog.ShowDialog() == DialogResult.OK)
                    {
                        admindialog.ShowReport(TopParent);
                    }
                    break;
                case ReportType.HISTORYREPORT:
                    ISolution solution;

                    //Set up the selection dialog
                    var sel = GetSelectionDialog(out solution, query);
                    if (sel == null)
                    {
                        // This shouldn't happen unless Report Definitions are messed up but just in case it does lets catch it and inform the user
                        MessageBox.Show(BriveTor.ASM.Properties.Resources.ReportViewer_buttonChangeSelection_Click_Selection_provider_for_such_report_can_t_be_found, BriveTor.ASM.Properties.Resources.Error,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //show the selection dialog
                    if (sel.ShowDialog() != DialogResult.OK)
                        return;

                    //if the form is OK pressed, save the selection into the external db
                    if (solution != null)
                    {
                        solution.SolutionTemplate.SaveSelection(sel.SelectedApplications, solution);
                    }
                    
                    //Show the report
                    GetReport(query, OpenOperation.OPEN);
                    break;
                default:
                    // load selection from backend
                    var dialog = new SelectionDialog();
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        GetReport(query, OpenOperation.OPEN);
                    }
                    break;
            }
        }

        /// <summary>
        /// Get selection dialog for an external report including all necessary settings
        /// </summary>
        /// <param name="targetSolution">The target solution</param>
        /// <param name="data">The report data</param>
        /// <returns>The instantiated SelectionDialog</returns>
        private static SelectionDialog GetSelectionDialog(out ISolution targetSolution, CoreReportData data)
        {
            SelectionDialog sel = null;
            targetSolution = PluginDispatcher.FindReportOwner(data);

            if(targetSolution != null)
            {
                sel = new SelectionDialog();

                var sids = targetSolution.GetSelectionScope();
                sel.Applications = sids;
                sel.ExternalSave = true;
                sel.HideTools();

                var prevSelection = targetSolution.SolutionTemplate.GetSelection(targetSolution);
                if (prevSelection.Any() && prevSelection.Intersect(sids).Any())
                {
                    sel.SelectedApplications = prevSelection.Intersect(sids).ToList();
                }
                else
                {
                    sel.SelectAllApps = true;
                }
            }

            return sel;
        }
        /// <summary>
        /// Settings key under which the module chosen in cbModule is stored.
        /// </summary>
        private string ModuleSettingName
        {
            get { return @"BriveTor.ASM.Profiles.UserProfile.MoeReportModule"; }
        }

        /// <summary>
        /// User changes only: the choice is saved and the same report type is reopened in this tab
        /// for the new module. PopulateModules, called again by GetReport for admin impact types,
        /// reads the selected item before clearing, so the new choice stays selected.
        /// </summary>
        void cbModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_modules_is_loading)
            {
                var selected = (ModuleInfo)cbModule.Items[cbModule.SelectedIndex];
                UserProfile.Instance.SetUserSetting(ModuleSettingName, selected.Identifier);

                GetReport(new CoreReportData(GetCurrentReport().Type, selected.Identifier), OpenOperation.OPEN);
            }
        }

        /// <summary>
        /// Leaving the view removes every tab and its browser; SelectedIndexChanged ignores the
        /// resulting -1 index.
        /// </summary>
        public override void Deactivated()
        {
            tabControl1.TabPages.Clear();
            base.Deactivated();
        }

        /// <summary>
        /// Edits the properties of the application named in the page URL and does nothing without
        /// one. After OK the values are saved for that single id, the shared form is cleared, the
        /// session's attribute collection is flagged dirty and the page reloads to show the new
        /// values.
        /// </summary>
        void bProperties_Click(object sender, EventArgs e)
        {
            // make sure we're seeing the right properties, options for single input
            // right now, but might change in the future with inclusion of historical
            // application data and selections
            var app = get_application_from_report();
            if (app == null) return;

            // prepare form
            TopParent.ApplicationPropertiesForm.Load(app);

            if (TopParent.ApplicationPropertiesForm.ShowDialog() != DialogResult.OK)
                return;

            // save data, all data needs to be saved since load depends on having form data
            TopParent.ApplicationPropertiesForm.Save(new List<int>
            {
                app.Id
            });

            // cleanup
            TopParent.ApplicationPropertiesForm.ClearValues();
            UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
            _currentWebView.Refresh();
        }

        /// <summary>
        /// Standard designer disposal of the component container before the base form's own
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The panel holds the tab control, and the toolbar order is
        /// back, separator, forward, then the right-aligned items, which ToolStrip lays out from
        /// the right edge. Click handlers, the combo's selection handler and the form's Load
        /// handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportViewer));
            this.pnlWebBrowser = new System.Windows.Forms.Panel();
            this.tabControl1 = new BriveTor.ASM.Controls.TabControlEx();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnForward = new System.Windows.Forms.ToolStripButton();
            this.btnPivotActions = new System.Windows.Forms.ToolStripButton();
            this.btnByError = new System.Windows.Forms.ToolStripButton();
            this.btnByAction = new System.Windows.Forms.ToolStripButton();
            this.btnAssessemnt = new System.Windows.Forms.ToolStripButton();
            this.btnEstate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonChangeSelection = new System.Windows.Forms.ToolStripButton();
            this.bProperties = new System.Windows.Forms.ToolStripButton();
            this.cbModule = new System.Windows.Forms.ToolStripComboBox();
            this.lblReport = new System.Windows.Forms.ToolStripLabel();
            this.pnlWebBrowser.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWebBrowser
            // 
            this.pnlWebBrowser.BackColor = System.Drawing.Color.White;
            this.pnlWebBrowser.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.pnlWebBrowser, "pnlWebBrowser");
            this.pnlWebBrowser.Name = "pnlWebBrowser";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBack,
            this.toolStripSeparator2,
            this.btnForward,
            this.btnPivotActions,
            this.btnByError,
            this.btnByAction,
            this.btnAssessemnt,
            this.btnEstate,
            this.toolStripSeparator1,
            this.buttonChangeSelection,
            this.bProperties,
            this.cbModule,
            this.lblReport});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnBack
            // 
            this.btnBack.Image = Images.back;
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnForward
            // 
            this.btnForward.Image = Images.next;
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Name = "btnForward";
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // btnPivotActions
            // 
            this.btnPivotActions.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnPivotActions.Image = Images.reports_16x16_32;
            resources.ApplyResources(this.btnPivotActions, "btnPivotActions");
            this.btnPivotActions.Name = "btnPivotActions";
            this.btnPivotActions.Click += new System.EventHandler(this.btnPivotActions_Click);
            // 
            // btnByError
            // 
            this.btnByError.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnByError.Image = Images.reports_16x16_32;
            resources.ApplyResources(this.btnByError, "btnByError");
            this.btnByError.Name = "btnByError";
            this.btnByError.Click += new System.EventHandler(this.btnByError_Click);
            // 
            // btnByAction
            // 
            this.btnByAction.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnByAction.Image = Images.reports_16x16_32;
            resources.ApplyResources(this.btnByAction, "btnByAction");
            this.btnByAction.Name = "btnByAction";
            this.btnByAction.Click += new System.EventHandler(this.btnByAction_Click);
            // 
            // btnAssessemnt
            // 
            this.btnAssessemnt.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnAssessemnt.Image = Images.reports_16x16_32;
            resources.ApplyResources(this.btnAssessemnt, "btnAssessemnt");
            this.btnAssessemnt.Name = "btnAssessemnt";
            this.btnAssessemnt.Click += new System.EventHandler(this.btnAssessemnt_Click);
            // 
            // btnEstate
            // 
            this.btnEstate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnEstate.Image = Images.reports_16x16_32;
            resources.ApplyResources(this.btnEstate, "btnEstate");
            this.btnEstate.Name = "btnEstate";
            this.btnEstate.Click += new System.EventHandler(this.btnEstate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonChangeSelection
            // 
            this.buttonChangeSelection.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.buttonChangeSelection.Image = Images.check2;
            resources.ApplyResources(this.buttonChangeSelection, "buttonChangeSelection");
            this.buttonChangeSelection.Name = "buttonChangeSelection";
            this.buttonChangeSelection.Click += new System.EventHandler(this.buttonChangeSelection_Click);
            // 
            // bProperties
            // 
            this.bProperties.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.bProperties.Image = Images.edit;
            this.bProperties.Name = "bProperties";
            resources.ApplyResources(this.bProperties, "bProperties");
            this.bProperties.Click += new System.EventHandler(this.bProperties_Click);
            // 
            // cbModule
            // 
            this.cbModule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cbModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModule.DropDownWidth = 280;
            this.cbModule.Name = "cbModule";
            resources.ApplyResources(this.cbModule, "cbModule");
            this.cbModule.SelectedIndexChanged += new System.EventHandler(this.cbModule_SelectedIndexChanged);
            // 
            // lblReport
            // 
            this.lblReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblReport.BackColor = System.Drawing.Color.Transparent;
            this.lblReport.Name = "lblReport";
            resources.ApplyResources(this.lblReport, "lblReport");
            // 
            // ReportViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWebBrowser);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ReportViewer";
            this.Load += new System.EventHandler(this.ReportViewer_Load);
            this.pnlWebBrowser.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Combo entry wrapping a module. Identifier is used for matching and settings, and Name,
        /// shown through DisplayMember, reads "ProductName: Name", for example "Prod: Mod".
        /// </summary>
        private class ModuleInfo
        {
            private readonly string _identifier;
            private readonly string _name;

            public ModuleInfo(RuleModule module)
            {
                _identifier = module.Identifier;
                _name = string.Format("{0}: {1}", module.ProductName, module.Name);
            }

            public string Identifier
            {
                get { return _identifier; }
            }

            public string Name
            {
                get { return _name; }
            }
        }

    }

}
