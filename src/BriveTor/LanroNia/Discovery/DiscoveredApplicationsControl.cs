using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Size = System.Drawing.Size;

namespace BriveTor.LanroNia.Discovery
{
    public partial class DiscoveredApplicationsControl : UserControl, ISelection, ICheckable
    {
        #region Events

        public delegate void operationStarted(String message);
        public event operationStarted OnOperationStarted;

        public delegate void operationFinished();
        public event operationFinished OnOperationFinished;

        #endregion

        #region Private members

        private bool _discover_apps_complete;
        private bool _deployed_pkgs_complete;

        private BriveTor.LanroNia.Discovery.Models.DiscoveredApplicationsModel _discovered_apps_model;
        private DiscoveredApplicationsViewModel _view_model;
        private BriveTor.LanroNia.Discovery.Models.DeployedPackagesModel _deployed_pkgs_model;
        private String _lanronia_base_url;
        private String _user_token;

        private CheckBoxOnHeader_CreationFilter _creation_filter = new CheckBoxOnHeader_CreationFilter();

        private IHostLakesideDiscovery _host;

        private System.ComponentModel.PropertyChangedEventHandler _prop_changed_handler;

        #endregion

        #region Constructor

        public DiscoveredApplicationsControl()
        {
            InitializeComponent();

            btnVisualise.Visible = toolStripSeparator1.Visible = false;
            ugDiscoveredApps.InitializeLayout += new InitializeLayoutEventHandler(ultraGrid1_InitializeLayout);
            ugDiscoveredApps.AfterRowActivate += new EventHandler(ugDiscoveredApps_AfterRowActivate);
            ugDiscoveredApps.ClickCell += new ClickCellEventHandler(ugDiscoveredApps_ClickCell);
            
            DiscoveredApplicationViewModel.ScoreThreshold = 45; 
            cboSuggestionFilter.SelectedIndex = 2;
            _creation_filter.SelectionChanged += new SelectionChangedHandler(_create_filter_SelectionChanged);

            ugDiscoveredApps.AfterSortChange += new BandEventHandler(ug_AfterSortChange);
            ugSuggestedPackages.AfterSortChange += new BandEventHandler(ug_AfterSortChange);

            dlgSaveFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlgSaveFile.FileName = "Discovered Applications.csv";
        }

        private void ug_AfterSortChange(object sender, BandEventArgs e)
        {
            // Now put these back in order
            renameIDColumnConsecutively((UltraGrid)sender);
        }

        private void renameIDColumnConsecutively(UltraGrid grid)
        {
            int rowCount = grid.Rows.Count;
            int currentCount = 0;
            for (int row = 0; row < rowCount; row++)
            {
                if (!grid.Rows[row].IsFilteredOut && !grid.Rows[row].Hidden)
                {
                    currentCount++;
                    try 
                    {
                        if (grid.Rows[row].Cells != null)
                        {
                            grid.Rows[row].Cells["ID"].SetValue(currentCount, false);
                        }
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException("Problem occured while reorganising row counts");
                    }
                }
            }
        }

        private void ugDiscoveredApps_ClickCell(object sender, ClickCellEventArgs e)
        {
            if (_rightClickForRationalization)
            {
                if (e.Cell.Column.Key == "RationalizationState")
                {

                    _rightClickForRationalization = false;

                    Rectangle rect = e.Cell.GetUIElement().Rect;
                    Point menuStripPostion = rect.Location;
                    for (Control control = ugDiscoveredApps; control != null; control = control.Parent)
                    menuStripPostion.Offset(control.Location);
                    menuStripPostion.Offset(ugDiscoveredApps.Location);

                    cmRationalizationState.Show(menuStripPostion);
                    return;
                }
            }

            if ((e.Cell.Column.Key == "Info") || (e.Cell.Column.Key == "Name"))
            {
                if (!e.Cell.IsFilterRowCell)
                {
                    DiscoveredApplicationViewModel app = (DiscoveredApplicationViewModel)e.Cell.Row.ListObject;
                    Control ctrl = app.GetDetailsControl(this, _discovered_apps_model.Discoverer.Settings);
                    ctrl.Dock = DockStyle.Fill;
                    DialogForm frm = new DialogForm() { Text = "Application Details" };
                    frm.panel1.Controls.Add(ctrl);
                    frm.btnCancel.Visible = false;
                    frm.btnOK.Left = frm.btnCancel.Left;
                    frm.CancelButton = frm.btnOK;
                    frm.btnOK.Click += (o, e2) => { frm.Close(); };
                    frm.Size = new Size(500, 500);
                    frm.MinimumSize = new Size(500, 500);
                    frm.Show(this);
                }
            }
        }

        private bool _rightClickForRationalization = false;
        private void rationalizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Int32 valueListKey = 0;
            if (sender == reviewToolStripMenuItem) valueListKey = 0;
            if (sender == migrateToolStripMenuItem) valueListKey = 1;
            if (sender == retireToolStripMenuItem) valueListKey = 2;


            List<UltraGridRow> rowsToChange = new List<UltraGridRow>();
            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                GetRowsForRationalizationState(row, rowsToChange);
            }

            ugDiscoveredApps.PerformAction(UltraGridAction.ExitEditMode);
            ugDiscoveredApps.PerformAction((UltraGridAction)24);

            foreach (UltraGridRow row in rowsToChange)
            {
                row.Cells["RationalizationState"].Value = valueListKey;
                row.Update();
            }
            ugDiscoveredApps.PerformAction(UltraGridAction.ExitEditMode);
            ugDiscoveredApps.Refresh();
        }

        private void GetRowsForRationalizationState(UltraGridRow ultraGridRow, List<UltraGridRow> ultraGridRowList)
        {
            if (ultraGridRow.IsGroupByRow)
            {
                foreach (UltraGridRow innerUltraGridRow in ultraGridRow.ChildBands[0].Rows)
                {
                    GetRowsForRationalizationState(innerUltraGridRow, ultraGridRowList);
                }
            }
            else
            {
                if (ultraGridRow.Cells["RationalizationState"].Selected)
                {
                    ultraGridRowList.Add(ultraGridRow);
                }
            }
        }

        private void ugDiscoveredApps_AfterRowActivate(object sender, EventArgs e)
        {
            // Does something whenever a new row of the discovered applications grid is activated
            // Finds all compatible packages from the discovered row and displays these in the compatible packages grid
            DiscoveredApplicationViewModel viewModel = null;

            if (ugDiscoveredApps.ActiveRow != null)
            {
                viewModel = (DiscoveredApplicationViewModel)ugDiscoveredApps.ActiveRow.ListObject;
            }

            if (viewModel != null)
            {
                int index = cboSuggestionFilter.FindStringExact(Enum.GetName(typeof(PackageViewModel.SuggestionConfidenceEnum), viewModel.BestSuggestion));
                cboSuggestionFilter.SelectedIndex = index == -1 ? cboSuggestionFilter.Items.Count - 1 : index;
            }

            UpdateDetailsPanel();
        }

        private void UpdateDetailsPanel()
        {
            // Does something whenever a new row of the discovered applications grid is activated
            // Finds all compatible packages from the discovered row and displays these in the compatible packages grid

            DiscoveredApplicationViewModel viewModel = null;

            if (ugDiscoveredApps.ActiveRow != null)
            {
                viewModel = (DiscoveredApplicationViewModel)ugDiscoveredApps.ActiveRow.ListObject;
            }

            List<PackageViewModel> filtered_matched_pkgs = null;

            if (viewModel != null)
            {
                List<PackageViewModel> mpkg = viewModel.ManagedPackage;
                filtered_matched_pkgs = viewModel.MatchedPackages.Where(pkg => pkg.Score >= DiscoveredApplicationViewModel.ScoreThreshold).ToList();

                if (mpkg != null && mpkg.Count > 0)
                {
                    viewModel.Model.ChangesAreFromSystem = true;

                    foreach (PackageViewModel mat in filtered_matched_pkgs)
                    {
                        if ((mat.Name == mpkg[0].Name) &&
                            (mat.Manufacturer == mpkg[0].Manufacturer) &&
                            (mat.Version == mpkg[0].Version) &&
                            (mat.InstallCommand == mpkg[0].InstallCommand))
                        {
                            mat.Chosen = true;
                            break;
                        }
                    }
                    viewModel.Model.ChangesAreFromSystem = false;
                }
            }

            ugSuggestedPackages.DataSource = filtered_matched_pkgs;
            if (filtered_matched_pkgs != null)
            {
                foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn col in ugSuggestedPackages.DisplayLayout.Bands[0].Columns)
                {
                    if (col.DataType == typeof(bool))
                    {
                        col.Width = 60;
                    }

                    if (col.IsReadOnly && col.DataType == typeof(bool))
                    {
                        SetBooleanColumnValueList(ugSuggestedPackages.DisplayLayout, ugSuggestedPackages.DisplayLayout.Bands[0], col);
                    }

                    if (col.Key == "Confidence")
                    {
                        col.Width = 60;
                    }

                    switch (col.Key)
                    {
                        case "Name":
                            col.Width = 200;
                            break;

                        case "Manufacturer":
                            col.Width = 200;
                            break;
                    }
                }
            }
            btnChoosePackage.Enabled = viewModel != null;
            cboSuggestionFilter.Enabled = viewModel != null;

            if (!ugSuggestedPackages.DisplayLayout.Bands[0].Columns.Exists("ID"))
            {
                var col = ugSuggestedPackages.DisplayLayout.Bands[0].Columns.Insert(0, "ID");
                col.Header.Caption = "";
                col.CellActivation = Activation.Disabled; // make the cell uneditable
                col.DataType = typeof(int);
                col.AllowRowFiltering = DefaultableBoolean.False;
                col.AllowGroupBy = DefaultableBoolean.False;
                col.MinWidth = 35;
                col.MaxWidth = 35;
                col.CellAppearance.BackColor = Color.FromArgb(240, 240, 240);
            }

            ug_AfterSortChange(ugSuggestedPackages, new BandEventArgs(ugSuggestedPackages.DisplayLayout.Bands[0]));
        }

        #endregion

        #region Properties

        public void Init(
            String lanronia_base_url,
            String user_token,
	        IHostLakesideDiscovery config_provider
        )
        {

            try
            {
                _lanronia_base_url = lanronia_base_url;
                _user_token = user_token;
                _host = config_provider;

                _discover_apps_complete = false;
                _deployed_pkgs_complete = false;

                LakesideConnector connector;

                try
                {
                    connector = new LakesideConnector(_host.GetConfig(), true);
                }
                catch (Exception e)
                {
                    throw new Exception("Failed to retrieve data from the SysTrack database due to error: " + e.Message);
                }

                _discovered_apps_model = new BriveTor.LanroNia.Discovery.Models.DiscoveredApplicationsModel(
                    connector,
                    lanronia_base_url,
                    user_token);

                if (_view_model != null)
                {
                    _view_model.PropertyChanged -= _prop_changed_handler;
                }

                _prop_changed_handler = new System.ComponentModel.PropertyChangedEventHandler(_view_model_PropertyChanged);
                _view_model = new DiscoveredApplicationsViewModel(_discovered_apps_model);
                _view_model.PropertyChanged += _prop_changed_handler;

                ugDiscoveredApps.CreationFilter = this._creation_filter as IUIElementCreationFilter;

                ugDiscoveredApps.DataSource = null;
                ugDiscoveredApps.DataSource = _view_model.DiscoveredApplications;
                ugDiscoveredApps.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
                ugDiscoveredApps.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                ugDiscoveredApps.DisplayLayout.Override.CellAppearance.BorderColor = BriveTorColours.Border;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UniqueIdentifier"].Hidden = true;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Selected"].Hidden = true;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["DiscoveredMachines"].Hidden = true;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["DiscoveredUsers"].Hidden = true;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Changed"].Hidden = true;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["RationalizationState"].Width = 80;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["RationalizationState"].ValueList = ugDiscoveredApps.DisplayLayout.ValueLists[0];

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Name"].Width = 200;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Name"].CellAppearance.ForeColor = Color.Blue;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Manufacturer"].Width = 200;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Version"].Width = 100;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["InstalledMachines"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["InstalledMachinesPercent"].Width = 50;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveMachines"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveMachinesPercent"].Width = 50;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveUsers"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveUsersPercent"].Width = 50;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["TotalUses"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerYear"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerMonth"].Width = 50;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerDay"].Width = 50;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["FirstUse"].Width = 100;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["LastUse"].Width = 100;

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["BestSuggestion"].Width = 60;

                // Do the column captions
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["RationalizationState"].Header.Caption = "Rationalize";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["InstalledMachines"].Header.Caption = "Installed Machines";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["InstalledMachinesPercent"].Header.Caption = "% Installed Machines";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveMachines"].Header.Caption = "Active Machines";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveMachinesPercent"].Header.Caption = "% Active Machines";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveUsers"].Header.Caption = "Active Users";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["ActiveUsersPercent"].Header.Caption = "% Active Users";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["TotalUses"].Header.Caption = "Usage Count";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerYear"].Header.Caption = "Usage Per Year";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerMonth"].Header.Caption = "Usage Per Month";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["UsesPerDay"].Header.Caption = "Usage Per Day";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["FirstUse"].Header.Caption = "First Usage";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["LastUse"].Header.Caption = "Last Usage";
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["BestSuggestion"].Header.Caption = "Best Suggestion";

                // Insert the 'ID' column at the front, which counts the rows
                if (!ugDiscoveredApps.DisplayLayout.Bands[0].Columns.Exists("ID"))
                {
                    UltraGridColumn col = ugDiscoveredApps.DisplayLayout.Bands[0].Columns.Insert(0, "ID");
                    col.DataType = typeof(int);
                    col.Header.Caption = "";
                    col.CellActivation = Activation.Disabled; // make the cell uneditable
                    col.AllowRowFiltering = DefaultableBoolean.False;
                    col.AllowGroupBy = DefaultableBoolean.False;
                    col.SortComparer = null;
                    col.MinWidth = 35;
                    col.MaxWidth = 35;
                    col.CellAppearance.BackColor = Color.FromArgb(240, 240, 240);
                }

                foreach (UltraGridBand band in ugDiscoveredApps.DisplayLayout.Bands)
                    foreach (UltraGridColumn col in band.Columns)
                    {
                        col.Header.TextOrientation = Infragistics.Win.TextOrientationInfo.Horizontal90Degrees;
                        col.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
                        col.Header.Appearance.TextVAlign = Infragistics.Win.VAlign.Bottom;

                        if (col.DataType == typeof(int))
                            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

                        if ((col.DataType == typeof(DateTime)) || (col.DataType == typeof(DateTime?)))
                            col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
                    }

                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Name"].Header.TextOrientation = Infragistics.Win.TextOrientationInfo.Horizontal;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Manufacturer"].Header.TextOrientation = Infragistics.Win.TextOrientationInfo.Horizontal;
                ugDiscoveredApps.DisplayLayout.Bands[0].Columns["Version"].Header.TextOrientation = Infragistics.Win.TextOrientationInfo.Horizontal;

                ugSuggestedPackages.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;  

                bwDiscoverApps.WorkerSupportsCancellation = true;
                bwDiscoverApps.WorkerReportsProgress = false;

                // Indicate to the GUI that the discovery is in progress                
                _view_model.Status = "Discovering applications";
                _view_model.OperationInProgress = true;
                bwDiscoverApps.RunWorkerAsync();

                _deployed_pkgs_model = new BriveTor.LanroNia.Discovery.Models.DeployedPackagesModel(
                    lanronia_base_url,
                    user_token);

                bwRetrieveDeployedPackages.WorkerSupportsCancellation = true;
                bwRetrieveDeployedPackages.WorkerReportsProgress = false;
                bwRetrieveDeployedPackages.RunWorkerAsync();

            }
            catch (Exception e)
            {
                ThemedMessageBox msg = new ThemedMessageBox("Error", "Failed to initialise the Discovery data", e.Message);
                msg.ShowDialog(this);
            }
        }

        private void _view_model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           
            switch (e.PropertyName)
            {
                case "Status":
                    if (_view_model.Status == "Complete")
                    {
                        // With Refresh completed, sort by descending number of machines
                        ugDiscoveredApps.DisplayLayout.Bands[0].SortedColumns.Add("InstalledMachines", true);
                    }

                    break;

                case "OperationInProgress":
                    if (_view_model.OperationInProgress)
                    {
                        OnOperationStarted("Please wait while BriveTor reads discovery information from Lakeside SysTrack.");
                    }
                    else
                    {
                        OnOperationFinished();
                    }
                    break;

                case "Changed":
                    if (_view_model.DiscoveredApplications.FirstOrDefault(m => m.Changed) == null)
                    {
                        btnApplyChanges.Enabled = false;
                    }
                    else
                    {
                        btnApplyChanges.Enabled = true;
                    }
                    break;
            }                   
        }

        private void LinkDiscoveredWithDeployed()
        {
            if (_discover_apps_complete && !_deployed_pkgs_complete)
            {
                // Indicate to the GUI that the discovery is in progress                
                _view_model.Status = "Enumerating managed packages";
            }
            if (_deployed_pkgs_complete && _discover_apps_complete)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback((obj) =>
                {
                    _view_model.LinkDiscoveredWithDeployed(_deployed_pkgs_model);
                }));

            }
        }

        private void ultraGrid1_CellChange(object sender, CellEventArgs e)
        {
            if (sender == ugDiscoveredApps)
            {
                if (e.Cell is UltraGridFilterCell) return;

                // Tick checkboxes for selected rows and untick checkboxes for unselected rows
                if (ugDiscoveredApps.ActiveCell != null && ugDiscoveredApps.ActiveCell.Column.Key == "RationalizationState")
                {
                    if (e.Cell.Text == "Review" || e.Cell.Text == "Migrate" || e.Cell.Text == "Retire")
                    {
                        ugDiscoveredApps.PerformAction(UltraGridAction.ExitEditMode);
                        ugDiscoveredApps.ActiveCell.Row.Update();
                        ugDiscoveredApps.Refresh();
                    }
                    else
                    {
                        ugDiscoveredApps.PerformAction(UltraGridAction.NextCell);
                    }
                }
            }

            if (sender == ugSuggestedPackages)
            {
                if (e.Cell is UltraGridFilterCell) return;

                if (ugSuggestedPackages.ActiveCell != null && ugSuggestedPackages.ActiveCell.Column != null && ugSuggestedPackages.ActiveCell.Column.Key == "Chosen")
                {
                    ugSuggestedPackages.PerformAction(UltraGridAction.ExitEditMode);
                    ugSuggestedPackages.ActiveCell.Row.Update();
                    ugSuggestedPackages.Refresh();
                }
            }
        }

        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            using (ServiceCallForm frm = new ServiceCallForm("Saving changes", false))
            {
                DialogResult diag_res = frm.ShowDialog(ParentForm, bwApplyChanges);

                if (diag_res == DialogResult.Cancel)
                {
                    return;
                }

                if (frm.Error != null)
                {
                    ThemedMessageBox errmsg = new ThemedMessageBox("Failed to save the changes", "Encountered error while saving the changes", frm.Error.Message);
                    errmsg.ShowDialog(this);

                    // On error, clear the Discovered Apps and try to retrieve them from the database.
                    Init(_lanronia_base_url, _user_token, _host);

                }
            }

            ugDiscoveredApps.Refresh();
            UpdateDetailsPanel();
        }

        #endregion

        #region ISelection implementation

        public void SelectAll()
        {
            _creation_filter.aCheckBoxOnHeader_Select_Deselect(true, ugDiscoveredApps, false);
        }

        public void DeselectAll()
        {
            _creation_filter.aCheckBoxOnHeader_Select_Deselect(false, ugDiscoveredApps, false);
        }

        public void InvertSelection()
        {
            _creation_filter.aCheckBoxOnHeader_Select_Deselect(true, ugDiscoveredApps, true);
        }

        public void MarkSelection()
        {
            _creation_filter.MarkSelected(true, ugDiscoveredApps);
        }

        public void UnmarkSelection()
        {
            _creation_filter.MarkSelected(false, ugDiscoveredApps);
        }

        public void InvertMarked(bool fullSwitch)
        {
            _creation_filter.InvertMarked(ugDiscoveredApps);
        }

        public void DeleteMarked()
        {
        }

        public event SelectionChangedHandler SelectionChanged;

        private void _create_filter_SelectionChanged(int[] ids)
        {
            if (SelectionChanged != null)
                SelectionChanged(ids);
        }

        #endregion
        private void bwApplyChanges_DoWork(object sender, DoWorkEventArgs e)
        {
            _view_model.ApplyChanges();
        }

        private void bwDiscoverApps_DoWork(object sender, DoWorkEventArgs e)
        {
            _view_model.Discover();
        }

        private void bwRetrieveDeployedPackages_DoWork(object sender, DoWorkEventArgs e)
        {
            _deployed_pkgs_model.Retrieve();
        }

        private void bwDiscoverApps_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ThemedMessageBox msg = new ThemedMessageBox("Error", "Failed to discover apps due to error", e.Error.Message);
                msg.ShowDialog();
            }

            _discover_apps_complete = true;
            LinkDiscoveredWithDeployed();
        }

        private void bwRetrieveDeployedPackages_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ThemedMessageBox msg = new ThemedMessageBox("Error", "Failed to retrieve deployed apps due to error", e.Error.Message);
                msg.ShowDialog();
            }

            _deployed_pkgs_complete = true;
            LinkDiscoveredWithDeployed();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (_view_model != null && _view_model.Status != "Complete")
            {
                System.Windows.Forms.MessageBox.Show(this,"The previous refresh has not completed","Refresh already running");
                return;
            }

            Init(_lanronia_base_url, _user_token, _host);

            UpdateDetailsPanel();
            btnApplyChanges.Enabled = false;
        }

        private void btnConfiguration_Click(object sender, EventArgs e)
        {
            if (_host.ShowConfig())
            {            
                if (MessageBox.Show(this,"Would you like to refresh the view? Unsaved changes will be lost.", "Refresh contents?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Init(_lanronia_base_url, _user_token, _host);
                }
            }
        }

        private void btnMoveToImport_Click(object sender, EventArgs e)
        {
            IEnumerable<DiscoveredApplicationViewModel> selected_rows = ugDiscoveredApps.Rows.Where(row => row.Band.Index == 0 && !row.IsFilteredOut).Select(row => (DiscoveredApplicationViewModel)row.ListObject).Where(app_model => app_model.Managed && !app_model.Imported);
            _view_model.ApplyChanges(true);

            IEnumerable<DeployedPackage> deployed_pkgs = selected_rows.Select(app_model => app_model.GetPackageForInstallation());

            _host.AddToImport(deployed_pkgs, null, true);

        }

        #region UltraGrid cosmetics

        private void ultraGrid1_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Format the boolean approved column to display a green tick or a red cross

            foreach (UltraGridBand band in e.Layout.Bands)
            {
                foreach (UltraGridColumn ugColumn in band.Columns)
                {
                    if ((ugColumn.Key != "Changed") && ugColumn.IsReadOnly && ugColumn.DataType == typeof(bool))
                    {
                        SetBooleanColumnValueList(e.Layout, band, ugColumn);
                    }
                }
            }

            if (!e.Layout.ValueLists.Exists("Changed"))
            {
                // Add a green tick and red cross as appearances
                ValueList yesNoList = e.Layout.ValueLists.Add("Changed");
                ValueListItem yes = yesNoList.ValueListItems.Add(true, "Yes");

                yes.Appearance.Image = Images.tick_on;

                yes.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                ValueListItem no = yesNoList.ValueListItems.Add(false, "No");
                no.Appearance.Image = null;
                no.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                yesNoList.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayTextAndPicture;
            }

            UpdateDetailsPanel();
        }

        internal static void SetBooleanColumnValueList(UltraGridLayout layout, UltraGridBand band, UltraGridColumn col)
        {
            ValueList vl;
            if (!layout.ValueLists.Exists(band.Key + ":" + col.Key))
            {
                // Add a green tick and red cross as appearances
                vl = layout.ValueLists.Add(band.Key + ":" + col.Key);
                ValueListItem yes = vl.ValueListItems.Add(true, "Yes");

                yes.Appearance.Image = Images.tick_on;

                yes.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                ValueListItem no = vl.ValueListItems.Add(false, "No");
                no.Appearance.Image = null;
                no.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                vl.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayTextAndPicture;
            }
            else
            {
                vl = layout.ValueLists[band.Key + ":" + col.Key];
            }
            band.Columns[col.Key].ValueList = vl;
        }

        #endregion
        private void MatchRowToManaged(UltraGridRow row)
        {
            DiscoveredApplicationViewModel viewModel = (DiscoveredApplicationViewModel)row.ListObject;

            SelectDeployedPackageViewModel selviewmodel = new SelectDeployedPackageViewModel(viewModel.Model, _deployed_pkgs_model, viewModel.Model.ManagedPackage);

            SelectDeployedPackageControl mptctrl = new SelectDeployedPackageControl(selviewmodel);
            mptctrl.Dock = DockStyle.Fill;
            DialogForm frm = new DialogForm();
            frm.panel1.Controls.Add(mptctrl);
            frm.Text = "Select package";

            frm.Size = new Size(1024, 768);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                IEnumerable<PackageViewModel> chosen = selviewmodel.Packages.Where(pkg => pkg.Chosen == true);
                if (chosen.Count() == 0)
                {
                    MessageBox.Show(this, "Nothing was chosen.", "No change");
                    return;
                }
                else
                {
                    PackageViewModel linked = chosen.First();
                    
                    viewModel.SetManagedPackage(linked);
                    UpdateDetailsPanel();
                }
            }
        }

#if WPF // VisualiseDiscoveredApplicationsControl (WPF .xaml) can't be compiled here and is kept out; btnVisualise is hidden and has no Click handler
        private void btnVisualise_Click(object sender, EventArgs e)
        {
            if (_view_model == null)
                return;

            System.Windows.Forms.Integration.ElementHost ctrl = new System.Windows.Forms.Integration.ElementHost();
            ctrl.Dock = DockStyle.Fill;
            VisualiseDiscoveredApplicationsControl view = new VisualiseDiscoveredApplicationsControl(_view_model, _deployed_pkgs_model);
            ctrl.Child = view;

            DialogForm frm = new DialogForm();
            frm.Text = "Application Portfolio State";
            frm.panel1.Controls.Add(ctrl);
            frm.btnCancel.Visible = false;
            frm.btnOK.Left = frm.btnCancel.Left;
            frm.CancelButton = frm.btnOK;
            frm.btnOK.Click += (o,e2) => { frm.Close(); };
            frm.Size = new Size(1024, 768);
            frm.BackColor = System.Drawing.Color.Black;
            frm.Show(this);
        }
#endif

        private void btnChoosePackage_Click(object sender, EventArgs e)
        {
            if (ugDiscoveredApps.ActiveRow == null)
            {
                return;
            }

            MatchRowToManaged(ugDiscoveredApps.ActiveRow);
        }

        private void rbUserCommand_CheckedChanged(object sender, EventArgs e)
        {
            ugSuggestedPackages.Refresh();
        }

        private void btnNextRow_Click(object sender, EventArgs e)
        {
            int currentIndex = -1;
            if (ugDiscoveredApps.ActiveRow != null)
                currentIndex = ugDiscoveredApps.ActiveRow.VisibleIndex;

            UltraGridRow nextRow = ugDiscoveredApps.Rows.FirstOrDefault(row => row.VisibleIndex > currentIndex);

            ugDiscoveredApps.ActiveRow = nextRow;
        }

        private void MenuItemExportExcel_Click(object sender, EventArgs e)
        {
            if (dlgSaveFile.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(dlgSaveFile.OpenFile()))
                    {
                        // Export only the visible rows and columns
                        bool headerWritten = false;

                        foreach (var row in ugDiscoveredApps.Rows)
                        {
                            if (!row.IsFilteredOut)
                            {
                                var sb = new StringBuilder();
                                if (!headerWritten)
                                {
                                    foreach (var cell in row.Cells)
                                    {
                                        if (cell.Column.IsVisibleInLayout)
                                        {
                                            sb.Append(
                                                cell.Column.Header.Caption.Contains(',')
                                                ? string.Format("{0}{1}{0}", '"', cell.Column.Header.Caption)
                                                : cell.Column.Header.Caption);
                                            sb.Append(",");
                                        }
                                    }

                                    sb.Remove(sb.Length - 1, 1);
                                    sb.AppendLine();
                                    headerWritten = true;
                                }

                                foreach (var cell in row.Cells)
                                {
                                    if (cell.Column.IsVisibleInLayout)
                                    {
                                        sb.Append(
                                            cell.Text.Contains(',')
                                            ? string.Format("{0}{1}{0}", '"', cell.Text)
                                            : cell.Text);
                                        sb.Append(",");
                                    }
                                }

                                sb.Remove(sb.Length - 1, 1);
                                sw.WriteLine(sb.ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ThemedMessageBox msg = new ThemedMessageBox("Error", "Failed to export the Discovery data", ex.Message);
                    msg.ShowDialog(this);
                }
            }
        }

        private void MenuItemExportImportCSV_Click(object sender, EventArgs e)
        {
            if (dlgSaveFile.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(dlgSaveFile.OpenFile()))
                    {
                        // Export only the visible rows and columns
                        sw.WriteLine("Name,Manufacturer,Version,Filename,Silent Switch,Execution Profile,Group");

                        foreach (var row in ugDiscoveredApps.Rows)
                        {
                            if (!row.IsFilteredOut)
                            {
                                sw.Write(row.Cells["Name"].Text.Contains(',') ? string.Format("{0}{1}{0}", '"', row.Cells["Name"].Text) : row.Cells["Name"].Text);
                                sw.Write(',');
                                sw.Write(row.Cells["Manufacturer"].Text.Contains(',') ? string.Format("{0}{1}{0}", '"', row.Cells["Manufacturer"].Text) : row.Cells["Manufacturer"].Text);
                                sw.Write(',');
                                sw.Write(row.Cells["Version"].Text.Contains(',') ? string.Format("{0}{1}{0}", '"', row.Cells["Version"].Text) : row.Cells["Version"].Text);
                                sw.Write(',');
                                sw.WriteLine(",,,");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ThemedMessageBox msg = new ThemedMessageBox("Error", "Failed to export the Discovery data", ex.Message);
                    msg.ShowDialog(this);
                }
            }
        }

        private void ddbExport_Click(object sender, EventArgs e)
        {

        }

        private void cboSuggestionFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_view_model == null)
                return;

            switch (cboSuggestionFilter.SelectedIndex)
            {
                case -1:
                case 0:
                    _view_model.SetScoreThreshold(70);
                    break;

                case 1:
                    _view_model.SetScoreThreshold(50);
                    break;

                case 2:
                    _view_model.SetScoreThreshold(45);
                    break;

                case 3:
                    _view_model.SetScoreThreshold(35);
                    break;

                case 4:
                    _view_model.SetScoreThreshold(25);
                    break;
            }

            UpdateDetailsPanel();

        }
        private void filterSplitButton_ButtonClick(object sender, EventArgs e)
        {
            (sender as ToolStripSplitButton).ShowDropDown();
        }

        private void btnGroupDuplicates_Click(object sender, EventArgs e)
        {
            btnGroupDuplicates.Image = (btnGroupDuplicates.Checked ? Images.filter_on : Images.filter_off);
            applyDuplicatesView();
        }

        private void btnRationalizationState_Click(object sender, EventArgs e)
        {
            ToolStripButton btn = (ToolStripButton)sender;

            // Don't allow the last remainin filter to be removed
            if (!(btnReview.Checked || btnMigrate.Checked || btnRetire.Checked))
            {
                btn.Checked = true;
                return;
            }



            btn.Image = (btn.Checked ? Images.filter_on : Images.filter_off);
            applyRationalizationFilters();
        }

        private void btnInstalledMachines_DropDownOpening(object sender, EventArgs e)
        {
            clearInstalledMachinesFilters();

            int total = 0;
            int all = 0;
            int most = 0;
            int many = 0;
            int some = 0;
            int few = 0;
            int very_few = 0;

            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                if (!row.IsFilteredOut && !row.Hidden && !row.IsGroupByRow)
                {
                    int discovered_machines = (int)(row.GetCellValue("DiscoveredMachines"));
                    int installed_machines = (int)(row.GetCellValue("installedMachines"));
                    int installed_machines_percent = (int)(row.GetCellValue("installedMachinesPercent"));

                    total++;

                    if (discovered_machines == installed_machines)
                        all++;


                    if (installed_machines_percent > 75)
                    {
                        most++;
                    }
                    else if (installed_machines_percent > 25 && installed_machines_percent <= 75)
                    {
                        many++;
                    }
                    else if (installed_machines_percent > 10 && installed_machines_percent <= 25)
                    {
                        some++;
                    }
                    else if (installed_machines_percent >= 1 && installed_machines_percent <= 10)
                    {
                        few++;
                    }
                    else if (installed_machines_percent < 1)
                    {
                        very_few++;
                    }
                }
            }

            applyInstalledMachinesFilters();

            InstalledMachinesToolStripMenuItemAll.Text = string.Format("All [{0} app{1}]", all.ToString(), all == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemClear.Text = string.Format("Clear Filter [{0} app{1}]", total.ToString(), total == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemMost.Text = string.Format("Most (76 - 100%) [{0} app{1}]", most.ToString(), most == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemMany.Text = string.Format("Many (26 - 75%) [{0} app{1}]", many.ToString(), many == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemSome.Text = string.Format("Some (11 - 25%) [{0} app{1}]", some.ToString(), some == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemFew.Text = string.Format("Few (1 - 10%) [{0} app{1}]", few.ToString(), few == 1 ? "" : "s");
            InstalledMachinesToolStripMenuItemVeryFew.Text = string.Format("Very Few (<1%) [{0} app{1}]", very_few.ToString(), very_few == 1 ? "" : "s");
        }

        private void btnActiveMachines_DropDownOpening(object sender, EventArgs e)
        {
            clearActiveMachinesFilters();

            int total = 0;
            int all = 0;
            int none = 0;
            int most = 0;
            int many = 0;
            int some = 0;
            int few = 0;
            int very_few = 0;

            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                if (!row.IsFilteredOut && !row.Hidden && !row.IsGroupByRow)
                {
                    int discovered_machines = (int)(row.GetCellValue("DiscoveredMachines"));
                    int active_machines = (int)(row.GetCellValue("activeMachines"));
                    int active_machines_percent = (int)(row.GetCellValue("activeMachinesPercent"));

                    total++;

                    if (discovered_machines == active_machines)
                        all++;

                    if (active_machines == 0)
                        none++;

                    if (active_machines_percent > 75)
                    {
                        most++;
                    }
                    else if (active_machines_percent > 25 && active_machines_percent <= 75)
                    {
                        many++;
                    }
                    else if (active_machines_percent > 10 && active_machines_percent <= 25)
                    {
                        some++;
                    }
                    else if (active_machines_percent >= 1 && active_machines_percent <= 10)
                    {
                        few++;
                    }
                    else if (active_machines_percent < 1)
                    {
                        very_few++;
                    }
                }
            }

            applyActiveMachinesFilters();

            ActiveMachinesToolStripMenuItemAll.Text = string.Format("All [{0} app{1}]", all.ToString(), all == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemNone.Text = string.Format("None [{0} app{1}]", none.ToString(), none == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemClear.Text = string.Format("Clear Filter [{0} app{1}]", total.ToString(), total == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemMost.Text = string.Format("Most (76 - 100%) [{0} app{1}]", most.ToString(), most == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemMany.Text = string.Format("Many (26 - 75%) [{0} app{1}]", many.ToString(), many == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemSome.Text = string.Format("Some (11 - 25%) [{0} app{1}]", some.ToString(), some == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemFew.Text = string.Format("Few (1 - 10%) [{0} app{1}]", few.ToString(), few == 1 ? "" : "s");
            ActiveMachinesToolStripMenuItemVeryFew.Text = string.Format("Very Few (<1%) [{0} app{1}]", very_few.ToString(), very_few == 1 ? "" : "s");
        }

        private void btnActiveUsers_DropDownOpening(object sender, EventArgs e)
        {
            clearActiveUsersFilters();

            int total = 0;
            int all = 0;
            int none = 0;
            int most = 0;
            int many = 0;
            int some = 0;
            int few = 0;
            int very_few = 0;

            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                if (!row.IsFilteredOut && !row.Hidden && !row.IsGroupByRow)
                {
                    int discovered_users = (int)(row.GetCellValue("DiscoveredUsers"));
                    int active_users = (int)(row.GetCellValue("activeUsers"));
                    int active_users_percent = (int)(row.GetCellValue("activeUsersPercent"));

                    total++;

                    if (discovered_users == active_users)
                        all++;

                    if (active_users == 0)
                        none++;

                    if (active_users_percent > 75)
                    {
                        most++;
                    }
                    else if (active_users_percent > 25 && active_users_percent <= 75)
                    {
                        many++;
                    }
                    else if (active_users_percent > 10 && active_users_percent <= 25)
                    {
                        some++;
                    }
                    else if (active_users_percent >= 1 && active_users_percent <= 10)
                    {
                        few++;
                    }
                    else if (active_users_percent < 1)
                    {
                        very_few++;
                    }
                }
            }

            applyActiveUsersFilters();

            ActiveUsersToolStripMenuItemAll.Text = string.Format("All [{0} app{1}]", all.ToString(), all == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemNone.Text = string.Format("None [{0} app{1}]", none.ToString(), none == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemClear.Text = string.Format("Clear Filter [{0} app{1}]", total.ToString(), total == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemMost.Text = string.Format("Most (76 - 100%) [{0} app{1}]", most.ToString(), most == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemMany.Text = string.Format("Many (26 - 75%) [{0} app{1}]", many.ToString(), many == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemSome.Text = string.Format("Some (11 - 25%) [{0} app{1}]", some.ToString(), some == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemFew.Text = string.Format("Few (1 - 10%) [{0} app{1}]", few.ToString(), few == 1 ? "" : "s");
            ActiveUsersToolStripMenuItemVeryFew.Text = string.Format("Very Few (<1%) [{0} app{1}]", very_few.ToString(), very_few == 1 ? "" : "s");
        }

        private void btnUtilization_DropDownOpening(object sender, EventArgs e)
        {
            clearUtilizationFilters();

            int total = 0;
            int day1 = 0;
            int day2 = 0;
            int day3 = 0;
            int week = 0;
            int weeks2 = 0;
            int month = 0;
            int months3 = 0;
            int months6 = 0;
            int year = 0;
            int year_older = 0;
            int never = 0;

            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                if (!row.IsFilteredOut && !row.Hidden)
                {
                    total++;

                    if (row.GetCellValue("LastUse") == null)
                    {
                        year_older++;
                        never++;
                    }
                    else
                    {
                        DateTime last_use = (DateTime)(row.GetCellValue("LastUse"));


                        if (last_use >= DateTime.Now.AddDays(-1))
                            day1++;

                        if (last_use >= DateTime.Now.AddDays(-2))
                            day2++;

                        if (last_use >= DateTime.Now.AddDays(-3))
                            day3++;

                        if (last_use >= DateTime.Now.AddDays(-7))
                            week++;

                        if (last_use >= DateTime.Now.AddDays(-14))
                            weeks2++;

                        if (last_use >= DateTime.Now.AddMonths(-1))
                            month++;

                        if (last_use >= DateTime.Now.AddMonths(-3))
                            months3++;

                        if (last_use >= DateTime.Now.AddMonths(-6))
                            months6++;

                        if (last_use >= DateTime.Now.AddYears(-1))
                            year++;

                        if (last_use < DateTime.Now.AddYears(-1))
                            year_older++;
                    }
                }
            }

            applyUtilizationFilters();

            UtilizationToolStripMenuItemOver1Year.Text      = string.Format("Not used in The last year [{0} app{1}]", year_older.ToString(), year_older == 1 ? "" : "s");
            UtilizationToolStripMenuItemNotUsed.Text        = string.Format("Not used at all [{0} app{1}]", never.ToString(), never == 1 ? "" : "s");
            UtilizationToolStripMenuItem1Day.Text           = string.Format("Used in the last day [{0} app{1}]", day1.ToString(), day1 == 1 ? "" : "s");
            UtilizationToolStripMenuItem2Days.Text          = string.Format("Last 2 days [{0} app{1}]", day2.ToString(), day2 == 1 ? "" : "s");
            UtilizationToolStripMenuItem3Days.Text          = string.Format("Last 3 days [{0} app{1}]", day3.ToString(), day3 == 1 ? "" : "s");
            UtilizationToolStripMenuItem1Week.Text          = string.Format("Last week [{0} app{1}]", week.ToString(), week == 1 ? "" : "s");
            UtilizationToolStripMenuItem2Weeks.Text         = string.Format("Last 2 weeks [{0} app{1}]", weeks2.ToString(), weeks2 == 1 ? "" : "s");
            UtilizationToolStripMenuItem1Month.Text         = string.Format("Last month [{0} app{1}]", month.ToString(), month == 1 ? "" : "s");
            UtilizationToolStripMenuItem3Months.Text        = string.Format("Last 3 months) [{0} app{1}]", months3.ToString(), months3 == 1 ? "" : "s");
            UtilizationToolStripMenuItem6Months.Text        = string.Format("Last 6 months [{0} app{1}]", months6.ToString(), months6 == 1 ? "" : "s");
            UtilizationToolStripMenuItem1Year.Text          = string.Format("Last year [{0} app{1}]", year.ToString(), year == 1 ? "" : "s");
            UtilizationToolStripMenuItemClear.Text          = string.Format("Clear filter [{0} app{1}]", total.ToString(), total == 1 ? "" : "s");
        }

        private void installedMachinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmenu = (ToolStripMenuItem)sender;
            tsmenu.Checked = true;
            foreach (ToolStripMenuItem menuitem in btnInstalledMachines.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (menuitem != tsmenu)
                    menuitem.Checked = false;
            }

            applyInstalledMachinesFilters();
        }

        private void activeMachinesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmenu = (ToolStripMenuItem)sender;
            tsmenu.Checked = true;
            foreach (ToolStripMenuItem menuitem in btnActiveMachines.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (menuitem != tsmenu)
                    menuitem.Checked = false;
            }

            applyActiveMachinesFilters();
        }

        private void activeUsersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmenu = (ToolStripMenuItem)sender;
            tsmenu.Checked = true;
            foreach (ToolStripMenuItem menuitem in btnActiveUsers.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (menuitem != tsmenu)
                    menuitem.Checked = false;
            }

            applyActiveUsersFilters();
        }

        private void utilizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmenu = (ToolStripMenuItem)sender;
            tsmenu.Checked = true;
            foreach (ToolStripMenuItem menuitem in btnUtilization.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (menuitem != tsmenu)
                    menuitem.Checked = false;
            }

            applyUtilizationFilters();
        }

        private void ugDiscoveredApps_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            renameIDColumnConsecutively((UltraGrid)sender);
        }

        private void btnClearFilters_Click(object sender, EventArgs e)
        {
            btnGroupDuplicates.Checked = false;
            btnGroupDuplicates.Image = Images.filter_off;
            applyDuplicatesView();

            btnReview.Checked = true;
            btnReview.Image = Images.filter_on;
            btnMigrate.Checked = true;
            btnMigrate.Image = Images.filter_on;
            btnRetire.Checked = true;
            btnRetire.Image = Images.filter_on;
            applyRationalizationFilters();

            installedMachinesToolStripMenuItem_Click(InstalledMachinesToolStripMenuItemClear, new System.EventArgs());
            activeMachinesToolStripMenuItem_Click(ActiveMachinesToolStripMenuItemClear, new System.EventArgs());
            activeUsersToolStripMenuItem_Click(ActiveUsersToolStripMenuItemClear, new System.EventArgs());
            utilizationToolStripMenuItem_Click(UtilizationToolStripMenuItemClear, new System.EventArgs());
        }

        private void clearDuplicatesView()
        {
            foreach (UltraGridRow row in ugDiscoveredApps.Rows)
            {
                if (!row.IsFilteredOut && row.Hidden)
                {
                    row.Hidden = false;
                }
            }
        }

        private void applyDuplicatesView()
        {
            clearDuplicatesView();

            if (btnGroupDuplicates.Checked)
            {
                Dictionary<string, UltraGridRow> uniqueRows = new Dictionary<string, UltraGridRow>();
                ArrayList duplicateNames = new ArrayList();

                
                this.Cursor = Cursors.WaitCursor;
                foreach (UltraGridRow row in ugDiscoveredApps.Rows)
                {
                    if (!row.IsFilteredOut)
                    {
                        string id = string.Format("{0}-{1}",row.GetCellValue("Manufacturer"),row.GetCellValue("Name"));
                        if (duplicateNames.Contains(id))
                            continue;
                        if (uniqueRows.ContainsKey(id))
                        {
                            uniqueRows.Remove(id);
                            duplicateNames.Add(id);
                        }
                        else
                        {
                            uniqueRows.Add(id, row);
                        }
                    }
                }
                foreach (UltraGridRow row in uniqueRows.Values)
                {
                    row.Hidden = true;
                }
                ugDiscoveredApps.DisplayLayout.Bands[0].SortedColumns.Clear();
                ugDiscoveredApps.DisplayLayout.Bands[0].SortedColumns.Add("Manufacturer", false);
                ugDiscoveredApps.DisplayLayout.Bands[0].SortedColumns.Add("Name", false);
                ugDiscoveredApps.DisplayLayout.Bands[0].SortedColumns.Add("Version", false);
                this.Cursor = Cursors.Default;
            }

            renameIDColumnConsecutively(ugDiscoveredApps); 
        }

            private void applyFilters()
            {
                applyRationalizationFilters();
                applyInstalledMachinesFilters();
                applyActiveMachinesFilters();
                applyActiveUsersFilters();
                applyUtilizationFilters();
            }

        private void clearRationalizationFilters()
        {
            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            band.ColumnFilters["rationalizationState"].ClearFilterConditions();
        }

        private void applyRationalizationFilters()
        {

            clearRationalizationFilters();

            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];           

            StringBuilder options = new StringBuilder();
            if (btnReview.Checked)
                options.Append("Review");
            if (btnMigrate.Checked)
            {
                if (options.Length > 0)
                    options.Append("|");
                options.Append("Migrate");
            }
            if (btnRetire.Checked)
            {
                if (options.Length > 0)
                    options.Append("|");
                options.Append("Retire");
            }

            if (options.Length == 0)
                options.Append("None");
            
            band.ColumnFilters["rationalizationState"].FilterConditions.Add(FilterComparisionOperator.Match, options);

            renameIDColumnConsecutively(ugDiscoveredApps); 
        }

        private void clearInstalledMachinesFilters()
        {
            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            band.ColumnFilters["installedMachines"].ClearFilterConditions();
            band.ColumnFilters["installedMachinesPercent"].ClearFilterConditions();
        }

        private void applyInstalledMachinesFilters()
        {
            clearInstalledMachinesFilters();

            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            if (!InstalledMachinesToolStripMenuItemClear.Checked)
            {
                if (InstalledMachinesToolStripMenuItemAll.Checked)
                {
                    int rowCount = 0;
                    if (ugDiscoveredApps.Rows.Count > 0)
                    {
                        UltraGridRow rawRow = ugDiscoveredApps.Rows[0];

                        if (rawRow.IsGroupByRow)
                        {
                            rawRow = rawRow.ChildBands[0].Rows[0];
                        }
                        rowCount = (int)(rawRow.GetCellValue("discoveredMachines"));
                    }
                    band.ColumnFilters["installedMachines"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, rowCount);
                }
                else if (InstalledMachinesToolStripMenuItemMost.Checked)
                {
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 75);
                }
                else if (InstalledMachinesToolStripMenuItemMany.Checked)
                {
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 25);
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 75);
                }
                else if (InstalledMachinesToolStripMenuItemSome.Checked)
                {
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 10);
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 25);
                }
                else if (InstalledMachinesToolStripMenuItemFew.Checked)
                {
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo, 1);
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 10);
                }
                else if (InstalledMachinesToolStripMenuItemVeryFew.Checked)
                {
                    band.ColumnFilters["installedMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThan, 1);
                }
            }

            renameIDColumnConsecutively(ugDiscoveredApps); 
        }

        private void clearActiveMachinesFilters()
        {
            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            band.ColumnFilters["activeMachines"].ClearFilterConditions();
            band.ColumnFilters["activeMachinesPercent"].ClearFilterConditions();
        }

        private void applyActiveMachinesFilters()
        {
            clearActiveMachinesFilters();

            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            if (!ActiveMachinesToolStripMenuItemClear.Checked)
            {
                if (ActiveMachinesToolStripMenuItemAll.Checked)
                {
                    int rowCount = 0;

                    if (ugDiscoveredApps.Rows.Count > 0)
                    {
                        UltraGridRow rawRow = ugDiscoveredApps.Rows[0];

                        if (rawRow.IsGroupByRow)
                        {
                            rawRow = rawRow.ChildBands[0].Rows[0];
                        }
                        rowCount = (int)(rawRow.GetCellValue("discoveredMachines"));

                    }

                    band.ColumnFilters["activeMachines"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, rowCount);
                }
                else if (ActiveMachinesToolStripMenuItemNone.Checked)
                {
                    band.ColumnFilters["activeMachines"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, 0);
                }
                else if (ActiveMachinesToolStripMenuItemMost.Checked)
                {
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 75);
                }
                else if (ActiveMachinesToolStripMenuItemMany.Checked)
                {
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 25);
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 75);
                }
                else if (ActiveMachinesToolStripMenuItemSome.Checked)
                {
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 10);
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 25);
                }
                else if (ActiveMachinesToolStripMenuItemFew.Checked)
                {
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo, 1);
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 10);
                }
                else if (ActiveMachinesToolStripMenuItemVeryFew.Checked)
                {
                    band.ColumnFilters["activeMachinesPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThan, 1);
                }
            }

            renameIDColumnConsecutively(ugDiscoveredApps); 
        }

        private void clearActiveUsersFilters()
        {
            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            band.ColumnFilters["Activeusers"].ClearFilterConditions();
            band.ColumnFilters["ActiveUsersPercent"].ClearFilterConditions();
        }

        private void applyActiveUsersFilters()
        {
            clearActiveUsersFilters();

            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            if (!ActiveUsersToolStripMenuItemClear.Checked)
            {
                if (ActiveUsersToolStripMenuItemAll.Checked)
                {
                    int rowCount = 0;
                    if (ugDiscoveredApps.Rows.Count > 0)
                    {
                        UltraGridRow rawRow = ugDiscoveredApps.Rows[0];

                        if (rawRow.IsGroupByRow)
                        {
                            rawRow = rawRow.ChildBands[0].Rows[0];
                        }
                        rowCount = (int)(rawRow.GetCellValue("discoveredUsers"));
                    }

                    band.ColumnFilters["activeUsers"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, rowCount);
                }
                else if (ActiveUsersToolStripMenuItemNone.Checked)
                {
                    band.ColumnFilters["activeUsers"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, 0);
                }
                else if (ActiveUsersToolStripMenuItemMost.Checked)
                {
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 75);
                }
                else if (ActiveUsersToolStripMenuItemMany.Checked)
                {
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 25);
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 75);
                }
                else if (ActiveUsersToolStripMenuItemSome.Checked)
                {
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, 10);
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 25);
                }
                else if (ActiveUsersToolStripMenuItemFew.Checked)
                {
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThanOrEqualTo, 1);
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThanOrEqualTo, 10);
                }
                else if (ActiveUsersToolStripMenuItemVeryFew.Checked)
                {
                    band.ColumnFilters["activeUsersPercent"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThan, 1);
                }
            }

            renameIDColumnConsecutively(ugDiscoveredApps);
        }

        private void clearUtilizationFilters()
        {
            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            band.ColumnFilters["LastUse"].ClearFilterConditions();
        }

        private void applyUtilizationFilters()
        {
            clearUtilizationFilters();

            UltraGridBand band = ugDiscoveredApps.DisplayLayout.Bands[0];

            if (!UtilizationToolStripMenuItemClear.Checked)
            {
                DateTime fromDate;
                if (UtilizationToolStripMenuItem1Day.Checked)
                {
                    fromDate = DateTime.Now.AddDays(-1);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem2Days.Checked)
                {
                    fromDate = DateTime.Now.AddDays(-2);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem3Days.Checked)
                {
                    fromDate = DateTime.Now.AddDays(-3);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem1Week.Checked)
                {
                    fromDate = DateTime.Now.AddDays(-7);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem2Weeks.Checked)
                {
                    fromDate = DateTime.Now.AddDays(-14);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem1Month.Checked)
                {
                    fromDate = DateTime.Now.AddMonths(-1);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem3Months.Checked)
                {
                    fromDate = DateTime.Now.AddMonths(-3);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem6Months.Checked)
                {
                    fromDate = DateTime.Now.AddMonths(-6);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItem1Year.Checked)
                {
                    fromDate = DateTime.Now.AddYears(-1);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.GreaterThan, fromDate);
                }
                else if (UtilizationToolStripMenuItemOver1Year.Checked)
                {
                    fromDate = DateTime.Now.AddYears(-1);
                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.LessThan, fromDate);
                }
                else if (UtilizationToolStripMenuItemNotUsed.Checked)
                {

                    band.ColumnFilters["LastUse"].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, null);
                }

            }

            renameIDColumnConsecutively(ugDiscoveredApps); 
        }

        private void ugDiscoveredApps_MouseEnterElement(object sender, UIElementEventArgs e)
        {

            Infragistics.Win.UltraWinGrid.UltraGridCell cell = e.Element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) as Infragistics.Win.UltraWinGrid.UltraGridCell;
            if (cell == null || cell.IsFilterRowCell)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            

            switch (cell.Column.ToString())
            {
                case "Name":
                    this.Cursor = Cursors.Hand;
                    break;

                default:
                    this.Cursor = Cursors.Default;
                    break;
            }
        }

        private void ugDiscoveredApps_MouseDown(object sender, MouseEventArgs e)
        {
            _rightClickForRationalization = (e.Button == System.Windows.Forms.MouseButtons.Right);
        }

    }
}
