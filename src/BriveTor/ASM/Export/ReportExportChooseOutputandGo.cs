/*
 * Runs the last page of a report-export wizard: the user picks an output folder, and the page
 * writes the chosen reports to disk as MHT, CSV or PDF files. DoExport checks the folder, saves it
 * as a setting, locks the host wizard's buttons through the events, and starts backgroundExporter.
 * The worker builds a flat list of ReportInfo entries, reports their count, and then exports each
 * one. It posts every entry (and any failure) back through ReportProgress, so the labels, progress
 * bar, error count and log file change only on the UI thread. Each entry goes to a folder chosen
 * by PathFor, and ExportReport dispatches it by format to the PDF, CSV or MHT routine. Those
 * routines look up OS image ids, call the report web services, and write the result.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using System.Linq;

using IO = System.IO.Path;

namespace BriveTor.ASM.Export
{
    public class ReportExportChooseOutputandGo : UserControl, IWizardPage
    {
       
        /// <summary>
        /// Raised with true when an export starts and false when it finishes, so the hosting wizard
        /// can enable or disable its Cancel button.
        /// </summary>
        public delegate void CancelButtonState(bool enabled);

        public event ReportExportChooseOutputandGo.CancelButtonState OnCancelButtonState;

        /// <summary>
        /// Raised with false at export start and true at finish, so the wizard's Next button is
        /// usable only when no export is running.
        /// </summary>
        public delegate void NextButtonState(bool enabled);

        public event ReportExportChooseOutputandGo.NextButtonState OnNextButtonState;

        /// <summary>
        /// Raised with false both at start and at finish, so Back stays disabled once an export has
        /// been run from this page.
        /// </summary>
        public delegate void BackButtonState(bool enabled);

        public event ReportExportChooseOutputandGo.BackButtonState OnBackButtonState;

        /// <summary>
        /// Raised once from FinishBatchExport after the worker completes, telling the wizard to
        /// switch into its finished state.
        /// </summary>
        public delegate void SetFinishState();

        public event ReportExportChooseOutputandGo.SetFinishState OnSetFinishState;
        
        
        /// <summary>
        /// Snapshot of the modules being exported, replaced at the start of each DoExport;
        /// GetModuleName searches it to turn a module identifier into a display name.
        /// </summary>
        private List<RuleModule> _ruleModules = new List<RuleModule>();
 
        /// <summary>
        /// Values sent as FRMKEY_RESOLUTION by ExportCSVtoPath; the issue/action choice between
        /// them is driven by the is_issue_export flag.
        /// </summary>
        const string REPORT_SUMMARY_CSV = "app_group_summary_csv";
        const string REPORT_ISSUE_DETAIL_CSV = "app_detail_csv";
        const string REPORT_ACTION_DETAIL_CSV = "action_detail_csv";
        const string REPORT_ACTION_SUMMARY_CSV = "action_summary_csv";


        private ReportExtractorPassdata _passdata;
        private ReportViewer _rpt;
        /// <summary>
        /// Log file shared by every export run; entries are appended, so older runs stay in the
        /// file. The path is built when the control is constructed, and Path.Combine throws if TEMP
        /// is not set.
        /// </summary>
        private string _strlogfile = Path.Combine(System.Environment.GetEnvironmentVariable("TEMP"), "BriveTorReportExport.log");
        /// <summary>
        /// Count of failed report entries in the current run; reset in DoExport and incremented
        /// only in the ProgressChanged handler, which runs on the UI thread.
        /// </summary>
        private int _numerrors;
        /// <summary>
        /// Passed by ref to LicensingFacade.ReadUses on every run, so whatever value that call
        /// stores here carries over to the next export.
        /// </summary>
        private string _lastLicenseHash = string.Empty;
        
        /// <summary>
        /// Maps a report level to the display name shown in lblLevel; filled once by PopulateLookup
        /// from the constructor.
        /// </summary>
        Dictionary<BriveTor.ASM.Common.ReportType, string> _rep_lookup = new Dictionary<ReportType, string>();

        private IContainer components;
        private Label lblWelcome;
        private Label label1;
        private TextBox txFolder;
        private Button btnSelectFolder;
        private GroupBox groupBox1;
        private Label lblFormat;
        private Label lblApplication;
        private Label lblReport;
        private ProgressBar progUpdate;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label lblLevel;
        private Label label6;
        private Label lblError;
        private Label lblNumErrors;
        private LinkLabel lnkViewLog;
        private BackgroundWorker backgroundExporter;
        private Label lblText;

        /// <summary>
        /// One unit of export work, passed as the BackgroundWorker user state. The Application
        /// fields are set only for remediation entries, and Exception is set only after that
        /// entry's export has thrown.
        /// </summary>
        private class ReportInfo
        {
            public ReportType ReportType { get; set; }
            public RuleModule Module { get; set; }
            public string Application { get; set; }
            public int? ApplicationId { get; set; }
            public string ApplicationVersion { get; set; }
            public string Path { get; set; }
            public ExportType ExportType { get; set; }
            public Exception Exception { get; set; }
        }

        /// <summary>
        /// Restores the last used output folder from user settings and builds the level-name
        /// lookup; the passdata object is kept and handed to the worker later.
        /// </summary>
        public ReportExportChooseOutputandGo(ReportExtractorPassdata passdata, ReportViewer form)
        {
            InitializeComponent();
            _passdata = passdata;
            _rpt = form;
            txFolder.Text = Properties.Settings.Default.RepExport_Output_Folder;

            PopulateLookup();
        }

        /// <summary>
        /// Navigation is never blocked by this page; the export itself is started separately
        /// through DoExport.
        /// </summary>
        public bool Next()
        {
            return true;
        }

        public bool Previous()
        {
            return true;
        }

        public void Undo()
        {
        }

        /// <summary>
        /// The dialog opens at the current folder text; the text box changes only when the user
        /// confirms with OK.
        /// </summary>
        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.SelectedPath = txFolder.Text;
            folderDialog.ShowNewFolderButton = true;

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txFolder.Text = folderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Prefixes each line with the local time. Any exception from opening or writing the file
        /// is swallowed, so a log problem never interrupts an export.
        /// </summary>
        public void AppendToLogFile(string strText)
        {
            try
            {
                using (StreamWriter streamWriter = File.AppendText(_strlogfile))
                {
                    streamWriter.WriteLine(DateTime.Now + ": " + strText);
                    streamWriter.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends Overview, ActionView and IssueView straight to the report service as a CSV
        /// download; every other level goes to the licensed detail CSV path in ExportCSVtoPath.
        /// </summary>
        private void SafeExportCSV(string folder, string filename, string reportIdentifier, ReportType level, int selectionId)
        {
            if (level == ReportType.Overview || level == ReportType.ActionView || level == ReportType.IssueView)
            {
                var reportDependency = default(ModuleImageConfiguration);
                // Overview uses the representative module registered for its level; the other two
                // levels switch to the entry's own module identifier below.
                var moduleId = ReportHelper.ReportRepresentatives[level].Identifier;
                int? preImageId = default(int?);
                int? postImageId = default(int?);

                // Image dependencies are looked up only for module-level views; for Overview both
                // image ids stay null in the request.
                if (level != ReportType.Overview)
                {
                    reportDependency = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);
                    moduleId = reportIdentifier;

                    if (reportDependency != null)
                    {
                        if (reportDependency.Image != null)
                            postImageId = reportDependency.Image.Imageid;

                        if (reportDependency.PreImage != null)
                            preImageId = reportDependency.PreImage.Imageid;
                    }
                }

                var data = new CoreReportData(level, moduleId);
                // The request is the normal report URL built from the web service base address,
                // with the current session attached and no customisation value.
                var pathAndQuery = WebServiceFactory.WebServicesBaseUrl + ReportHelper.BuildReportRequest(
                    data,
                    postImageId,
                    preImageId,
                    UserProfile.Instance.Session,
                    string.Empty,
                    null);

                var uri = new UriExt(pathAndQuery);

                // The export type and selection id are written into the query after the URL is
                // built, so the service returns CSV text for the chosen selection rather than a
                // page.
                uri.UpdateQueryPair("FRMKEY_EXPORT_TYPE", ExportType.Csv);
                uri.UpdateQueryPair("FRMKEY_SELECTION", selectionId);

                var htmlAsString = HtmlHelper.DownloadString(uri.Url);
                // The downloaded text is written as UTF-8 under the folder with the name built in
                // ExportReport; an existing file with that name is replaced.
                System.IO.File.WriteAllText(IO.Combine(folder, filename), htmlAsString, Encoding.UTF8);

                return;
            }

            // Only RemediationIssuesView selects the issue resolutions; RemediationActionsView and
            // any other level fall through to the action ones.
            bool is_summary = false;
            bool is_issue_export = false;
            is_issue_export = level == ReportType.RemediationIssuesView;
            ExportCSVtoPath(folder, filename, is_issue_export, is_summary, reportIdentifier);
        }
        
        /// <summary>
        /// Exports a csv file to the path specified
        /// </summary>
        private void ExportCSVtoPath(string folder, string filename, bool is_issue_export, bool is_summary, string reportIdentifier)
        {
            // Creates the folder if it is missing and does nothing if it already exists.
            Directory.CreateDirectory(folder);
            
            var query = new NameValueCollection();

            query.Add("FRMKEY_MODULE_ID", reportIdentifier);
            
            if (is_summary)
            {
                if (reportIdentifier == "overview_summary")
                {
                    query.Add("FRMKEY_RESOLUTION", "overview");
                }
                else
                {
                    query.Add("FRMKEY_RESOLUTION", is_issue_export ? REPORT_SUMMARY_CSV : REPORT_ACTION_SUMMARY_CSV);
                }

                ExportCsvRaw(query, 0, filename, reportIdentifier);
            }
            else
            { 
                // Example: a RemediationIssuesView entry sends FRMKEY_RESOLUTION=app_detail_csv,
                // and a RemediationActionsView entry sends action_detail_csv.
                query.Add("FRMKEY_RESOLUTION", is_issue_export ? REPORT_ISSUE_DETAIL_CSV : REPORT_ACTION_DETAIL_CSV);

                // When the current session module is not licensed, no file is written and no error
                // is reported for this entry.
                if (UserProfile.Instance.SessionData.CurrentModule.Licensed)
                    ExportCsvRaw(query, 0, filename, reportIdentifier);
            }
        }

        /// <summary>
        /// Export csv
        /// </summary>
        private void ExportCsvRaw(NameValueCollection query, int maxApps, String destinationFile, string reportIdentifier)
        {
            var preImageId = default(int?);
            var postImageId = default(int?);

            // Resolves the pre and post image ids for the module before the applications are
            // chosen.
            GetOsImageIds(reportIdentifier, out preImageId, out postImageId);

            // A null list means the user declined or no applications exist; the export then ends
            // quietly with no file.
            var appIdsToExport = GetApplications(maxApps);
            if (appIdsToExport == null)
                return;

            // The facade returns the location of the generated CSV; when it returns null, nothing
            // is downloaded.
            var downloadUri = ReportFacade.GetCsvReport(ParentForm, appIdsToExport, query, preImageId, postImageId);

            if (null != downloadUri)
                HtmlHelper.DownloadFileAsync(downloadUri, destinationFile);
        }
        
        /// <summary>
        /// Picks the application ids for a report. Explicitly selected applications always win;
        /// otherwise the list comes from all applications, and prompts may appear along the way.
        /// Returns null whenever no list is settled on.
        /// </summary>
        private List<int> GetApplications(int maxApps)
        {
            List<int> result = null;
            var selection = UserFacade.GetSelection(Selection.Applications);
            // The current application selection is copied as is, without applying the maxApps
            // limit.
            if (selection.Any())

            {
                result = new List<int>(selection);
            }
            else
            {
                bool cancelled;
                var apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, false, "reportviewer", out cancelled);
              
                if (apps != null && apps.Length > 0)
                {
                    // maxApps 0 means no limit and never prompts. Example: with maxApps 50000 and
                    // 120 applications, the count is below the limit, so all 120 ids are returned
                    // without asking.
                    if (maxApps != 0 && apps.Length > maxApps)
                    {
                        var rs = MessageBox.Show(string.Format("There are no selected applications, would you like to create a report for all existing {0} applications?", apps.Length), "Applications Selection", MessageBoxButtons.YesNo);

                        // Yes exports every application; No switches the parent view to the
                        // application list and leaves the result null.
                        if (rs == DialogResult.Yes)
                        {
                            result = apps.Select(app => app.Id).ToList();
                        }
                        else
                        {
                            (Parent as ASMParent).SwitchView(typeof (ApplicationForm), false);
                        }
                    }
                    else
                    {
                        result = apps.Select(app => app.Id).ToList();
                    }
                }
                else
                {
                    // Reached when the GUI query returned nothing; this second query decides
                    // between the "no applications" warning and the stale-report prompt.
                    cancelled = false;
                    apps = ApplicationFacade.GetAllApplications("relationship1", ref cancelled);

                    if (apps.Length == 0)
                    {
                        new ThemedMessageBox(
                            "Warning",
                            "Export",
                            "There are no applications imported").ShowDialog();
                    }

                    else
                    {
                        var dlgResult = new ThemedMessageBox(
                            "Warning",
                            "Export",
                            "There are no selected applications and the current report is Stale, would you like to create a report for all existing applications",
                            true).ShowDialog();

                        // Only OK builds a list, and then only from the stale analysed
                        // applications; any other answer leaves the result null.
                        if (dlgResult == DialogResult.OK)

                        {

                            var staleApps = ApplicationFacade.GetAllStaleAnalysedApplicationsWithGui(ParentForm, false, "reportviewerstale", ref cancelled);

                            result = staleApps.Select(app => app.Id).ToList();

                        }

                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Resets both ids to null first so the ref helper always fills them fresh from the
        /// module's image dependencies.
        /// </summary>
        private static void GetOsImageIds(string reportIdentifier, out int? preImageID, out int? postImageID)
        {
            preImageID = default(int?);
            postImageID = default(int?);

            GetOSImageIDs(reportIdentifier, ref preImageID, ref postImageID);
        }

        private static void GetOSImageIDs(string reportIdentifier, ref int? preImageID, ref int? postImageID)
        {
            var reportDependency = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);

            if (reportDependency == null)
                return;

            // Each id is filled only while it is still null, so values a caller already set are
            // kept.
            if (!preImageID.HasValue)
                if (reportDependency.PreImage != null)
                    preImageID = reportDependency.PreImage.Imageid;

            if (!postImageID.HasValue)
                if (reportDependency.Image != null)
                    postImageID = reportDependency.Image.Imageid;
        }
        
        /// <summary>
        /// Returns the caption to give to a pdf export
        /// </summary>
        private string GetModuleName(string moduleID)
        {
            // Linear search by identifier; if no module matches, the identifier itself is returned
            // as the caption.
            foreach (RuleModule rm in _ruleModules)
                if (((DefaultEntityBase)rm).Identifier== moduleID)
                    return ((DefaultEntityBase) rm).Name;
            return moduleID;
        }

        /// <summary>
        /// Exports a pdf file to the specified path
        /// </summary>
        private void ExportSummaryPdf(string path, string reportIdentifier, int selectionId)
        {
            var preImageId = default(int?);
            var postImageId = default(int?);

            GetOsImageIds(reportIdentifier, out preImageId, out postImageId);

            // Need to export all since we need totals in here (we could send them
            // but the API would have to be improved...
            var appIdsToExport = GetApplications(50000);
            // A null list means the user declined or there is nothing to export, so no PDF is
            // written.
            if (appIdsToExport == null)
                return;

            // Asks for the summary PDF rendering, starting at page 0, for the same selection used
            // by the other formats.
            var query = new NameValueCollection
            {
                {"FRMKEY_MODULE_ID", reportIdentifier},
                {"FRMKEY_RESOLUTION", "pdf_summary"},
                {"FRMKEY_PAGE", 0.ToString()},
                {"FRMKEY_SELECTION", selectionId.ToString()},
                //Do not Delete! - Added a different time parameter because of the wv2 cache type which is based on
                //a NameValueCollection - see GetOrAddWebResponse in WebServices.cs
                // when not adding as parameter, the url on NameValueCollection is identical for overview and Summary and the page for both are identical - meaning we're  seeing a sumamry on an overview ot vice versa
                {"Time", DateTime.Now.ToString()}
            };



            // A null result means no PDF content came back; the method then returns without
            // creating a file.
            var pdf = ReportFacade.GetPdfReport(ParentForm, appIdsToExport, query, preImageId, postImageId, false, true);

            if (pdf == null)
                return;

            string friendlyModuleName= string.Empty;
            try
            {
                friendlyModuleName = GetModuleName(reportIdentifier);
            }
            catch (Exception)
            { //in case we couldnt find a matching name from module ID , we set the friendly name as empty and wont display it
                friendlyModuleName = string.Empty;
            }

            string filepath;
            // A non-empty path, as passed from ExportReport, is used exactly. Only an empty path
            // falls back to a generated name under the roaming application data folder.
            if (!string.IsNullOrEmpty(path))
                filepath = path;
            else
            {
                var myFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                            "BriveTor\\LanroNia");
                Directory.CreateDirectory(myFolder);

                // Slashes in the module name become underscores so the name does not create
                // subfolders; the friendly file id keeps repeated exports from colliding.
                var mySummary = string.Format("BriveTor Profile Report for " + friendlyModuleName.Replace("/","_") + " {0}.pdf",
                                              ExportHelper.GetFriendlyFileId());

                filepath = Path.Combine(myFolder, mySummary);
            }
            
            FileStream fs = null;
            BinaryWriter sw = null;
            try
            {
                // FileMode.Create replaces any existing file at the path; a failure is logged and
                // rethrown so the worker records it against this entry.
                fs = new FileStream(filepath, FileMode.Create, FileAccess.Write);
                sw = new BinaryWriter(fs);
                sw.Write(pdf);
            }
            catch (Exception ex)
            {
                Logger.Exception("ReportViewer encountered an error while saving a pdf file", ex);
                throw;
            }
            finally
            {
                if (fs != null)
                    fs.Close();

                if (sw != null)
                    sw.Close();
            }

            // A missing file is logged only when the fallback name was used; with an explicit
            // path, a failure shows up as an exception instead.
            if (!File.Exists(filepath) && path == string.Empty)
                AppendToLogFile("The was a problem creating the PDF output file check folder permissions.");
        }

        public static string CleanFileString(string input)
        {
            if (input == null)
                return string.Empty;

            var fileName = input;

            // Every character that is invalid in a file name becomes an underscore. Example:
            // "Suite: A/B" becomes "Suite_ A_B" on Windows.
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }

            return fileName;
        }

        private void IncreaseProgressBar()
        {
            // The bar stops at Maximum, so extra calls do nothing. Example: Maximum 4 and Value 3
            // moves to 4 with "Exporting 4/4"; a fifth call changes nothing.
            if (progUpdate.Value < progUpdate.Maximum)
            {
                progUpdate.Value += 1;
                lblText.Text = "Exporting " + progUpdate.Value.ToString() + "/" + progUpdate.Maximum.ToString();
            }
        }

        public void DoExport()
        {
            // Refreshes the module cache before the folder checks, so GetModuleName in the worker
            // sees the modules of this run.
            UpdateReportModulesCache(_passdata.Modules);

            //check folder structure
            if (txFolder.Text == "")
            {
                // An empty folder or one that does not exist stops the export before any setting,
                // log entry or worker call.
                MessageBox.Show(Properties.Resources.strMsgBoxSelectFolder, Properties.Resources.strMsgBoxSelectFolderTitle);
                return;
            }
            if (!Directory.Exists(txFolder.Text))
            {
                MessageBox.Show(Properties.Resources.strMsgBoxInvalidPath, Properties.Resources.strMsgBoxInvalidPathTitle);
                return;
            }
            
            // The folder is stored in the shared passdata that the worker reads, and saved as the
            // default for the next session.
            _passdata.BatchExportDir = txFolder.Text;
            Properties.Settings.Default.RepExport_Output_Folder = txFolder.Text;
            Properties.Settings.Default.Save();

            //Disable controls
            if (OnCancelButtonState != null)
            {
                // Cancel is enabled and navigation disabled while the worker runs;
                // FinishBatchExport reverses this.
                OnCancelButtonState(true);
                OnNextButtonState(false);
                OnBackButtonState(false);
            }
            AppendToLogFile("Report Export started at: " + DateTime.Now.ToString());
            AppendToLogFile("----------------------------------------------------------------------------");
            AppendToLogFile("");
            lblError.Text = "";
            lblText.Text = "Initializing...";
            // Reset before the worker starts, because the ProgressChanged handler counts failures
            // into this field.
            _numerrors = 0;

            // BackgroundWorker throws InvalidOperationException if it is already running, so a
            // second DoExport during an export fails at this point.
            backgroundExporter.RunWorkerAsync(_passdata);
        }

        private void UpdateReportModulesCache(IEnumerable<RuleModule> modules)
        {
            // Materialises the module sequence so later lookups do not re-enumerate the caller's
            // collection.
            _ruleModules = modules.ToList();
        }

        /// <summary>
        /// Runs on the UI thread from RunWorkerCompleted, whether the run succeeded, failed early
        /// or was cancelled.
        /// </summary>
        private void FinishBatchExport()
        {
            //Enable controls
            if (OnCancelButtonState != null)
            {
                OnCancelButtonState(false);
                OnNextButtonState(true);
                OnBackButtonState(false);
                OnSetFinishState();

                lnkViewLog.Visible = true;
            }

            lblText.Text = string.Empty;
            // The closing log line uses the error-count format only when at least one entry
            // failed.
            if (_numerrors > 0)
                AppendToLogFile(string.Format(Properties.Resources.ReportExportCompletedAtTimeWithXErrors, DateTime.Now.ToString(), _numerrors));
            else
                AppendToLogFile(string.Format(Properties.Resources.ReportExportCompletedAtTime, DateTime.Now.ToString()));
            AppendToLogFile("----------------------------------------------------------------------------");
            AppendToLogFile("");

            // The bar is filled even after errors or cancellation, so it marks completion rather
            // than success.
            progUpdate.Value = progUpdate.Maximum;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this must run only once per instance, as
        /// the constructor does.
        /// </summary>
        private void PopulateLookup()
        {
            _rep_lookup.Add(ReportType.Overview,BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.Overview);
            _rep_lookup.Add(ReportType.IssueView, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.IssueView);
            _rep_lookup.Add(ReportType.ActionView, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.ActionView);
            _rep_lookup.Add(ReportType.Estate, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.EstateView);
            _rep_lookup.Add(ReportType.PivotActions, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.PivotActions);
            _rep_lookup.Add(ReportType.PivotIssues, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.PivotIssues);
            _rep_lookup.Add(ReportType.RemediationActionsView, BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.RemediationActions);
            _rep_lookup.Add(ReportType.RemediationIssuesView,BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.RemediationIssues);
        }

        /// <summary>
        /// Example: ActionView gives the ActionView constant followed by " Report"; a level not in
        /// the lookup, such as the PDF entries' level outside it, shows "No such report.".
        /// </summary>
        private string GetReportLevel(BriveTor.ASM.Common.ReportType level)
        {
            if (_rep_lookup.ContainsKey(level))
                return _rep_lookup[level] +" Report";

            return "No such report.";

        }

        /// <summary>
        /// Starts a process with the log file path as its file name, relying on the system to open
        /// it with the program associated with that file type.
        /// </summary>
        private void lnkViewLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process logProc = new Process();
            logProc.StartInfo.FileName = _strlogfile;
            logProc.Start();
        }

        /// <summary>
        /// The user state tells apart three kinds of messages: an int total sent once at start, an
        /// Exception from a failed worker run, and a ReportInfo for each entry.
        /// </summary>
        private void backgroundExporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The int total resets the bar to 0 with that count as its maximum. Example: 6 entries
            // show "Exporting 0/6".
            var progressStatus = e.UserState as int?;
            if (progressStatus != null)
            {
                progUpdate.Step = 1;
                progUpdate.Value = 0;
                progUpdate.Maximum = (int)e.UserState;
                lblText.Text = "Exporting 0/" + ((int)e.UserState).ToString();
            }

            // A worker-level exception means the whole run stopped; it is shown and logged but not
            // added to the per-entry error count.
            if (e.UserState is Exception)
            {
                lblError.Text = ((Exception)e.UserState).Message;
                AppendToLogFile("Unable to finish export. The following error occurred: " + ((Exception)e.UserState).Message);
            }

            // The labels always show the entry just posted, so they track the current report while
            // the worker moves on.
            var info = e.UserState as ReportInfo;
            if (info != null)
            {
                lblReport.Text = info.Module != null ? info.Module.Name : "";
                lblLevel.Text = GetReportLevel(info.ReportType);
                lblApplication.Text = info.Application;
                lblFormat.Text = info.ExportType.ToString();
                // A failed entry is counted and logged with its target path and the bar does not
                // advance, so the progress text can stay below the total after errors.
                if(info.Exception != null)
                {
                    lblError.Text = info.Exception.Message;
                    _numerrors++;
                    lblNumErrors.Text = "Num Errors: " + _numerrors.ToString();
                    AppendToLogFile("Unable to export " + info.ExportType + " into : " + info.Path + ". The following error occurred: " + info.Exception.Message);
                    return;
                }

                // A posted entry without an exception advances the bar by one.
                IncreaseProgressBar();
            }
        }

        /// <summary>
        /// e.Cancelled is true only when the worker set e.Cancel; exceptions caught inside DoWork
        /// do not count as cancellation.
        /// </summary>
        private void backgroundExporter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled) lblError.Text = BriveTor.ASM.Properties.Resources.ReportExportCancelled;
            FinishBatchExport();
        }

        /// <summary>
        /// Runs on a worker thread; UI updates go through ReportProgress, and any exception thrown
        /// while building the list is reported instead of propagating.
        /// </summary>
        private void backgroundExporter_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var exporterData = (ReportExtractorPassdata)e.Argument;

                var reports = PrepareReportsToExport(exporterData);

                // Sends the entry count first so the UI can size the progress bar before any entry
                // is posted.
                backgroundExporter.ReportProgress(0, reports.Count());

                // Cancellation is checked here once before the loop, and after each entry inside
                // Export.
                if (backgroundExporter.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Uses the field _passdata for the folder and selection; it is the same object
                // that DoExport passed as the worker argument.
                Export(reports, _passdata, e);
            }
            catch (Exception exc)
            {
                // Reaching this point ends the run; RunWorkerCompleted still fires and finishes
                // the page.
                backgroundExporter.ReportProgress(100, exc);
            }
        }

        /// <summary>
        /// Only sets CancellationPending; the report being exported finishes before the loop stops.
        /// </summary>
        public void CancelAsync()
        {
            backgroundExporter.CancelAsync();
        }

        /// <summary>
        /// One failing entry does not stop the others; its exception is attached to the entry and
        /// posted again for the UI to count.
        /// </summary>
        private void Export(List<ReportInfo> reportsToExport, ReportExtractorPassdata passData, DoWorkEventArgs e)
        {
            foreach (var report in reportsToExport)
            {
                try
                {
                    // Posted before exporting so the labels name the report being worked on.
                    backgroundExporter.ReportProgress(0, report);
                    ExportReport(report, passData.BatchExportDir, passData.SelectionId);
                }
                catch(Exception ex)
                {
                    report.Exception = ex;
                    backgroundExporter.ReportProgress(0, report);
                }

                // Checked after each entry, so a cancel request takes effect between reports
                // rather than in the middle of one.
                if (backgroundExporter.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the target folder and file name, then hands the entry to the routine for its
        /// format; exceptions go back to Export.
        /// </summary>
        private void ExportReport(ReportInfo report, string dir, int selectionId)
        {
            // Sets the shared session's current report identifier, which later report calls in the
            // session may read.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = report.Module.Identifier;

            var destinationFolder = PathFor(report, dir);
            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // The name comes from the level plus cleaned module, application and version strings.
            // CSV gets "csv" and other formats use the enum name, for example "Pdf" or "Mht".
            var filename = ReportExportNames.GetReportName(
                report.ReportType,
                CleanFileString(report.Module.Name),
                CleanFileString(report.Application),
                CleanFileString(report.ApplicationVersion))
                + "." + (
                    report.ExportType == ExportType.Csv ? "csv" : report.ExportType.ToString());

            // Example: a PDF entry for module "Mod1" in folder C:\Out is written to C:\Out\Mod1
            // under the generated name with a ".Pdf" extension.
            if (report.ExportType == ExportType.Pdf)
            {
                ExportSummaryPdf(IO.Combine(destinationFolder, filename), report.Module.Identifier, selectionId);
            }

            if (report.ExportType == ExportType.Csv)
            {
                SafeExportCSV(destinationFolder, filename, report.Module.Identifier, report.ReportType, selectionId);
            }

            if (report.ExportType == ExportType.Mht)
            {
                SafeExportMHT(IO.Combine(destinationFolder, filename), report.ApplicationId, report.ReportType, report.Module, selectionId);
            }
        }

        /// <summary>
        /// Overview and any level not listed go to the base folder. ActionView and IssueView go to
        /// a subfolder named after the module, and remediation views one level deeper. Example:
        /// C:\Out with module Mod1 gives C:\Out\Mod1\Applications Reports.
        /// </summary>
        private string PathFor(ReportInfo report, string dir)
        {
            if (report.ReportType == ReportType.Overview)
            {
                return dir;
            }

            if (report.ReportType == ReportType.ActionView || report.ReportType == ReportType.IssueView)
            {
                return IO.Combine(dir, report.Module.Name);
            }

            if (report.ReportType == ReportType.RemediationActionsView || report.ReportType == ReportType.RemediationIssuesView)
            {
                return IO.Combine(IO.Combine(dir, report.Module.Name), "Applications Reports");
            }

            return dir;
        }

        /// <summary>
        /// Downloads the report as HTML with the query flags added here, then packages it as a
        /// single MHT file at the given path.
        /// </summary>
        private static void SafeExportMHT(string pathToMht, int? appSID, ReportType reportType, RuleModule module, int selectionId)
        {
            UserProfile.Instance.SessionData.CurrentReportIdentifier = module.Identifier;

            var data = new CoreReportData(reportType, module.Identifier);

            var reportDependency = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", data.RuleModuleIdentifier);
            int? preImageId = default(int?);
            int? postImageId = default(int?);

            if (reportDependency != null)
            {
                if (reportDependency.Image != null)
                    postImageId = reportDependency.Image.Imageid;

                if (reportDependency.PreImage != null)
                    preImageId = reportDependency.PreImage.Imageid;
            }

            var pathAndQuery = ReportHelper.BuildReportRequest(
                data,
                postImageId,
                preImageId,
                UserProfile.Instance.Session,
                string.Empty,
                null);

            var url = new UriExt(WebServiceFactory.WebServicesBaseUrl + pathAndQuery);

            // The customisation value is added only for per-application entries and only if the
            // built request does not already contain one.
            if (appSID.HasValue && !pathAndQuery.Contains("FRMKEY_CUSTOMISATION"))
            {
                url.AddQueryPair("FRMKEY_CUSTOMISATION", "-2147483648");
            }

            // A page size of int.MaxValue asks for the whole report on one page, so the MHT holds
            // every row.
            url.AddQueryPair("FRMKEY_PAGE_SIZE", int.MaxValue)
            .AddQueryPair("FRMKEY_EXPORT_TYPE", ExportType.Html);

            url.AddQueryPair("FRMKEY_SELECTION", selectionId);

            if (appSID.HasValue)
                url.AddQueryPair("FRMKEY_APP_SID", appSID.Value);

            // The HTML is fetched on the calling thread, which is the worker thread during a batch
            // export.
            var data2 = HtmlHelper.DownloadString(url.Url);

            // Root of the resulting "web page", this may not be the actual file name
            var mhtRootFile = string.Format(
                    "BriveTor MHT Export Report [{0}].htm",
                    ExportHelper.GetFriendlyFileId());

            // The root HTML name is combined with the profile's temp folder and passed to the MHT
            // export with the source URL and the final target path.
            var htmlFilePaththat = System.IO.Path.Combine(
                UserProfile.Instance.FilesTempLocation,
                mhtRootFile);

            ExportHelper.ExportToMHT(data2, url.Url, pathToMht, htmlFilePaththat);
        }

        /// <summary>
        /// Builds the ordered work list. Overview entries come first, then for each module, each
        /// chosen level, and each application. Example: one module, levels {ActionView} and formats
        /// {Mht, Csv} give two entries, an ActionView MHT and an ActionView CSV.
        /// </summary>
        private List<ReportInfo> PrepareReportsToExport(ReportExtractorPassdata passData)
        {
            // A null result from the license read throws; DoWork catches it and reports it, so
            // nothing is exported.
            var uses = LicensingFacade.ReadUses(null, ref _lastLicenseHash);

            if (uses == null)
            {
                throw new Exception("Licensing details have not been provided.");
            }

            // True when any license use matches both the application id and the product
            // identifier; called with the module's ProductName.
            Func<int, string, bool> isUsedModule = (int appSid, string productIdentifier) =>
                   {
                       foreach (var use in uses)
                       {
                           if (use.AppSID == appSid && use.ProductIdentifier == productIdentifier)
                           {
                               return true;
                           }
                       }
                       return false;
                   };
            var reports = new List<ReportInfo>();

            // The Overview level is added once for the whole run, not once per module, and only in
            // the MHT and CSV formats.
            if (passData.ReportLevels.Contains(ReportType.Overview))
            {
                if (passData.Format.Contains(ExportType.Mht))
                {
                    reports.Add(
                        new ReportInfo
                        {
                            ExportType = ExportType.Mht,
                            ReportType = ReportType.Overview,
                            Module = new RuleModule
                            {
                                Identifier = "overview_suammry",
                                Name = ReportExportNames.Constants.Overview
                            }
                        });
                }

                if (passData.Format.Contains(ExportType.Csv))
                {
                    reports.Add(
                        new ReportInfo
                        {
                            ExportType = ExportType.Csv,
                            ReportType = ReportType.Overview,
                            Module = new RuleModule
                            {
                                Identifier = "overview_suammry",
                                Name = ReportExportNames.Constants.Overview
                            }
                        });
                }
            }

            foreach (var m in passData.Modules)
            {
                // take the estate although not licensed - Fetching Estate MHT CSVs are essentially adding a column to frontend's generated CSVs! BEWARE
                foreach (var reportLevel in passData.ReportLevels)
                {
                    if (reportLevel == ReportType.Estate)
                    {
                        reports.Add(
                            new ReportInfo
                            {
                                ExportType = ExportType.Mht,
                                ReportType = ReportType.Estate,
                                Module = m
                            });

                    }
                    // Module-level ActionView and IssueView entries are added once per module for
                    // each selected format, independent of the application list.
                    if (passData.Format.Contains(ExportType.Mht))
                    {
                        if (reportLevel == ReportType.ActionView)
                        {
                            reports.Add(
                                new ReportInfo
                                {
                                    ExportType = ExportType.Mht,
                                    ReportType = ReportType.ActionView,
                                    Module = m
                                });

                        }

                        if (reportLevel == ReportType.IssueView)
                        {
                            reports.Add(
                                new ReportInfo
                                {
                                    ExportType = ExportType.Mht,
                                    ReportType = ReportType.IssueView,
                                    Module = m
                                });

                        }
                    }

                    // A PDF entry is added for every selected level of the module, each recorded
                    // with the IssueView report type.
                    if (passData.Format.Contains(ExportType.Pdf))
                    {
                        reports.Add(
                            new ReportInfo
                            {
                                ExportType = ExportType.Pdf,
                                ReportType = ReportType.IssueView,
                                Module = m
                            });
                    }

                    if (passData.Format.Contains(ExportType.Csv))
                    {
                        if (reportLevel == ReportType.ActionView)
                        {
                            reports.Add(
                                new ReportInfo
                                {
                                    ExportType = ExportType.Csv,
                                    ReportType = ReportType.ActionView,
                                    Module = m
                                });
                        }

                        if (reportLevel == ReportType.IssueView)
                        {
                            reports.Add(
                                new ReportInfo
                                {
                                    ExportType = ExportType.Csv,
                                    ReportType = ReportType.IssueView,
                                    Module = m
                                });
                        }
                    }

                    // Per-application remediation entries are added inside the level loop, so each
                    // application can yield at most one entry per level and format.
                    foreach (var app in passData.Applications)
                    {
                        // The MHT remediation entries are added only when a license use links this
                        // application to the module's product.
                        if (isUsedModule(app.Id, m.ProductName))
                        {
                                if (passData.Format.Contains(ExportType.Mht))
                                {
                                    if (reportLevel == ReportType.RemediationActionsView)
                                    {
                                        reports.Add(
                                            new ReportInfo
                                            {
                                                ExportType = ExportType.Mht,
                                                ReportType = ReportType.RemediationActionsView,
                                                Module = m,
                                                Application = app.Name,
                                                ApplicationId = app.Id,
                                                ApplicationVersion = app.VersionString
                                            });
                                    }

                                    if (reportLevel == ReportType.RemediationIssuesView)
                                    {
                                        reports.Add(
                                            new ReportInfo
                                            {
                                                ExportType = ExportType.Mht,
                                                ReportType = ReportType.RemediationIssuesView,
                                                Module = m,
                                                Application = app.Name,
                                                ApplicationId = app.Id,
                                                ApplicationVersion = app.VersionString
                                            });
                                    }
                                }
                        }

                        // CSV remediation entries are added for every application, with or without
                        // a matching license use; the licensed check happens later in
                        // ExportCSVtoPath.
                        if (passData.Format.Contains(ExportType.Csv))
                        {
                            if (reportLevel == ReportType.RemediationActionsView)
                            {
                                reports.Add(
                                    new ReportInfo
                                    {
                                        ExportType = ExportType.Csv,
                                        ReportType = ReportType.RemediationActionsView,
                                        Module = m,
                                        Application = app.Name,
                                        ApplicationId = app.Id,
                                        ApplicationVersion = app.VersionString
                                    });
                            }

                            if (reportLevel == ReportType.RemediationIssuesView)
                            {
                                reports.Add(
                                    new ReportInfo
                                    {
                                        ExportType = ExportType.Csv,
                                        ReportType = ReportType.RemediationIssuesView,
                                        Module = m,
                                        Application = app.Name,
                                        ApplicationId = app.Id,
                                        ApplicationVersion = app.VersionString
                                    });
                            }
                        }
                    }
                }
            }

            return reports;
        }

        /// <summary>
        /// Disposes the designer component container along with the control.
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
        /// WorkerReportsProgress and WorkerSupportsCancellation must stay true, because DoWork
        /// calls ReportProgress and CancelAsync is exposed; with either set to false those calls
        /// throw InvalidOperationException.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportExportChooseOutputandGo));
            this.lblWelcome = new Label();
            this.label1 = new Label();
            this.txFolder = new TextBox();
            this.btnSelectFolder = new Button();
            this.groupBox1 = new GroupBox();
            this.lnkViewLog = new LinkLabel();
            this.lblNumErrors = new Label();
            this.lblError = new Label();
            this.lblLevel = new Label();
            this.label6 = new Label();
            this.lblFormat = new Label();
            this.lblApplication = new Label();
            this.lblReport = new Label();
            this.progUpdate = new ProgressBar();
            this.lblText = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.backgroundExporter = new BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txFolder
            // 
            resources.ApplyResources(this.txFolder, "txFolder");
            this.txFolder.Name = "txFolder";
            // 
            // btnSelectFolder
            // 
            resources.ApplyResources(this.btnSelectFolder, "btnSelectFolder");
            this.btnSelectFolder.BackColor = SystemColors.Control;
            this.btnSelectFolder.FlatAppearance.BorderColor = Color.White;
            this.btnSelectFolder.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnSelectFolder.ForeColor = Color.Black;
            this.btnSelectFolder.Image = Images.browse;
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.UseVisualStyleBackColor = false;
            this.btnSelectFolder.Click += new EventHandler(this.btnSelectFolder_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lnkViewLog);
            this.groupBox1.Controls.Add(this.lblNumErrors);
            this.groupBox1.Controls.Add(this.lblError);
            this.groupBox1.Controls.Add(this.lblLevel);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.lblFormat);
            this.groupBox1.Controls.Add(this.lblApplication);
            this.groupBox1.Controls.Add(this.lblReport);
            this.groupBox1.Controls.Add(this.progUpdate);
            this.groupBox1.Controls.Add(this.lblText);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lnkViewLog
            // 
            resources.ApplyResources(this.lnkViewLog, "lnkViewLog");
            this.lnkViewLog.Name = "lnkViewLog";
            this.lnkViewLog.TabStop = true;
            this.lnkViewLog.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkViewLog_LinkClicked);
            // 
            // lblNumErrors
            // 
            resources.ApplyResources(this.lblNumErrors, "lblNumErrors");
            this.lblNumErrors.ForeColor = Color.Black;
            this.lblNumErrors.Name = "lblNumErrors";
            // 
            // lblError
            // 
            resources.ApplyResources(this.lblError, "lblError");
            this.lblError.ForeColor = Color.Red;
            this.lblError.Name = "lblError";
            // 
            // lblLevel
            // 
            resources.ApplyResources(this.lblLevel, "lblLevel");
            this.lblLevel.Name = "lblLevel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblFormat
            // 
            resources.ApplyResources(this.lblFormat, "lblFormat");
            this.lblFormat.Name = "lblFormat";
            // 
            // lblApplication
            // 
            resources.ApplyResources(this.lblApplication, "lblApplication");
            this.lblApplication.Name = "lblApplication";
            // 
            // lblReport
            // 
            resources.ApplyResources(this.lblReport, "lblReport");
            this.lblReport.Name = "lblReport";
            // 
            // progUpdate
            // 
            resources.ApplyResources(this.progUpdate, "progUpdate");
            this.progUpdate.Name = "progUpdate";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // backgroundExporter
            // 
            this.backgroundExporter.WorkerReportsProgress = true;
            this.backgroundExporter.WorkerSupportsCancellation = true;
            this.backgroundExporter.DoWork += new DoWorkEventHandler(this.backgroundExporter_DoWork);
            this.backgroundExporter.ProgressChanged += new ProgressChangedEventHandler(this.backgroundExporter_ProgressChanged);
            this.backgroundExporter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundExporter_RunWorkerCompleted);
            // 
            // ReportExportChooseOutputandGo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.txFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblWelcome);
            this.Name = "ReportExportChooseOutputandGo";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
