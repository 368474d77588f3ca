/*
 * A WinForms user control lets the user pick one rule module from a radio-button list, then shows
 * red/amber/green (RAG) counts and a pie chart for the selected applications under that module.
 * Refresh stores the shared PassData and builds the list. Picking a module stores it in PassData
 * and starts a BackgroundWorker that fetches RAG data for the original selection. On completion,
 * UpdateUI filters the applications, fills the summary panels, rebuilds the chart and exposes
 * totals and a base64 chart image through public properties. A pick made while the worker is busy
 * cancels it, and the completion handler then restarts it for the newest module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static BriveTor.ASM.Common.Controls.ServiceCallForm;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using static BriveTor.ASM.Controls.ModuleInfoPanel;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Security;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Administration
{
    public class AppComplexityModuleSelection : UserControl
    {
        /// <summary>
        /// The four totals start at zero so readers get 0 rather than stale values before any
        /// module has loaded.
        /// </summary>
        public AppComplexityModuleSelection()
        {
            TotalUnknownApps = 0;
            TotalGreenApps = 0;
            TotalAmberApps = 0;
            TotalRedApps = 0;
            InitializeComponent();

            AutoScroll = true;
            VScroll = true;
            HScroll = true;
        }

        /// <summary>
        /// Holds p.AllApplications from Refresh. The click handler only checks it for null, so
        /// radio clicks before the first Refresh are ignored.
        /// </summary>
        private List<Application> _applications;

        /// <summary>
        /// Raised with 0 as soon as a module is picked, and again with RAGModuleSummaryPanel.Total
        /// once that module's counts are shown.
        /// </summary>
        public event EventHandler<DataEventArgs<int>> SelectedAppsChanged;

        /// <summary>
        /// Shared state read and written by almost every method, including DoWork on the worker
        /// thread.
        /// </summary>
        public PassData localPData;
        public RAGModuleSummaryPanel RAGModuleSummaryPanel;

        private RuleModuleRagInfo _ruleModuleRagInfo;

        /// <summary>
        /// ShowChart adds each chart's height plus 20 to Y, although the chart itself is always
        /// placed at 1,1.
        /// </summary>
        private Point _moduleStartPoint;

        public RuleModuleRagInfo RuleModuleRagInfo
        {
            get { return _ruleModuleRagInfo; }
        }

        public Point ModuleStartPoint
        {
            get { return _moduleStartPoint; }
            set { _moduleStartPoint = value; }
        }

        public RAGPieChartPanel PieChart { get; private set; }

        public int TotalRedApps { get; private set; }

        public int TotalAmberApps { get; private set; }

        public int TotalGreenApps { get; private set; }

        /// <summary>
        /// These percentages come straight from the summary panel, so they reflect the last
        /// RefreshCellValues call.
        /// </summary>
        public string StandardRedPercent
        {
            get { return RAGModuleSummaryPanel.StandardREDPercent; }
        }

        public string StandardAmberPercent
        {
            get { return RAGModuleSummaryPanel.StandardAmberPercent; }
        }

        public string StandardGreenPercent
        {
            get { return RAGModuleSummaryPanel.StandardGreenPercent; }
        }

        public string StandardUndefPercent
        {
            get { return RAGModuleSummaryPanel.StandardUndefPercent; }
        }

        /// <summary>
        /// Set by ShowChart; null until the first module's data has been shown.
        /// </summary>
        public string RAGPieChartBase64Image { get; private set; }

        public int TotalUnknownApps { get; private set; }

        /// <summary>
        /// PopulateApps later assigns new lists to SelectedApplications rather than changing this
        /// one. OriginalSelectedApplications therefore keeps the starting selection that every
        /// module's fetch and filter begin from. A CancelledException while building the list is
        /// swallowed and leaves the control as far as it got.
        /// </summary>
        public void Refresh(PassData p)
        {
            localPData = p;
            _applications = p.AllApplications;
            p.OriginalSelectedApplications = p.SelectedApplications;
            RAGModuleSummaryPanel.Title = "Standard Summary";
            try
            {
                InitModuleList(p.Modules);
            }
            catch (CancelledException)
            {
            }
        }

        /// <summary>
        /// Checks every radio button whose Name passes ContainsCI against reportName, so more than
        /// one button can match.
        /// </summary>
        public void SelectControl(string reportName)
        {
            foreach (Control rb in pnlModules.GetContextControlEnumerator())
            {
                var r =  rb as RadioButton;
                if(r != null)
                    if (r.Name.ContainsCI(reportName))
                        r.Checked = true;
            }
        }
        
        /// <summary>
        /// Sorts the caller's list in place. The click handler is detached while the buttons are
        /// rebuilt and checked, so building them does not start fetches.
        /// </summary>
        public void InitModuleList(List<RuleModule> licensedmodules)
        {
            licensedmodules.Sort(ModuleGroupControl.ModuleGroupComparer);

            pnlModules.OnRadClick -= pnlModules_OnRadClick;

            pnlModules.ClearControls();
            pnlModules.CreateContext(licensedmodules, false, typeof(RadioButton), true);

            localPData.Modules = licensedmodules;
            RadioButton first = null;

            // With no module in PassData yet, the button whose name matches "Win7Module" is
            // preferred.
            string name = localPData.SelectedModule != null ? localPData.SelectedModule.Identifier : "Win7Module";


            // Every matching button is enabled and checked, and the last match becomes first.
            foreach (Control rb in pnlModules.GetContextControlEnumerator())
            {
                var r = rb as RadioButton;
                if (r != null)
                    if (r.Name.ContainsCI(name))
                    {
                        first = r;
                        r.Enabled = true;
                        r.Checked = true;
                    }
            }

            // When nothing matches, the first radio button is loaded but left unchecked.
            if (first == null && licensedmodules.Any())
            {
                first = pnlModules.GetContextControlEnumerator().OfType<RadioButton>().First();
            }

            // Pending messages are processed before the handler is reattached, so events queued
            // while building the list do not reach it.
            System.Windows.Forms.Application.DoEvents();
            pnlModules.OnRadClick += pnlModules_OnRadClick;

            if (first == null)
                return;

            // Loads the chosen module at once, without waiting for a click.
            GetSelectedModule(first, EventArgs.Empty);
        }

        private void pnlModules_OnRadClick(object sender, EventArgs e)
        {
            try
            {
                if (_applications != null)
                    GetSelectedModule(sender, e);
            }
            catch (CancelledException)
            {
            }
        }

        /// <summary>
        /// sender must be a RadioButton whose Tag is a RuleModule, or the casts throw. Listeners
        /// get 0 and the labels are cleared before the fetch starts. RunWorkerAsync throws on a
        /// busy worker, so a busy run is cancelled instead and _pendingRun asks the completion
        /// handler to start again.
        /// </summary>
        private void GetSelectedModule(object sender, EventArgs e)
        {

            localPData.SelectedModule = (RuleModule)((RadioButton)sender).Tag;
            FireSelectedAppsChanged(0);

            projectRemediationSummary.lblReport.Text = localPData.SelectedModule.Name;
            projectRemediationSummary.lblGroupHeader.Visible = false;
            projectRemediationSummary.lblGroup.Text = String.Empty;

            if (backgroundModuleDetails.IsBusy)
            {
                _pendingRun = true;
                backgroundModuleDetails.CancelAsync();
                return;
            }
            backgroundModuleDetails.RunWorkerAsync();

           }

        /// <summary>
        /// PopulateApps must run first, because InitModuleInfoAndReportsLinks reads the filtered
        /// SelectedApplications it produces.
        /// </summary>
        private void UpdateUI(ApplicationReportRAGS rags)
        {
            PopulateApps(rags.app_rags);
            InitModuleInfoAndReportsLinks(localPData.Modules, localPData.SelectedModule, rags);
            projectRemediationSummary.lblAppCount.Text = localPData.SelectedApplications.Count.ToString();
        }

        /// <summary>
        /// Rebuilds SelectedApplications from the original selection. An application is kept only
        /// if its web or non-web category matches the report kind and rags holds a row for it with
        /// non-negative standard and customised values. Example for a non-web report: web app A is
        /// dropped, desktop B with standard 2 and customised 1 is kept, and desktop C with standard
        /// -1 is dropped.
        /// </summary>
        private void PopulateApps(ReportAppRAGS[] rags)
        {
            var isWebReport = ReportHelper.IsReportWeb(localPData.SelectedModule.Identifier);
            localPData.SelectedApplications = new List<Application>(localPData.OriginalSelectedApplications);

            var isLimited = false;
            // The portfolio-size label below counts this freshly fetched list, not the selection.
            localPData.AllApplications = ApplicationFacade.GetAllApplications("appcomplexitylist", ref isLimited).ToList();

            var filteredApps = new List<Application>();
            foreach (Application application in localPData.SelectedApplications)
            {
                if (isWebReport && application.SourceCategory != SourceCategoryEnum.WebApplication)
                {
                    continue;
                }

                if (!isWebReport && application.SourceCategory == SourceCategoryEnum.WebApplication)
                {
                    continue;
                }

                var isApplicationInRags = rags.Any(aa => (aa.sticky_application_id == application.Id) &&
                    (aa.standard >= 0) &&
                    (aa.customised >= 0));
                if (isApplicationInRags)
                {
                    filteredApps.Add(application);
                }
            }
            localPData.SelectedApplications = filteredApps;

            projectRemediationSummary.lblPortfolioSize.Text = localPData.AllApplications.Count.ToString();

            string groups = SelectedGroupsNames(localPData.SelectedApplications);
            localPData.SelectedGroupName = groups;
            projectRemediationSummary.lblGroup.Text = groups;
            projectRemediationSummary.lblGroupHeader.Visible = !String.IsNullOrEmpty(groups);
        }

        /// <summary>
        /// Lists the user's groups of type Group, comma-separated. A group gets a trailing "*" when
        /// any of its applications is outside the selection. Example: a group holding apps 1 and 2
        /// with only app 1 selected shows as "Name*". A group with no applications has no star,
        /// because All is true on an empty sequence. Each group costs one GetGroupApplications
        /// call.
        /// </summary>
        private static String SelectedGroupsNames(IEnumerable<Application> selectedApplications)
        {
            var groups = UserFacade.GetUserApplicationGroupList(UserProfile.Instance.UserInfo.Id)
                .Where(g => (g.GroupType == ApplicationGroupType.Group)).ToList();

            // Holds the ids of the selected applications that isFully checks against.
            List<int> filteredOutApps = selectedApplications.Select(aa=>aa.Id).ToList();
            Predicate<ApplicationGroup> isFully = 
                ag => ApplicationFacade.GetGroupApplications(ag.Id).All(a=>filteredOutApps.Contains(a.Id));

            String rv = string.Join(", ", groups.Select(x => isFully(x) ? x.Name : x.Name + "*").ToArray());
            return rv;
        }

        /// <summary>
        /// Totals are reset first, so an empty module list leaves them at 0 and leaves the chart as
        /// it was. _ruleModuleRagInfo keeps the unfiltered rags, while the summary cells and the
        /// chart get only the rows for the filtered applications.
        /// </summary>
        private void InitModuleInfoAndReportsLinks(List<RuleModule> modules, RuleModule module, ApplicationReportRAGS rags)
        {
            TotalAmberApps = 0;
            TotalRedApps = 0;
            TotalGreenApps = 0;
            TotalUnknownApps = 0;

            if (modules == null || modules.Count == 0)
            {
                return;
            }

            var ids = new int[localPData.SelectedApplications.Count];
            var flags=new Dictionary<int,bool>();
            for (int i = 0; i < localPData.SelectedApplications.Count; i++)
            {
                ids[i] = localPData.SelectedApplications[i].Id;
                flags[localPData.SelectedApplications[i].Id] = true;
            }

            _ruleModuleRagInfo = new RuleModuleRagInfo
            {
                Module = module,
                RagData = rags.app_rags,
            };

            RAGModuleSummaryPanel.ModuleInfo = _ruleModuleRagInfo;
            RAGModuleSummaryPanel.GroupIdentifier = module.ProductName;

            List<int> appIds = localPData.SelectedApplications.Select(aa => aa.Id).ToList();
            var filteredRags = rags.app_rags.Where(a => appIds.Contains(a.sticky_application_id)).ToArray();

            RAGModuleSummaryPanel.RefreshCellValues(filteredRags);

            // Total is read after RefreshCellValues so listeners get the count for this module.
            FireSelectedAppsChanged(RAGModuleSummaryPanel.Total);

            ShowChart(_ruleModuleRagInfo.Module.Identifier, filteredRags);
        }

        private void FireSelectedAppsChanged(int count)
        {
            if (SelectedAppsChanged != null)
            {
                SelectedAppsChanged(this, new DataEventArgs<int>(count));
            }
        }

        /// <summary>
        /// Builds a new chart panel for each module. RefreshPieChart then moves it into pnlActions,
        /// replacing the previous one. Unknown is whatever the customised colours don't cover.
        /// Example: Total 10 with green 4, amber 3 and red 2 gives 1 unknown.
        /// </summary>
        private void ShowChart(string moduleIdentifier, ReportAppRAGS[] rags)
        {
            var mip = new RAGPieChartPanel(moduleIdentifier, rags, true)
                          {
                              Parent = this
                          };

            var location = ModuleStartPoint;
            location.X = 1;
            location.Y = 1;

            mip.Location = location;

            TotalRedApps = mip.CustomisedRed;
            TotalAmberApps = mip.CustomisedAmber;
            TotalGreenApps = mip.CustomisedGreen;
            TotalUnknownApps = mip.Total - (mip.CustomisedGreen + mip.CustomisedAmber + mip.CustomisedRed);

            // Convert image to byte[]
            var image = mip.ConvertImageToBytes();
            // The chart's image bytes are kept as base64 so callers can take the chart without its
            // control.
            RAGPieChartBase64Image = Convert.ToBase64String(image);

            mip.Name = PermissionHelper.Instance.GetName(this.GetType(), mip.GetType(), "pnlModuleInfo");
            mip.Paint += PermissionHelper.Instance.ControlShowPermission;

            PieChart = mip;
            // The summary panel must get the counts before the chart replaces the old one, so both
            // show the same module.
            RefreshModulePanel( mip);
            RefreshPieChart();

            mip.Show();

            _moduleStartPoint.Y += (mip.Size.Height + 20);
        }

        private static ApplicationAnalyseResults[] GetApplicationAnalyseResultses(PassData data)
        {
            Int32? preImageId = null;
            Int32? postImageId = null;

            GetOSImageIDs(data.SelectedModule.Identifier, ref preImageId, ref postImageId);

            int[] apps = data.OriginalSelectedApplications.Select(a=>a.Id).ToArray();
            ApplicationAnalyseResults[] rv = ReportFacade.GetApplicationsAnalyseResults(apps, data.SelectedModule.Identifier, postImageId, preImageId);

            return rv;
        }

        /// <summary>
        /// Looks up the "default" profile for the report. Only ids that are still null are filled,
        /// so values passed in win. A missing profile leaves both unchanged.
        /// </summary>
        internal static void GetOSImageIDs(string reportIdentifier, ref Int32? preImageID, ref Int32? postImageID)
        {
            var profile = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);
            if (profile == null)
            {
                return;
            }
            if (!preImageID.HasValue && profile.PreImage != null)
            {
                preImageID = profile.PreImage.Imageid;
            }
            if (!postImageID.HasValue && profile.Image != null)
            {
                postImageID = profile.Image.Imageid;
            }
        }

        /// <summary>
        /// Copies the chart's standard and customised counts and the total, so the summary cells
        /// match the chart.
        /// </summary>
        private void RefreshModulePanel( RAGPieChartPanel mip)
        {
            RAGModuleSummaryPanel.StandardRed = mip.StandardRed;
            RAGModuleSummaryPanel.StandardAmber = mip.StandardAmber;
            RAGModuleSummaryPanel.StandardGreen = mip.StandardGreen;

            RAGModuleSummaryPanel.CustomisedRed = mip.CustomisedRed;
            RAGModuleSummaryPanel.CustomisedAmber = mip.CustomisedAmber;
            RAGModuleSummaryPanel.CustomisedGreen = mip.CustomisedGreen;

            RAGModuleSummaryPanel.Total = mip.Total;
        }

        /// <summary>
        /// Removes every chart panel already in pnlActions, so only the newest chart stays. The
        /// progress picture is left in place.
        /// </summary>
        private void RefreshPieChart()
        {
            var toRemove = pnlActions.Controls.OfType<RAGPieChartPanel>().ToList();
            foreach (var rp in toRemove)
            {
                pnlActions.Controls.Remove(rp);
            }

            pnlActions.Controls.Add(PieChart);
        }

        /// <summary>
        /// Draws a one-pixel grey border. Width and height minus one keep the right and bottom
        /// edges inside the area being painted.
        /// </summary>
        private void pnlActions_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(204, 204, 204)),
                e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
            base.OnPaint(e);
        }
        /// <summary>
        /// Set when a module is picked while the worker is busy, and consumed once in
        /// RunWorkerCompleted.
        /// </summary>
        bool _pendingRun;

        public delegate void InvokeDelegate();
        /// <summary>
        /// Runs on the UI thread via BeginInvoke from DoWork. It shows the spinner, puts "..."
        /// placeholders in the count fields and removes the old chart while the data loads.
        /// </summary>
        public void InvokeMethod()
        {
            pictProgress.Visible = true;
            projectRemediationSummary.lblAppCount.Text = "...";
            RAGModuleSummaryPanel.GreenAppCount = "...";
            RAGModuleSummaryPanel.GreenAppPercent = "...";

            RAGModuleSummaryPanel.AmberAppCount = "...";
            RAGModuleSummaryPanel.AmberAppPercent = "...";

            RAGModuleSummaryPanel.RedAppCount = "...";
            RAGModuleSummaryPanel.RedAppPercent = "...";

            RAGModuleSummaryPanel.TotalAppCount = "...";

            var toRemove = pnlActions.Controls.OfType<RAGPieChartPanel>().ToList();
            foreach (var rp in toRemove)
            {
                pnlActions.Controls.Remove(rp);
            }
        }

        

        /// <summary>
        /// Runs on the worker thread. The UI reset is posted, not awaited, so it may run while the
        /// fetch is under way. The fetch covers the whole original selection, and filtering happens
        /// later in PopulateApps. Cancellation is checked only after the service call returns, so a
        /// cancelled run still waits for it.
        /// </summary>
        private void backgroundModuleDetails_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new InvokeDelegate(InvokeMethod));
            }
            bool pend = false;
            var result = ReportFacade.GetAllRAGforApps(ParentForm,
                localPData.OriginalSelectedApplications.Select(a => a.Id).ToArray(), localPData.SelectedModule.Id,
                out pend, BaseFacade.OptionsEnum.WithoutGui);
            if (backgroundModuleDetails.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            e.Result = result;
        }

        private void backgroundModuleDetails_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A pending run restarts before the result is looked at, so the outdated result is
            // dropped and the spinner stays visible.
            if (_pendingRun)
            {
                _pendingRun = false;
                backgroundModuleDetails.RunWorkerAsync();
                return;
            }

            // Cancelled or failed runs only hide the spinner, so the panels keep their "..."
            // placeholders.
            if (e.Cancelled || e.Error != null)
            {
                pictProgress.Visible = false;
                return;
            }

            var result = (ApplicationReportRAGS) e.Result;
            UpdateUI(result);
            pictProgress.Visible = false;
        }

        private IContainer components;
        private BackgroundWorker backgroundModuleDetails;
        private ModuleGroupControl pnlModules;
        public Panel pnlActions;
        public ProjectRemediationSummary projectRemediationSummary;
        private GroupBox grpReport;
        private GroupBox grpSummary;
        private PictureBox pictProgress;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. WorkerSupportsCancellation must stay true, because CancelAsync in
        /// GetSelectedModule throws otherwise. Refresh replaces the "Customised Summary" title set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof (AppComplexityModuleSelection));
            this.pnlActions = new System.Windows.Forms.Panel();
            this.pictProgress = new System.Windows.Forms.PictureBox();
            this.backgroundModuleDetails = new System.ComponentModel.BackgroundWorker();
            this.grpReport = new System.Windows.Forms.GroupBox();
            this.pnlModules = new BriveTor.ASM.Administration.ModuleGroupControl();
            this.grpSummary = new System.Windows.Forms.GroupBox();
            this.projectRemediationSummary = new BriveTor.ASM.Controls.ProjectRemediationSummary();
            this.RAGModuleSummaryPanel = new BriveTor.ASM.Controls.RAGModuleSummaryPanel();
            this.pnlActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictProgress)).BeginInit();
            this.grpReport.SuspendLayout();
            this.grpSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlActions
            // 
            this.pnlActions.BackColor = System.Drawing.Color.White;
            this.pnlActions.Controls.Add(this.pictProgress);
            resources.ApplyResources(this.pnlActions, "pnlActions");
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlActions_Paint);
            // 
            // pictProgress
            // 
            this.pictProgress.Image = global::BriveTor.ASM.Images.loading48;
            resources.ApplyResources(this.pictProgress, "pictProgress");
            this.pictProgress.Name = "pictProgress";
            this.pictProgress.TabStop = false;
            // 
            // backgroundModuleDetails
            // 
            this.backgroundModuleDetails.WorkerSupportsCancellation = true;
            this.backgroundModuleDetails.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundModuleDetails_DoWork);
            this.backgroundModuleDetails.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundModuleDetails_RunWorkerCompleted);
            // 
            // grpReport
            // 
            resources.ApplyResources(this.grpReport, "grpReport");
            this.grpReport.Controls.Add(this.pnlModules);
            this.grpReport.Name = "grpReport";
            this.grpReport.TabStop = false;
            // 
            // pnlModules
            // 
            resources.ApplyResources(this.pnlModules, "pnlModules");
            this.pnlModules.Name = "pnlModules";
            // 
            // grpSummary
            // 
            resources.ApplyResources(this.grpSummary, "grpSummary");
            this.grpSummary.Controls.Add(this.pnlActions);
            this.grpSummary.Controls.Add(this.projectRemediationSummary);
            this.grpSummary.Controls.Add(this.RAGModuleSummaryPanel);
            this.grpSummary.Name = "grpSummary";
            this.grpSummary.TabStop = false;
            // 
            // projectRemediationSummary
            // 
            resources.ApplyResources(this.projectRemediationSummary, "projectRemediationSummary");
            this.projectRemediationSummary.Name = "projectRemediationSummary";
            // 
            // RAGModuleSummaryPanel
            // 
            this.RAGModuleSummaryPanel.AmberAppCount = "label6";
            this.RAGModuleSummaryPanel.AmberAppPercent = "label10";
            resources.ApplyResources(this.RAGModuleSummaryPanel, "RAGModuleSummaryPanel");
            this.RAGModuleSummaryPanel.BackColor = System.Drawing.Color.White;
            this.RAGModuleSummaryPanel.ChartImage = ((System.Drawing.Image)(resources.GetObject("RAGModuleSummaryPanel.ChartImage")));
            this.RAGModuleSummaryPanel.ChartImageSize = new System.Drawing.Size(263, 124);
            this.RAGModuleSummaryPanel.ChartTitle = "RAG Summary Chart";
            this.RAGModuleSummaryPanel.CustomisedAmber = 0;
            this.RAGModuleSummaryPanel.CustomisedGreen = 0;
            this.RAGModuleSummaryPanel.CustomisedRed = 0;
            this.RAGModuleSummaryPanel.CustomisedTotal = 0;
            this.RAGModuleSummaryPanel.GreenAppCount = "label7";
            this.RAGModuleSummaryPanel.GreenAppPercent = "label11";
            this.RAGModuleSummaryPanel.GroupIdentifier = null;
            this.RAGModuleSummaryPanel.Name = "RAGModuleSummaryPanel";
            this.RAGModuleSummaryPanel.RedAppCount = "label5";
            this.RAGModuleSummaryPanel.RedAppPercent = "label9";
            this.RAGModuleSummaryPanel.StandardAmber = 0;
            this.RAGModuleSummaryPanel.StandardGreen = 0;
            this.RAGModuleSummaryPanel.StandardRed = 0;
            this.RAGModuleSummaryPanel.Title = "Customised Summary";
            this.RAGModuleSummaryPanel.Total = 0;
            this.RAGModuleSummaryPanel.TotalAppCount = "label8";
            this.RAGModuleSummaryPanel.UndefinedVisible = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.grpSummary);
            this.Controls.Add(this.grpReport);
            this.MinimumSize = new System.Drawing.Size(837, 401);
            this.Name = "AppComplexityModuleSelection";
            this.pnlActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictProgress)).EndInit();
            this.grpReport.ResumeLayout(false);
            this.grpSummary.ResumeLayout(false);
            this.grpSummary.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
