/*
 * Collects installation files into two grids, one for direct import and one for install capture.
 * Each grid is bound to a named table in a shared DataSet whose rows hold a boolean Selected
 * column and a ProcessingFile object. When a header check box changes, FireSelectionChanged
 * rebuilds the checked id lists from those tables, calls the selection handler and retitles both
 * tabs; the handler attached to SelectionChanged enables each toolbar button group from the same
 * lists. The auto-click check box starts from the first user execution profile, is written into
 * install-capture rows' execution profiles when clicked, and is redrawn from two public counters.
 * The search dialog saves its filters to the persistent user profile before its files are passed
 * on for filtering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BriveTor.LanroNia.Scripting;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.Interfaces;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Import.Controls.EditorControls;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using System.Windows.Forms.VisualStyles;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using TaskManager;
using TaskManager.Tasks;
using TallaTo;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.ASM.Export;
using TaskManager.Tasks.VMExecutionTaskControls;
using BriveTor.ASM.Security;
using Infragistics.Shared;

namespace BriveTor.ASM.Import
{
	/// <summary>
	///     This form imports installation files
	/// </summary>
	internal partial class ImportForm : BaseForm, ISelection, ISelfProvImport, IAnalysisContext, ICheckable
    {

        #region Private Constants

        private const int GRID_REFRESH_INTERVAL_MULTIPLIER = 5;
        private const int GRID_REFRESH_INTERVAL_MEMORY = 3;
        private const int GRID_REFRESH_INTERVAL_MAX = 1000;
        /// <summary>
        /// Name of the boolean check column; FireSelectionChanged and OnMultipleGroupsSelected cast
        /// it to bool for every row, so a DBNull there throws.
        /// </summary>
        private const string selectedToken = "Selected";
        /// <summary>
        /// Name of the column holding each row's ProcessingFile, which carries the group choice
        /// written by OnMultipleGroupsSelected.
        /// </summary>
        private const string processingfileToken = "ProcessingFile";

        #endregion Private Constants


		/// <summary>
		/// Replaceable key and value that mark auto-click as on; InitializeAutoClick and
		/// UpdateAutoClickReplaceable compare and write the profile entry under this key.
		/// </summary>
		private readonly string _useAutoClickRepName = Properties.Settings.Default.UseAutoClickReplaceableName;
		private readonly string _useAutoClickRepValue = Properties.Settings.Default.UseAutoClickReplaceableValue;
		private readonly List<TaskManager.GuiTaskBroker.FileTasks> l_files = new List<TaskManager.GuiTaskBroker.FileTasks>();
		/// <summary>
		/// Holds the "Direct" and "InstallCapture" tables that TableDirect and TableInstallCapture
		/// look up by name.
		/// </summary>
		private readonly DataSet importDataSet = new DataSet();

		/// <summary>
		/// Caption lookup keyed by a flag, so the progress panel text is picked by indexing with
		/// the current state instead of branching.
		/// </summary>
		private readonly Dictionary<bool, string> progressPanelText = new Dictionary<bool, string>
		{
            {true, Resources.ImportForm_progressPanelText_Show_progress_panel},
			{false, Resources.ImportForm_progressPanelText_Hide_progress_panel}
		};

		private readonly LogViewForm logViewForm;

		private List<TaskManager.Tasks.BriveTorLoadConfiguration.MSILoaderAttributes> _fileloadresultlist = new List<TaskManager.Tasks.BriveTorLoadConfiguration.MSILoaderAttributes>();
		private int _min_grid_refresh_interval = 20;
		private bool _gui_reset_after_completion = true;
		private BriveTor.ASM.Import.Controls.EditorControls.InstallCaptureChildCtl installCaptureChildCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.InstallCaptureChildCtl installCaptureChildCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.DirectImportChildCtl directImportChildCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.DirectImportChildCtl directImportChildCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.DirectImportGroupCtl groupCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.DirectImportGroupCtl groupCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportProgressCtl directImportProgressCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportProgressCtl directImportProgressCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportProgressCtl installCaptureProgressCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportProgressCtl installCaptureProgressCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportStatusCtl directImportStatusCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportStatusCtl directImportStatusCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportStatusCtl installCaptureStatusCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.ImportStatusCtl installCaptureStatusCtl2;
		private BriveTor.ASM.Import.Controls.EditorControls.InstallCaptureVMStatusCtl installCaptureVMStatusCtl1;
		private BriveTor.ASM.Import.Controls.EditorControls.InstallCaptureVMStatusCtl installCaptureVMStatusCtl2;
		private readonly AssignGroupDialog _assigndialog = new AssignGroupDialog();
		private Infragistics.Win.UltraWinGrid.UltraGrid currentGrid;
		/// <summary>
		/// Rebuilt as a new list on every FireSelectionChanged, so a reference taken earlier keeps
		/// the old snapshot rather than seeing later checks.
		/// </summary>
		private List<int> checkedInstallCaptureIds = new List<int>();
		private List<int> checkedDirectImportIds = new List<int>();
		private BriveTor.ASM.Common.WebServices.Application[] _apps = new BriveTor.ASM.Common.WebServices.Application[] { };
		private readonly Dictionary<string, BriveTor.ASM.Common.WebServices.Application> _source_app_lookup = new Dictionary<string, BriveTor.ASM.Common.WebServices.Application>();
		private readonly System.Windows.Forms.Timer _gridRefreshTimer = new System.Windows.Forms.Timer();
		private AnalysisTargetInfo analysisInfo;
		private bool importInProgress;
		private VMConfiguration[] _vmconfigs;
		private bool loading;
		private DateTime _previousGridRefresh;

		private readonly List<ToolStripItem> directButtonsToValidate;
		private readonly List<ToolStripItem> installButtonsToValidate;
		private readonly List<ToolStripItem> bothButtonsToValidate;
		private GuiTaskBroker m_tm;
		private Dictionary<string, ProcessingFile> m_filemap;
		private TaskGuiDisplayForm _vmrc;
		private SelfProvisioning _self_prov;
		private SummaryControl _summaryCtrl;
		private List<int> tempSelectedIds;
		private string tempSelectedText;
		private ImportSteps _steps;
		private RestartData _restart;
		/// <summary>
		/// Counts of rows with and without auto-click; IsMixedAutoClick and RefreshAutoClickOption
		/// read them to choose the check box state.
		/// </summary>
		public int useAutoClickCount;
		public int notUseAutoClickCount;
		private SelectionChangedHandler selectionChangedHandler;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel pnlActionButtons;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Button themeButton2;
		private System.Windows.Forms.Button themeButton1;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor installCaptureChildEditor;
		private System.Windows.Forms.Panel pnlWarning;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.Panel pnlConfigWarning;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Label label10;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridInstallCapture;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor directImportChildEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor groupEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor directImportProgressEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor installCaptureProgressEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor directImportStatusEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor installCaptureStatusEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor installCaptureVMStatusEditor;
		private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor mstGroupEditor;
		private System.ComponentModel.BackgroundWorker serverTaskpoller;
		private Infragistics.Win.UltraWinGrid.UltraGrid gridDirectImport;
		private System.Windows.Forms.TabControl tabImport;
		private System.Windows.Forms.TabPage tpDirectImport;
		private System.Windows.Forms.TabPage tpInstallCapture;
		private System.Windows.Forms.TabPage tpSelfProvision;
		private System.Windows.Forms.Panel tlpImport;
		private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
		private System.Windows.Forms.ToolStripButton btnBrowse;
		private System.Windows.Forms.ToolStripButton btnSearch;
		private System.Windows.Forms.ToolStripButton btnImportList;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnRestore;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnSaveTo;
		private System.Windows.Forms.ToolStripButton btnWizardGoToAnalyse;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnWizardImport;
		private System.Windows.Forms.ToolStripButton btnCancel;
		private System.Windows.Forms.ToolStripDropDownButton btnFailedRemove;
		private System.Windows.Forms.ToolStripMenuItem failedImportsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importsWithWarningsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem successfulImportsToolStripMenuItem;
		private BriveTor.ASM.Common.Controls.GALNORIOToolStrip directImportToolStrip;
		private System.Windows.Forms.ToolStripButton btnMSISelectFolders;
		private System.Windows.Forms.ToolStripButton btnDirectImportConfiguration;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private BriveTor.ASM.Common.Controls.GALNORIOToolStrip installCaptureToolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		public BriveTor.ASM.Common.Controls.ToolStripCheckedBox cbUseAutoClick;
		private System.Windows.Forms.ToolStripButton btnFindMSIWrappers;
		private System.Windows.Forms.ToolStripButton btnInstallCaptureConfiguration;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripLabel virtMachineLbl;
		private System.Windows.Forms.ToolStripComboBox vmsToolStripComboBox;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private BriveTor.ASM.Common.Controls.ToolStripCheckedBox cbSelectMSTs;
		private BriveTor.ASM.Common.Controls.ToolStripCheckedBox cbExpandMSTs;
		private System.Windows.Forms.ToolStripButton btnShowProgress;
		private BriveTor.ASM.Controls.FirstRunInformation firstRunInformation;
		private System.Windows.Forms.ToolStripLabel importGroupLbl;
		private System.Windows.Forms.ToolStripLabel installCaptureGroupImportLbl;
		private System.Windows.Forms.ToolStripLabel directImportgroupImportLbl;
		private System.Windows.Forms.ToolStripLabel installCaptureGroupLbl;
		public BriveTor.ASM.Applications.Controls.ToolStripGroupSelectionControl directImportGroupSelection;
		public BriveTor.ASM.Applications.Controls.ToolStripGroupSelectionControl installCaptureGroupSelection;
		private System.Windows.Forms.ToolStripButton toolstripProperties;
		private System.Windows.Forms.ToolStripButton toolstripDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripButton bCaptureDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripButton bCaptureProperties;
		private System.Windows.Forms.ContextMenuStrip contextProperties;
		private BriveTor.ASM.Common.Controls.GALNORIOToolStrip miniToolStrip;
		private System.Windows.Forms.ToolStripMenuItem bSelect;
		private System.Windows.Forms.ToolStripMenuItem bDeselect;
		private System.Windows.Forms.ToolStripMenuItem bInvert;
		#region Defines

		/// <summary>
		/// The DataTableCollection name indexer returns null when no table has that name, so
		/// callers such as UpdateAutoClickReplaceable test for null before use.
		/// </summary>
		private DataTable TableDirect { get { return importDataSet.Tables["Direct"]; } }
		private DataTable TableInstallCapture { get { return importDataSet.Tables["InstallCapture"]; } }
		private ASMParent ASMParent
		{
			// Cast of the parent form: null when the form has no parent, and an
			// InvalidCastException when the parent is not an ASMParent.
			get { return (ASMParent)this.ParentForm; }
		}

		private void FireSelectionChanged()
		{
			// Fresh lists are made before scanning, so an id unchecked since the last call drops
			// out instead of lingering.
			checkedDirectImportIds = new List<int>();
			checkedInstallCaptureIds = new List<int>();
			// Both grids must be bound to a DataSet holding the named table, or the as-cast gives
			// null and the Rows access throws.
			foreach (DataRow row in (gridInstallCapture.DataSource as DataSet).Tables["InstallCapture"].Rows)
			{
				if ((bool)row[selectedToken])
					checkedInstallCaptureIds.Add((int)row["ID"]);
			}

			foreach (DataRow row in (gridDirectImport.DataSource as DataSet).Tables["Direct"].Rows)
			{
				if ((bool)row[selectedToken])
					checkedDirectImportIds.Add((int)row["ID"]);
			}

			// The handler receives an empty array, so subscribers read checkedDirectImportIds and
			// checkedInstallCaptureIds rather than the argument.
			if (selectionChangedHandler != null)
				selectionChangedHandler(new int[] { });

			// Passes the checked count and the total grid rows to the tab caption format; with 2
			// of 5 rows checked the arguments are 2 and 5.
			this.tpDirectImport.Text = String.Format(Resources.Direct_Import___0, checkedDirectImportIds.Count, Enumerable.Count(gridDirectImport.Rows));
			this.tpInstallCapture.Text = String.Format(Resources.Install_Capture___0, checkedInstallCaptureIds.Count, Enumerable.Count(gridInstallCapture.Rows));
		}
		#endregion

		private SummaryControl SummaryCtrl
		{
			// Created on first access and reused after; the constructor's first use creates it, so
			// the Dock setting applies to the same instance added to Panel1.
			get { return _summaryCtrl ?? (_summaryCtrl = new SummaryControl()); }
		}

		private ProcessingFile CurrentLogRow { get; set; }

		private int TasksCount { get; set; }

		private System.Xml.XmlDocument TaskCompletionResult { get; set; }

		private int TotalFiles { get; set; }

		private int MsiFailedFiles { get; set; }

		private int NonMsiFailedFiles { get; set; }

		private int MsiSuccessfullFiles { get; set; }

		private int NonMsiSuccessfullFiles { get; set; }

		private int MsiProcessedFiles { get; set; }

		private int NonMsiProcessedFiles { get; set; }

		private int SucceededFiles { get; set; }

		private int FilesWithWarnings { get; set; }

		private bool AllFilesProcessed
		{
			// Warnings and the processed counters play no part here: with TotalFiles 10,
			// SucceededFiles 7, MsiFailedFiles 2 and NonMsiFailedFiles 1 the sum is 10 and this is
			// true.
			get { return SucceededFiles + MsiFailedFiles + NonMsiFailedFiles == TotalFiles; }
		}

		private ImportSteps Steps
		{
			// Same lazy pattern as SummaryCtrl: one ImportSteps instance is made on first use and
			// kept.
			get { return _steps ?? (_steps = new ImportSteps()); }
		}

		private void CancelImport()
		{
			// Does nothing when no task broker has been set.
			if (m_tm != null)
				m_tm.Cancel();
		}

		private RestartData Restart
		{
			get { return _restart ?? (_restart = new RestartData()); }
		}

		public bool IsMixedAutoClick
		{
			// True only when both counts are positive, e.g. 3 rows with auto-click and 2 without;
			// 3 and 0 gives false.
			get { return useAutoClickCount > 0 && notUseAutoClickCount > 0; }
		}

		/// <summary>
		///     Initialize the import form
		/// </summary>
		public ImportForm() : base(HelpMapping.ImportForm)
		{
			TasksCount = 0;
			InitializeComponent();
			// VM configurations are fetched only for users allowed to use install capture.
			if(HavePermissionsToUseInstallCapture())
				VMConfigurationFacade.RetrieveUserVMConfigurations();

			splitContainer1.SplitterDistance = 110;
			// The summary control fills Panel1, which is then collapsed further down, so the
			// summary starts hidden.
			splitContainer1.Panel1.Controls.Add(SummaryCtrl);
			SummaryCtrl.Dock = DockStyle.Fill;
			
			btnWizardGoToAnalyse.Name = PermissionHelper.Instance.GetName(GetType(), btnWizardGoToAnalyse.GetType(), "btnWizardGoToAnalyse");
			btnWizardGoToAnalyse.Paint += PermissionHelper.Instance.ControlShowPermission;

			btnSaveTo.Enabled = false;

			currentGrid = gridDirectImport;
			loading = true;
			// The lambda reads the button lists when it runs, not when it is attached, so those
			// lists may be built later in this constructor; its int[] argument is ignored.
			SelectionChanged += ((int[] i) =>
			                     	{
			                     		bool directEnabled = checkedDirectImportIds.Count > 0;
			                     		bool installCaptureEnabled = checkedInstallCaptureIds.Count > 0;
			                     		foreach (var item in installButtonsToValidate)
			                     			item.Enabled = installCaptureEnabled;
			                     		foreach (var item in directButtonsToValidate)
			                     			item.Enabled = directEnabled;
			                     		foreach (var item in bothButtonsToValidate)
			                     			item.Enabled = directEnabled ? directEnabled : installCaptureEnabled;
			                     	});
			splitContainer1.Panel1Collapsed = true;

			// Toggling a header check box recomputes the selection lists and tab titles through
			// FireSelectionChanged.
			gridInstallCapture.AfterHeaderCheckStateChanged += gridInstallCapture_AfterHeaderCheckStateChanged;
			gridDirectImport.AfterHeaderCheckStateChanged += gridDirectImport_AfterHeaderCheckStateChanged;

			logViewForm = new LogViewForm();
			// When the user closes the log view, HideLog runs.
			logViewForm.OnFormClosingByUser += ((o, e) => HideLog());

			firstRunInformation.InitializeActionLinks("You can {Browse} to select individual files ");
			firstRunInformation.InitializeHelpLinks("or learn more about {Importing Applications}");
			// The link texts checked in firstRunInformation1_OnLinkClicked are the braced words in
			// these two strings.
			firstRunInformation.OnLinkClicked += firstRunInformation1_OnLinkClicked;
			firstRunInformation.CloseLinkVisible = true;

			// Each group selection control writes only to its own table, so a group picked on one
			// tab never changes rows on the other.
			directImportGroupSelection.OnMultipleGroupsSelected += (o, e) => OnMultipleGroupsSelected(TableDirect, directImportGroupSelection);
			installCaptureGroupSelection.OnMultipleGroupsSelected += ((o, e) => OnMultipleGroupsSelected(TableInstallCapture, installCaptureGroupSelection));

			firstRunInformation.Visible = false;
			directButtonsToValidate = new List<ToolStripItem>
			                      	{
			                      		toolstripProperties,
			                      		toolstripDelete
			                      	};
			installButtonsToValidate = new List<ToolStripItem>
			                      	{
			                      		bCaptureDelete,
			                      		bCaptureProperties
			                      	};
			bothButtonsToValidate = new List<ToolStripItem>
			                      	{
			                      		btnWizardImport,
			                      		btnWizardGoToAnalyse
			                      	};
			// Every validated button starts disabled, because no rows are checked yet.
			foreach (var item in installButtonsToValidate)
				item.Enabled = false;
			foreach (var item in directButtonsToValidate)
				item.Enabled = false;
			foreach (var item in bothButtonsToValidate)
				item.Enabled = false;

			// Runs last, after InitializeComponent has created cbUseAutoClick.
			InitializeAutoClick();
		}

		void gridDirectImport_AfterHeaderCheckStateChanged(object sender, Infragistics.Win.UltraWinGrid.AfterHeaderCheckStateChangedEventArgs e)
		{
			FireSelectionChanged();
		}

		void gridInstallCapture_AfterHeaderCheckStateChanged(object sender, Infragistics.Win.UltraWinGrid.AfterHeaderCheckStateChangedEventArgs e)
		{
			FireSelectionChanged();
		}

		private void InitializeAutoClick()
		{
			// First() throws InvalidOperationException when the user has no execution profiles.
			VMExecutionProfile profile = UserProfile.Instance.PersistentData.ExecutionProfiles.First();
			if (profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
			{
				// The box is checked only when the stored replaceable equals the configured
				// auto-click value; any other value, including an empty string, leaves it
				// unchecked.
				cbUseAutoClick.MyCheckBox.Enabled = true;
				cbUseAutoClick.MyCheckBox.Checked = profile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue;
			}
			else
			{
				// The Enabled state is left unchanged here; only the check mark is cleared.
				cbUseAutoClick.MyCheckBox.Checked = false;
			}
		}

		public void RefreshAutoClickOption()
		{
			if (IsMixedAutoClick)
			{
				// Three-state mode is turned on only here, so the indeterminate state appears only
				// for a mixed selection.
				cbUseAutoClick.MyCheckBox.ThreeState = true;
				cbUseAutoClick.MyCheckBox.CheckState = CheckState.Indeterminate;
			}
			else
			{
				// When both counters are zero, neither branch runs and the current Checked value
				// is kept.
				if (useAutoClickCount > 0)
					cbUseAutoClick.MyCheckBox.Checked = true;
				else if (notUseAutoClickCount > 0)
					cbUseAutoClick.MyCheckBox.Checked = false;

				// Turning three-state off and syncing CheckState to Checked clears any
				// indeterminate state left from a mixed selection.
				cbUseAutoClick.MyCheckBox.ThreeState = false;
				cbUseAutoClick.MyCheckBox.CheckState = cbUseAutoClick.MyCheckBox.Checked == true ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		#region AssignAppsToGroup

		private void OnMultipleGroupsSelected(DataTable dtTable, ToolStripGroupSelectionControl groupSelection)
		{
			// Only checked rows change; the same group text and id list go to every one, and the
			// visible Group column gets the text.
			List<DataRow> rows = dtTable.Rows.OfType<DataRow>().Where(r => (bool)r[selectedToken]).ToList();
			string stringIds = groupSelection.SelectedGroupText;
			List<int> ids = groupSelection.SelectedGroupIds;
			rows.ForEach(r => {
			             	ProcessingFile pf = (ProcessingFile)r[processingfileToken];
							pf.SelectedGroupText = stringIds;
							pf.SelectedGroupIds = ids;
							r["Group"] = stringIds;});

		}
		#endregion AssignAppsToGroup

		#region Event Handling

		private void firstRunInformation1_OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The match ignores case because both sides are compared in upper case; the Browse
			// link reuses the button handler with null arguments.
			if (((LinkLabel)sender).Text.ToUpper() == "BROWSE")
				btnBrowse_Click(null, null);
			if (((LinkLabel)sender).Text.ToUpper() == "IMPORTING APPLICATIONS")
				this.ASMParent.RequestHelp(HelpMapping.ImportingApplications);
		}

		/// <summary>
		/// Checks if queueing is enabled
		/// </summary>
		private bool IsQueueingEnabled()
		{
			bool queuemanager_enabled;
			try
			{
				// Any exception from the facade counts as queueing disabled rather than being
				// passed to the caller.
				queuemanager_enabled = ProcessingQueueFacade.GetQueueEnabled();
			}
			catch(Exception)
			{
				return false;
			}
			return queuemanager_enabled;
		}

		private void btnSearch_Click(object sender, EventArgs e)
		{
			// The dialog is pre-filled from the saved user profile, with "*" as the file filter
			// when none is saved.
			SearchForApplicationsDialog dialog = new SearchForApplicationsDialog
												{
												    cbFilname = { Text = String.IsNullOrEmpty(UserProfile.Instance.PersistentData.ImportSearchFilters) ? "*" : UserProfile.Instance.PersistentData.ImportSearchFilters  },
												    tbDirectory = { Text = UserProfile.Instance.PersistentData.ImportSearchFolder },
												    chkNonMsi = { Checked = UserProfile.Instance.PersistentData.ImportChkNonMsi },
												    chkMSI = { Checked = UserProfile.Instance.PersistentData.ImportChkMsi },
													IncludeMSTFiles = UserProfile.Instance.PersistentData.ImportChkMst
												};
			List<FileInfoEx> importFiles = new List<FileInfoEx>();

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Choices are written back to the persistent profile only when the dialog returns
				// OK.
				UserProfile.Instance.PersistentData.ImportSearchFilters = dialog.cbFilname.Text;
				UserProfile.Instance.PersistentData.ImportSearchFolder = dialog.tbDirectory.Text;
				UserProfile.Instance.PersistentData.ImportChkMsi = dialog.chkMSI.Checked;
				UserProfile.Instance.PersistentData.ImportChkNonMsi = dialog.chkNonMsi.Checked;
				UserProfile.Instance.PersistentData.ImportChkMst = dialog.IncludeMSTFiles;

				importFiles.AddRange(from f in dialog.FoundFiles select new FileInfoEx(f));
			}
			// Runs on every dialog outcome; when the dialog is cancelled it gets the empty list,
			// with the dialog's group ids and MST flag.
			FilterValidFiles(importFiles, dialog.SelectedGroupIds, dialog.IncludeMSTFiles);
		}



		private void cbAutoClick_Click(object sender, EventArgs e)
		{
			// The grids are redrawn only when at least one row's profile held the auto-click
			// replaceable.
			bool changed_flag = UpdateAutoClickReplaceable();
			if (changed_flag)
				UpdateGrids();
		}

		private bool UpdateAutoClickReplaceable()
		{
			bool anyData = false;

			// Returns false when the DataSet has no "InstallCapture" table yet.
			if (TableInstallCapture == null)
				return false;

			foreach (DataRow dr in TableInstallCapture.Rows)
			{
				// Reads column 10 by position, so the ProcessingFile must stay at that index; rows
				// whose value there is not a ProcessingFile, or whose profile lacks the key, are
				// skipped.
				object val = dr[10];
				if (val is ProcessingFile && ((ProcessingFile)val).ExecutionProfile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
				{
					var profile = ((ProcessingFile)val).ExecutionProfile;
					// Called before the replaceable is overwritten, so it receives the profile
					// while it still holds the old value.
					UpdateUseAutoClickStatsOnEdit(profile);
					// Unchecked writes an empty string rather than removing the key, so the row
					// still counts on later clicks.
					profile.ProfileReplaceables[_useAutoClickRepName] = cbUseAutoClick.MyCheckBox.Checked ? _useAutoClickRepValue : string.Empty;
					anyData = true;
				}
			}
			// Runs even when no row changed, so the check box is redrawn from the current counters
			// on every click.
			RefreshAutoClickOption();

			return anyData;
		}
		#endregion
	}
}
