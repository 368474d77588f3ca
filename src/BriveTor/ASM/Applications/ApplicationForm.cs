/*
 * Shows the application portfolio in an Infragistics grid where each row has a tick cell. Users
 * can tick rows one by one, by group, or through collection parent rows. The ticked set drives the
 * delete, properties, report and analysis actions. InitApplicationList rebuilds the grid's data
 * source from ApplicationFacade results. In the "All" and "Collections only" views it also moves
 * each group's member applications under a parent row held in a second band. The tick cell is the
 * shared state: the GetSelected… walkers read it, the group and select-all helpers write it, and
 * SaveApplicationSelection copies the result into UserProfile persistent data before reports,
 * analysis, deletion and leaving the form. The display-type combo chooses the ViewState, and
 * Activated, the combo's change handler, deletion and the SelectedApps setter all run the rebuild
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using Application = BriveTor.ASM.Common.WebServices.Application;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Profiles;
using System.Linq;
using ListViewItem = System.Windows.Forms.ListViewItem;
using BriveTor.ASM.Common.WizardFramework.Controls;
using System.Text.RegularExpressions;
using BriveTor.ASM.Security;
using System.Drawing;
using Size = System.Drawing.Size;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using BriveTor.ASM.Analysis;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Implements the selection, checking and analysis-context interfaces. Most selection calls are
    /// passed on to ultraApplicationList1, and the ticked applications are read back from its grid
    /// rows.
    /// </summary>
    internal class ApplicationForm : BaseForm, ISelection, ICheckable, IAnalysisContext, IApplicationSelection
    {
        /// <summary>
        /// Read by the group-selection handler to skip re-ticking rows. That handler sets it back
        /// to false on every call, so it can suppress at most one call.
        /// </summary>
        private bool _holdHandlers;

        /// <summary>
        /// Indicates whether the applications window which is show during the import/update process is in short form
        /// which is where only Name, Version and Manufacturer are visible
        /// or its full form which is where all columns are shown
        /// </summary>
        private bool _shortForm;
        /// <summary>
        /// Toolbar items that are enabled only while at least one application is ticked. The
        /// constructor fills the list after InitializeComponent has created the items.
        /// </summary>
        private readonly List<ToolStripItem> buttonsToValidate;
        /// <summary>
        /// Selection given from outside through SelectedApps. Once set it stays in use, and every
        /// later InitApplicationList ticks these ids instead of the user's stored list.
        /// </summary>
        private List<int> _selectedApps;

        /// <summary>
        /// Goes through PerformClick, so the toolbar's click handler runs, including its
        /// confirmation dialog and its permission-renamed button.
        /// </summary>
        public void DeleteMarked()
        {
            toolStripDelete.PerformClick();
        }

        /// <summary>
        /// Raised from ultraApplicationList1_SelectionChanged after the toolbar items have been
        /// enabled or disabled for the new ids.
        /// </summary>
        public event SelectionChangedHandler SelectionChanged;

        /// <summary>
        /// Raised by cboDisplayType_SelectedValueChanged only after the list has been rebuilt
        /// without an exception.
        /// </summary>
        public event EventHandler DisplayTypeChanged;

        /// <summary>
        /// Gets or sets the list of applications currently loaded
        /// </summary>
        public BriveTor.ASM.Common.WebServices.Application[] Applications { get; set; }

        /// <summary>
        /// Gets or sets the last control that was shown
        /// </summary>
        public Control LastCtrl { get; set; }

        /// <summary>
        /// Gets or sets the short form. This determines the visible columns in the applications list.
        /// If true then only Name, Version and Manufacturer are visible otherwise all columns are visible
        /// </summary>
        public bool IsShortForm
        {
            get { return _shortForm; }
            // The setter applies the column visibility at once, so the grid's first band must
            // already exist when this is assigned.
            set { _shortForm = value; InvalidateVisibleColumns(); }
        }

        /// <summary>
        /// Invalidates the columns that should be visible
        /// </summary>
        private void InvalidateVisibleColumns()
        {
            // A column not listed in visiblecolumns follows _shortForm. A column listed in
            // hiddencolumns is hidden in both forms, because that check runs second and overrides
            // the first. Chaptered columns, which carry child bands, are left alone. For example,
            // "Manufacturer" is never changed here, while "ApplicationID" is hidden even when
            // _shortForm is false.
            var visiblecolumns = new[] { "Selected", "Name", "Version", "Manufacturer", "customer_key" };
            var hiddencolumns = new[] { "ApplicationID", "ApplicationGroupID", "Application" };

        	// Only band 0 is handled here; InitApplicationList hides the child band's columns
        	// itself.
        	foreach (var column in ultraApplicationList1.ultraGridApplications.DisplayLayout.Bands[0].Columns)
            {
                if (!visiblecolumns.Contains(column.Key) && !column.IsChaptered)
                {
                    column.Hidden = _shortForm;
                }

                if (hiddencolumns.Contains(column.Key) && !column.IsChaptered)
                {
                    column.Hidden = true;
                }
            }
        }
        public List<ApplicationGroup> Groups
        {
            get;
            set;
        }

        /// <summary>
        /// The modules from the last GetLicensedActiveModules call, reloaded on Load and by
        /// RefreshModuleList.
        /// </summary>
        private RuleModule[] Modules { get; set; }

        /// <summary>
        /// These two modules are built locally rather than fetched, and InitModuleList puts them
        /// ahead of the licensed modules in cbReport.
        /// </summary>
        public RuleModule Overview_summary_module { get; set; } 
        public RuleModule Forward_path_module { get; set; } 

        private DisplayMode _displayMode; 
        /// <summary>
        /// Stores the mode and mirrors it onto the combo text. The null check covers the
        /// constructor, which assigns DisplayMode before InitializeComponent creates
        /// cboDisplayType. When the combo exists, a changed item can raise its change handler and
        /// rebuild the list.
        /// </summary>
        public DisplayMode DisplayMode { get { return _displayMode; } 
            set 
            { 
                _displayMode = value;
                if (cboDisplayType == null) return;
                switch (_displayMode)
                {
                    case DisplayMode.ApplicationsOnly: cboDisplayType.SelectedItem = "Applications only"; break;
                    case DisplayMode.CollectionsOnly: cboDisplayType.SelectedItem = "Collections only"; break;
                    case DisplayMode.ApplicationsAndCollections: cboDisplayType.SelectedItem = "All"; break;
                }
            } 
        }

        /// <summary>
        /// When true, InitApplicationList does not fetch and builds rows from whatever Applications
        /// already holds.
        /// </summary>
        public bool ExternalSet { get; set; }

        /// <summary>
        /// Gets or sets whether the display type (applications, collections or both) can be changed
        /// </summary>
        public bool DisplayTypeEnabled
        {
            get { return cboDisplayType.Enabled; }
            set { cboDisplayType.Enabled = value; }
        }

        /// <summary>
        /// The order here matters. DisplayMode is assigned before InitializeComponent, so only the
        /// field is stored. Both local modules are created before SelectedIndex is set, because a
        /// change of index can run the list rebuild, which calls InitModuleList and reads both
        /// modules' names.
        /// </summary>
        public ApplicationForm() : base(HelpMapping.ApplicationForm)
        {
            CurrentApplicationGroup = "not grouped";
            Overview_summary_module = null;
            Forward_path_module = null;
            DisplayMode = DisplayMode.ApplicationsOnly;
            InitializeComponent();

            // Each guarded control gets the Name that PermissionHelper returns for this form type,
            // the control type and a key. Its Paint event is routed to ControlShowPermission.
            toolStripDelete.Name = PermissionHelper.Instance.GetName(GetType(), toolStripDelete.GetType(), "btnDeleteApps");
            toolstripAnalyse.Name = PermissionHelper.Instance.GetName(GetType(), toolstripAnalyse.GetType(), "btnAnalyse");
            btnViewReport.Name = PermissionHelper.Instance.GetName(GetType(), btnViewReport.GetType(), "btnViewReport");
            cbReport.Name = PermissionHelper.Instance.GetName(GetType(), cbReport.GetType(), "cbReport1");

            toolStripDelete.Paint += PermissionHelper.Instance.ControlShowPermission;
            toolstripAnalyse.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnViewReport.Paint += PermissionHelper.Instance.ControlShowPermission;
            cbReport.Paint += PermissionHelper.Instance.ControlShowPermission;

            CreateOverView();
            CreateForwardPath();

            groupSelectionControl1.Enabled = true;
            cboDisplayType.SelectedIndex = 0;

            // Links the list control's tick changes to the enabling of buttonsToValidate and to
            // this form's SelectionChanged event.
            ultraApplicationList1.SelectionChanged += ultraApplicationList1_SelectionChanged;

            buttonsToValidate = new List<ToolStripItem>
                                    {
                                        toolStripDelete,
                                        toolStripProperties,
                                        cbReport,
                                        btnViewReport,
                                        toolstripAnalyse
                                    };
        }

        /// <summary>
        /// Gets or sets whether the tool strip is visible
        /// </summary>
        public bool ButtonStrip
        {
            get { return galnorioToolStrip1.Visible; }
            set { galnorioToolStrip1.Visible = value; }
        }

        /// <summary>
        /// Gets this form with its tools hidden and only applications shown
        /// </summary>
        public UserControl Control
        {
            // Reading this property has side effects. It hides the toolbar and panel, and it
            // forces the combo to "Applications only", which can rebuild the list each time it is
            // read.
            get
            {
                ShowHideTools(false);
                SetViewState(ViewState.AppsOnly);
                return this;
            }
        }

        /// <summary>
        /// Gets or sets the current application group
        /// </summary>
        public string CurrentApplicationGroup
        {
            get;
            private set;
        }

        /// <summary>
        /// A method that handles the Single Group Select Option in the Group Selection control.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="groupid">Id of the Group.</param>
        private void groupSelectionControl1_OnGroupSelectionClick(object sender, int? groupid)
        {
            // Acts only when the grid has rows. Text that contains SelectedAllApps ticks every
            // row. A null group id unticks every row. Any other id ticks exactly the rows whose
            // ApplicationID belongs to that group.
            if (!_holdHandlers && ultraApplicationList1.ultraGridApplications.Rows != null && ultraApplicationList1.ultraGridApplications.Rows.Count > 0)
            {
                CurrentApplicationGroup = groupSelectionControl1.SelectedText;
                if (groupSelectionControl1.SelectedText.Contains(GroupSelectionControl.SelectedAllApps))
                {
                    SetSelectionForAllCells(true);
                }
                else if (!groupid.HasValue)
                {
                    SetSelectionForAllCells(false);
                }
                else
                {
                    // The group's members are fetched once and reused for every row, including
                    // child rows reached by SelectRowByCriteria's recursion.
                    List<Application> selectedApps = groupSelectionControl1.GetSelectedGroupApps(groupid.Value);

                    foreach (UltraGridRow row in ultraApplicationList1.ultraGridApplications.Rows)
                    {
                        SelectRowByCriteria(selectedApps, row);
                    }
                }

            }

            // Cleared outside the if, so the flag is reset even when the grid is empty or the call
            // was suppressed.
            _holdHandlers = false;
        }

        /// <summary>
        /// Goes through each Row the ultra grid and checks if the Application Id corresponds to the
        /// Application Id of on the Applications of the selected List. If so, the application will be checked.
        /// </summary>
        /// <param name="selectedApps">List of Applications.</param>
        /// <param name="row">Row containing the value to be checked.</param>
        private void SelectRowByCriteria(List<Application> selectedApps, UltraGridRow row)
        {
            // Child band rows are handled first and on their own, so a collection's members get
            // their own ticks and not their parent's.
            if (row.ChildBands != null)
            {
                for (int i = 0; i < row.ChildBands.Count; i++)
                {
                    foreach (var crow in row.ChildBands[i].Rows)
                    {
                        SelectRowByCriteria(selectedApps, crow);
                    }
                }
            }
            // The tick and PersistentData.ApplicationSIDs stay in step. For example, with group
            // members {4, 7}, a row with ApplicationID 7 is ticked and 7 is added, while a row
            // with 5 is unticked and 5 is removed.
            if (row.Cells["ID"].Value != null &&
                ContainsApplicationId(selectedApps, (int)row.Cells["ApplicationID"].Value))
            {
                row.Cells[UltraApplicationList.selectedCellToken].Value = true;
                UserProfile.Instance.PersistentData.ApplicationSIDs.Add((int)row.Cells["ApplicationID"].Value);
            }
            else
            {
                row.Cells[UltraApplicationList.selectedCellToken].Value = false;
                UserProfile.Instance.PersistentData.ApplicationSIDs.Remove((int)row.Cells["ApplicationID"].Value);
            }
        }

        /// <summary>
        /// Sets the all the check boxes in the ultra grid if selected or deselected
        /// </summary>
        /// <param name="isSelected">Set the check boxes in the grid if Ticked or not Ticked.</param>
        private void SetSelectionForAllCells(bool isSelected)
        {
            // Only top-level rows with a non-null ID are changed. For each one, every row in its
            // child bands (a collection's members) gets the same value. The "ApplicationGroupID"
            // cell's Row is the row itself.
            foreach (UltraGridRow row in ultraApplicationList1.ultraGridApplications.Rows)
            {
                if (row.Cells["ID"].Value != null)
                {
                    row.Cells[UltraApplicationList.selectedCellToken].Value = isSelected;
                    if (row.Cells["ApplicationGroupID"].Row.ChildBands != null)
                    {
                        foreach (var chldBnds in row.Cells["ApplicationGroupID"].Row.ChildBands)
                        {
                            var bands = (UltraGridChildBand)chldBnds;
                            foreach (var chldrw in bands.Rows)
                            {
                                chldrw.Cells[UltraApplicationList.selectedCellToken].Value = isSelected;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the Overview Summary module.
        /// </summary>
        private void CreateOverView()
        {
            // The leading space in Name becomes part of the combo text and the lookup key;
            // btnReportExtractorGo_Click trims it before comparing.
            Overview_summary_module = new RuleModule()
            {
                Identifier = "overview_summary",
                Name = " Overview Summary",
                ProductName = " Overview Summary"
            };
        }
        /// <summary>
        /// Handles the ultraApplicationList change in the selection of Applications.
        /// Enable or disable buttons in the application form.
        /// </summary>
        /// <param name="ids">Ids of the selected Applications.</param>
        private void ultraApplicationList1_SelectionChanged(int[] ids)
        {
            // Any non-empty id array enables all five items, and an empty one disables them all.
            // The count beyond zero does not matter.
            bool isSelected = ids.Length > 0;
            foreach (var button in buttonsToValidate)
            {
                button.Enabled = isSelected;
            }

            if (SelectionChanged != null) SelectionChanged(ids);
        }

        /// <summary>
        /// Creates the Forward Path Module
        /// </summary>
        private void CreateForwardPath()
        {
            Forward_path_module = new RuleModule()
            {
                Identifier = "forward_path",
                Name = "Forward Path",
            };


            // ProductName mirrors Name, so both local modules carry a product name like the
            // licensed ones.
            Forward_path_module.ProductName = Forward_path_module.Name;

        }
        /// <summary>
        /// Sets initial attributes of the ultra grid and initializes the grid depending on the selected view state.
        /// </summary>
        /// <param name="vs">The View State.</param>
        private void InitApplicationList(ViewState vs)
        {
            // Rebuilds the whole grid. It reloads the report modules, fetches the applications
            // unless ExternalSet is true, builds a new data source of top-level rows, and for
            // collection views fills the collection bands. Then it binds and formats the grid and
            // applies the view's hiding and expanding.
            RefreshModuleList();
            bool rollback = false;
            if (ExternalSet == false)
            {
                // A cancelled fetch returns before the data source is replaced, so the grid keeps
                // its previous rows.
                try
                {

                    Applications = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, true, "applist", out rollback);

                    // Keeps only Packaged and Cached applications, which drops web and any other
                    // categories.
                    if (FilterOutWebApps)
                    {
                        Applications =
                        Applications.Where(a => a.SourceCategory == SourceCategoryEnum.Packaged ||
                                                a.SourceCategory == SourceCategoryEnum.Cached).ToArray();
                    }

                }
                catch (ServiceCallForm.CancelledException)
                {
                    return;
                }
            }

            // We need to refresh the datasource for the grid
            uDataSourceApplications = UltraApplicationsHelper.InitDataSource();

            // Cleared up front, and refilled near the end only in the collection views. After an
            // "Applications only" rebuild the list stays empty.
            UserProfile.Instance.SessionData.CurrentApplicationListColumns.Clear();

            // When the fetch reports rollback and the fresh data source already has rows, the
            // rebuild stops before anything is bound.
            if (rollback == true && uDataSourceApplications.Rows.Count > 0)
            {
                return;
            }

            // _selectedApps takes priority and is copied. Otherwise the user's stored list from
            // UserFacade decides which rows start ticked.
            var selectedAppArray = _selectedApps != null ? new List<int>(_selectedApps) : UserFacade.GetUserApplicationList();

            if (Applications != null)
            {
                foreach (var app in Applications)
                {
                    // Each application becomes one top-level row, ticked when its id is in the
                    // chosen list.
                    var selected = selectedAppArray.Contains(app.Id);
                    UltraApplicationsHelper.UltraDataRowAddRet(uDataSourceApplications, app, selected);
                }
            }

            if (vs == ViewState.CollectionsOnly || vs == ViewState.Default)
            {

                // The "ChildApps" band copies every top-level column, so member rows share the
                // parent schema and the same cell keys can be read at both levels.
                var child = uDataSourceApplications.Rows.Band.ChildBands.Add("ChildApps");
                foreach (UltraDataColumn col in uDataSourceApplications.Band.Columns)
                {
                    child.Columns.Add(col.Key, col.DataType);
                }

                if (uDataSourceApplications.Rows.Count > 0)
                {
                    // Groups (families) are filled before collections (suites). Both are skipped
                    // when no top-level rows were added.
                    FillCollectionBands(ApplicationGroupType.Group, selectedAppArray);
                    FillCollectionBands(ApplicationGroupType.Collection, selectedAppArray);
                }
            }

            // Bound only after all rows, including child rows, are in the data source.
            ultraApplicationList1.ultraGridApplications.DataSource = uDataSourceApplications;
            UltraApplicationsDataGridViewFormat.InitGrid(ultraApplicationList1.ultraGridApplications);

            // Band 1 exists only when "ChildApps" was added, so its columns are hidden only inside
            // the collection-view block.
            ultraApplicationList1.ultraGridApplications.DisplayLayout.Bands[0].Columns["ApplicationGroupID"].Hidden = true;

            if (vs == ViewState.CollectionsOnly || vs == ViewState.Default)
            {
                ultraApplicationList1.ultraGridApplications.DisplayLayout.Bands[1].Columns["ApplicationID"].Hidden = true;
                ultraApplicationList1.ultraGridApplications.DisplayLayout.Bands[1].Columns["ApplicationGroupID"].Hidden = true;
                ultraApplicationList1.ultraGridApplications.DisplayLayout.Bands[1].Columns["Application"].Hidden = true;
                ultraApplicationList1.Show();

                // Rows with no "ChildApps" band, or an empty one, are plain applications.
                // "Collections only" hides them, and "All" expands them. Collection parents with
                // members are neither hidden nor expanded here.
                foreach (UltraGridRow row in ultraApplicationList1.ultraGridApplications.Rows)
                {
                    if (row.ChildBands.IndexOf("ChildApps") != -1)
                    {
                        if (row.ChildBands["ChildApps"].Rows.Count == 0)
                        {
                            if (vs == ViewState.CollectionsOnly)
                            {
                                row.Hidden = true;
                            }
                            else
                            {
                                row.ExpandAll();
                            }
                        }
                    }
                    else
                    {
                        if (vs == ViewState.CollectionsOnly)
                        {
                            row.Hidden = true;
                        }
                        else
                        {
                            row.ExpandAll();
                        }
                    }
                }

                // The first row is highlighted, and the captions of its cells, in cell order, are
                // recorded as the session's current column list.
                if (ultraApplicationList1.ultraGridApplications.Rows.Any())
                {
                    ultraApplicationList1.ultraGridApplications.Rows[0].Selected = true;
                    foreach (UltraGridCell cell in ultraApplicationList1.ultraGridApplications.Rows[0].Cells)
                    {

                        var key = cell.Column.Key;
                        var caption = cell.Column.Header.Caption;
                        UserProfile.Instance.SessionData.CurrentApplicationListColumns.Add(caption);
                    }
                }
            }
        }

        /// <summary>
        /// For each group of the given type that has members, picks a primary application, removes
        /// each member's plain top-level row, and adds a parent row labelled with the group's name,
        /// manufacturer and id. The members then go under that parent in the child band. A Group
        /// needs its primary to be the member matching PrimaryApplicationId and is skipped
        /// otherwise; other types use the first member.
        /// </summary>
        private void FillCollectionBands(ApplicationGroupType applicationGroupType, List<int> selectedAppArray)
        {
            var groups = ApplicationFacade.GetAllChildGroups(applicationGroupType, null);

            foreach (var applicationGroup in groups)
            {
                var appsInGroup = ApplicationFacade.GetGroupApplications(applicationGroup.Id);

                if (appsInGroup == null || appsInGroup.Length == 0)
                    continue;

                var primaryApp = appsInGroup[0];

                if (applicationGroupType == ApplicationGroupType.Group)
                {
                    primaryApp = appsInGroup.FirstOrDefault(app => app.Id == applicationGroup.PrimaryApplicationId);
                    if (primaryApp == null)
                        continue;
                }

                foreach (var apl in appsInGroup)
                {
                    // Packaged members take the attributes of the matching fetched application, so
                    // child rows show the same attributes as the plain rows they replace.
                    var originalAppEntity = Applications.FirstOrDefault(o => o.Id.Equals(apl.Id));

                    if (originalAppEntity != null && originalAppEntity.SourceCategory.Equals(SourceCategoryEnum.Packaged))
                        apl.Attributes = Applications.FirstOrDefault(o => o.Id.Equals(apl.Id)).Attributes;

                    // Removes at most one top-level row per member: the first one whose second
                    // value equals the member id and which is not itself a collection parent. The
                    // break also stops the enumeration right after the collection is modified.
                    foreach (UltraDataRow row in uDataSourceApplications.Rows)
                    {
                        if (((int)row[1]) == apl.Id)
                            if (((string)row["Application Type"]) != "Collection - family" &&
                                ((string)row["Application Type"]) != "Collection - suite")
                            {
                                uDataSourceApplications.Rows.Remove(row);
                                break;
                            }
                    }
                }

                // Created ticked; the tick is overwritten at the end from the members' state.
                var r = UltraApplicationsHelper.UltraDataRowAddRet(uDataSourceApplications, primaryApp, true);
                var grpapps = false; var allgrpapps = true;

                switch (applicationGroupType)
                {
                    case ApplicationGroupType.Group:
                        // The type text set here is what the delete and selection code later test
                        // for the word "Collection". Group gives "Collection - family", and any
                        // other type gives "Collection - suite".
                        r["State"] = Images.family_16;
                        r["Application Type"] = "Collection - family";
                        break;
                    default:
                        r["State"] = Images.suite_16;
                        r["Application Type"] = "Collection - suite";
                        break;
                }
                r["Name"] = applicationGroup.Name;
                r["Manufacturer"] = applicationGroup.Manufacturer;
                r["ApplicationGroupID"] = applicationGroup.Id;

                foreach (var app in appsInGroup)
                {
                    // A null selection list counts every member as selected.
                    var selected = selectedAppArray == null || selectedAppArray.Contains(app.Id);
                    UltraApplicationsHelper.UltraDataRowAddToChildBand(uDataSourceApplications, app, selected, r.Index);
                    // grpapps becomes true once any member is selected. allgrpapps stays true only
                    // while every member is selected, so members ticked true, false, true leave
                    // allgrpapps false.
                    grpapps = grpapps ? true : selected;
                    allgrpapps = !allgrpapps ? false : selected;
                }

                // The parent's tick shows whether all of its members are ticked.
                r.SetCellValue(UltraApplicationList.selectedCellToken, allgrpapps);
            }
        }

        /// <summary>
        /// Initiates the list of groups.
        /// </summary>
        public void InitGroupList()
        {
            groupSelectionControl1.PopulateAllGroups(true, true);
        }

        /// <summary>
        /// Initiates the list of modules and sets the index of the SelectedItem to 0.
        /// </summary>
        /// <param name="modules">The Modules.</param>
        private void InitModuleList(RuleModule[] modules)
        {
            // The combo and the lookup are cleared together so they stay in step. A null or empty
            // module array returns before the two local modules are added, which leaves the combo
            // empty.
            cbReport.Items.Clear();
            _mod_lookup.Clear();

            if (modules == null) return;
            Logger.Info("{0} modules loaded into the system.", modules.Length);
            if (modules.Length == 0)
                return;

            foreach (RuleModule module in modules)
            {
                // The text "ProductName: Name" is both the combo item and the lookup key, so the
                // report handlers find the module by the exact item text.
                cbReport.Items.Add(module.ProductName + ": " + module.Name);
                _mod_lookup[module.ProductName + ": " + module.Name] = module;
            }

            // The width is measured before the two local entries are inserted, so their text is
            // not counted.
            resizeComboBoxbasedOnWidestItem(cbReport, 30);
            // Turning Sorted on and then off sorts the licensed entries once. The following Insert
            // calls can then put the local entries at indexes 0 and 1.
            cbReport.Sorted = true;
            cbReport.Sorted = false;


            _mod_lookup[Overview_summary_module.Name] = Overview_summary_module;
            cbReport.Items.Insert(0, Overview_summary_module.Name);
            try
            {
                // Any exception while adding the forward-path entry is ignored, and the overview
                // entry already inserted at index 0 is kept.
                _mod_lookup[Forward_path_module.Name] = Forward_path_module;
                cbReport.Items.Insert(1, Forward_path_module.Name);
            }
            catch { }

            // Index 0 is the overview entry, so it is the default report choice after every
            // rebuild.
            cbReport.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps each combo item's text to the module it names; it is rebuilt with the combo in
        /// InitModuleList.
        /// </summary>
        private readonly Dictionary<string, RuleModule> _mod_lookup = new Dictionary<string, RuleModule>();


        /// <summary>
        /// Measures each item in the form's font and keeps the widest one. The drop-down width is
        /// that width plus padding, so a widest item of 170 pixels with padding 30 gives 200.
        /// </summary>
        private void resizeComboBoxbasedOnWidestItem(ToolStripComboBox cbReport1, int padding)
        {
            // Get the longest item length in pixels
            int longestLength = 0;
            foreach (object item in cbReport1.Items)
            {
                string text = item.ToString();
                Size itemSize = TextRenderer.MeasureText(text, this.Font);
                if (itemSize.Width > longestLength)
                    longestLength = TextRenderer.MeasureText(text, this.Font).Width;
            }
            cbReport1.DropDownWidth = longestLength + padding;
        }

        public void RefreshModuleList()
        {
            // The same module array is handed to the combo and copied into the session's
            // licensed-module list.
            Modules =
                ModuleFacade.GetLicensedActiveModules(true).ToArray();
            InitModuleList(Modules);

            UserProfile.Instance.SessionData.LicensedModules = Modules.ToList();

        }

        /// <summary>
        /// Checks whether an application with the given id is in the list of applications.
        /// </summary>
        /// <param name="applications">The applications to search.</param>
        /// <param name="applicationId">Application ID.</param>
        /// <returns>Bool stating whether the application is in the list.</returns>
        private bool ContainsApplicationId(IEnumerable<Application> applications, int applicationId)
        {
            // A null list contains no id.
            if (applications == null) return false;

            return applications.Any(app => app.Id == applicationId);
        }

        /// <summary>
        /// These selection and marking members pass straight through to ultraApplicationList1,
        /// which owns the tick and highlight logic.
        /// </summary>
        public void SelectAll()
        {
            ultraApplicationList1.SelectAll();
        }

        public void DeselectAll()
        {
            ultraApplicationList1.DeselectAll();
        }

        public void InvertSelection()
        {
            ultraApplicationList1.InvertSelection();
        }

        public void MarkSelection()
        {
            ultraApplicationList1.MarkSelection();
        }

        public void UnmarkSelection()
        {
            ultraApplicationList1.UnmarkSelection();
        }

        public void InvertMarked(bool fullSwitch)
        {
            ultraApplicationList1.InvertMarked(fullSwitch);
        }

        #region ApplicationForm_Load

        private void ApplicationForm_Load(object sender, EventArgs e)
        {
            
            // Single throws unless exactly one ASMParent form is open. Its license-server
            // availability enables both the analyse button and the whole toolbar.
            var asm = Enumerable.OfType<ASMParent>(System.Windows.Forms.Application.OpenForms).Single();
            toolstripAnalyse.Enabled = asm.IsLicenseServerAvailable;

            Modules =
                ModuleFacade.GetLicensedActiveModules(true).ToArray();
            InitModuleList(Modules);

            galnorioToolStrip1.Enabled = asm.IsLicenseServerAvailable;
        }

        #endregion

        /// <summary>
        /// Each activation enables the group control, reloads the groups and rebuilds the list for
        /// the combo's current view. It then shows the last detail control again. Any exception is
        /// reported in a message box instead of being passed on.
        /// </summary>
        public override void Activated()
        {
            try
            {
                base.Activated();

                groupSelectionControl1.Enabled = true;

                InitGroupList();

                this.InitApplicationList(this.DetectDisplayType());

                // With LastCtrl still null, ShowCtrl changes nothing and the grid stays visible.
                ShowCtrl(LastCtrl, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Properties.Resources.ApplicationForm_Activated_ + ex.Message,
                                Properties.Resources.ApplicationForm_Activated_Error);
            }
        }

        public void OnActivatedByImportScreen(object sender, EventArgs e)
        {
            toolstripAnalyse.Select();
        }

        private void DeleteSelectedApplications()
        {
            // delete applications
            if (uDataSourceApplications.Rows != null)
            {
                var appsToDelete = new List<int>();

                foreach (UltraGridRow row in ultraApplicationList1.ultraGridApplications.Rows)
                {
                    // Only top-level ticked rows whose type text lacks "Collection" are gathered.
                    // Ticks on member rows inside collections are not read here.
                    if ((bool)row.Cells[UltraApplicationList.selectedCellToken].Value &&
                      !row.Cells[UltraApplicationList.applicationTypeToken].Value.ToString().Contains("Collection")) // don't delete collections always filtered out
                    {
                        appsToDelete.Add((int)row.Cells["ApplicationId"].Value);
                    }
                }

                // Returns quietly when nothing qualifies, or when the user does not press OK. One
                // application gives "application" in the prompt; two or more give "applications".
                if (appsToDelete.Count == 0 || 
                    new ThemedMessageBox("Confirmation", "Please confirm deletion", "Are you sure you want to delete selected application" + (appsToDelete.Count == 1 ? "" : "s"), MessageBoxButtons.OKCancel).ShowDialog() != DialogResult.OK)
                    return;

                if (appsToDelete.Count > 0)
                {
                    // The group and application lists are saved before the deletion starts,
                    // through the same persistence calls as SaveApplicationSelection.
                    List<int> groupsToDeletefromForAppsArray = GetSelectedApplicationGroupsList();
                    // some applications have been marked for deletion,
                    // so delete them now

                    //This is a work around to save the selected apps and groups. 
                    //A proper implementation needs to be done with sessions and moved to business layer.
                    UserProfile.Instance.PersistentData.SaveAppGroupList(UserProfile.Instance.UserInfo.Id, groupsToDeletefromForAppsArray);
                    UserProfile.Instance.PersistentData.SaveAppList(UserProfile.Instance.UserInfo.Id, appsToDelete);

                    //Kick off a long running process to perform the deletes.

                    ProcessingTask deleteProcessingTask = ApplicationFacade.DeleteApplicationsUsingProcessingTask(appsToDelete.ToArray());

                    // A null task skips the wait dialog and the grid updates, but the list is
                    // still rebuilt below.
                    if (deleteProcessingTask != null)
                    {
                        using (var form = new LongRunningProcess(deleteProcessingTask, "Please wait whilst the selected applications are deleted", "BriveTor is busy removing applications from your portfolio"))
                        {

                            // Blocks until the dialog closes. Only a COMPLETED task changes the
                            // grid and the groups.
                            form.ShowDialog(this);

                            //If successfully deleted, then remove from app list and groups.
                            if (form.Task.Status == StatusEnum.COMPLETED)
                            {
                                // The deleted ids become the grid's highlighted rows, and all
                                // other rows lose their highlight. DeleteSelectedRows(false) then
                                // removes them without another prompt.
                                foreach (var row in ultraApplicationList1.ultraGridApplications.Rows)
                                    row.Selected = appsToDelete.Contains((int)row.Cells["ApplicationId"].Value);

                                // Delete Rows From Grid
                                ultraApplicationList1.ultraGridApplications.DeleteSelectedRows(false);

                                // Delete Applications from Group
                                UserProfile.Instance.PersistentData.ApplicationSIDs.Clear();
                                // The deleted ids are removed from every group of type Group.
                                // ApplicationSIDs is emptied first so it holds no deleted ids.
                                var groupList = ApplicationFacade.GetAllApplicationGroups(ApplicationGroupType.Group);
                                foreach (var item in groupList)
                                {
                                    ApplicationFacade.DeleteFromGroup(item.Id, appsToDelete.ToArray());
                                }
                            }
                        }

                    }

                    // Rebuilt whatever the task's outcome, so the grid reflects the server's state
                    // after the attempt.
                    InitApplicationList(DetectDisplayType());
                }
            }
        }

        private void btnDeleteApplications_Click(object sender, EventArgs e)
        {
            DeleteSelectedApplications();
        }

        private void btnViewReport_Click(object sender, EventArgs e)
        {
            try
            {
                RuleModule module;

                // The module is resolved from the combo text. An empty combo or unknown text ends
                // the handler without a message.
                if (cbReport.SelectedItem == null)
                    return;

                if (!_mod_lookup.TryGetValue(cbReport.SelectedItem.ToString(), out module))
                    return;

                UserProfile.Instance.SessionData.CurrentModule = module;

                // Persists the ticked applications and groups before the report opens. An empty
                // result shows a message instead of a report.
                List<int> appgrpidarr = SaveApplicationSelection();
                if (appgrpidarr != null && appgrpidarr.Count > 0)
                {
                    UserProfile.Instance.SessionData.CurrentReportIdentifier = UserProfile.Instance.SessionData.CurrentModule.Identifier;
                    // Group ids are handed over only when the group control has a group selected;
                    // otherwise the session's groups are cleared to null.
                    UserProfile.Instance.SessionData.CurrentApplicationGroups = groupSelectionControl1.IsGroupSelected() ? groupSelectionControl1.SelectedGroupIDs : null;

                    ReportContextMenu contextMenu = new ReportContextMenu();
                    // When a report representative has the module's identifier, its key becomes
                    // the report type. Otherwise a Summary report is opened for that identifier.
                    contextMenu.ShowAssessment(ReportHelper.ReportRepresentatives.Any(o => o.Value.Identifier.Equals(module.Identifier)) == false ? 
                        new CoreReportData(ReportType.Summary, UserProfile.Instance.SessionData.CurrentModule.Identifier) : 
                        new CoreReportData(ReportHelper.ReportRepresentatives.FirstOrDefault(o => o.Value.Identifier.Equals(module.Identifier)).Key, UserProfile.Instance.SessionData.CurrentModule.Identifier), OpenOperation.OPEN);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.EmptyAppsListBeforeCreateReport);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format("Failed to retrieve the report due to error: {0}", ex.Message), Properties.Resources.ApplicationForm_btnViewReport_Click_Failed_to_retrieve_the_report);
            }
        }

        public AnalysisTargetInfo GetAnalysisContext()
        {
            // Always targets the ticked applications, and the module type comes from their source
            // categories.
            return new AnalysisTargetInfo
                       {
                           AnalyseSelectedApps = true,
                           ModuleType = GetAnalysisModuleType()

                       };
        }

        public bool AnalysisRequested
        {
            get;
            set;
        }

        /// <summary>
        /// Saves the Application Selection, the methods are called
        /// on Application Form, Description Form or Extractor Form.
        /// </summary>
        public List<int> SaveApplicationSelection()
        {
            // Reads the ticked application ids and group ids and persists both for the current
            // user. It returns the application ids and discards the row indices.
            System.Collections.Generic.List<int> indeces;
            List<int> Selectedappids = GetSelectedApplications(out indeces);
            List<int> Selectedappgrpids = GetSelectedApplicationGroupsList();

            //This is a work around to save the selected apps and groups. 
            //A proper implementation needs to be done with sessions and moved to business layer.
            UserProfile.Instance.PersistentData.SaveAppGroupList(UserProfile.Instance.UserInfo.Id, Selectedappgrpids);
            UserProfile.Instance.PersistentData.SaveAppList(UserProfile.Instance.UserInfo.Id, Selectedappids);
            return Selectedappids;
        }

        private void btnReportExtractorGo_Click(object sender, EventArgs e)
        {
            // The selection is saved before the checks, so it is persisted even when the handler
            // stops with a message.
            var selectedApps = SaveApplicationSelection();
            if (!selectedApps.Any())
            {
                MessageBox.Show(Properties.Resources.EmptyAppSelection);
                return;
            }
            if (cbReport.SelectedItem == null)
            {
                MessageBox.Show(Common.Properties.Resources.No_module_specified__Please_select_a_module_before_viewing_a_report, Properties.Resources.ApplicationForm_btnReportExtractorGo_Click_Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = cbReport.SelectedItem.ToString().Trim();

            RuleModule selectedModule;
            // When the combo text has no lookup entry, the session's CurrentModule keeps its
            // previous value.
            if (_mod_lookup.TryGetValue(cbReport.SelectedItem.ToString(), out selectedModule))
                UserProfile.Instance.SessionData.CurrentModule = selectedModule;

            // The overview entry's text is " Overview Summary"; trimmed it equals "Overview
            // Summary" and maps to "overview_summary". Every other entry uses the identifier of
            // the session's current module.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = selected != "Overview Summary" ? UserProfile.Instance.SessionData.CurrentModule.Identifier : "overview_summary";

            // The flag is set before the view switch to AnalysisForm.
            AnalysisRequested = true;
            TopParent.SwitchView(typeof(AnalysisForm), false);
        }

        internal ModuleType GetAnalysisModuleType()
        {
            // Checks are made in order. If all selected apps are WebApplication, the result is
            // Web; if all are Packaged or Cached, Desktop; a mix gives All. An empty selection
            // makes both counts 0, which equals 0 and returns Web.
            var apps = GetSelectedApplications();
            if (apps.Count(a => a.SourceCategory == SourceCategoryEnum.WebApplication) == apps.Count)
                return ModuleType.Web;

            if (apps.Count(a => a.SourceCategory == SourceCategoryEnum.Packaged || a.SourceCategory == SourceCategoryEnum.Cached) == apps.Count)
                return ModuleType.Desktop;

            return ModuleType.All;
        }

        public void ShowHideTools(bool showhide)
        {
            // The toolbar and panel2, which holds the display-type and group controls, are always
            // shown or hidden together.
            if (showhide)
            {
                galnorioToolStrip1.Show();
                panel2.Show();
            }
            else
            {
                galnorioToolStrip1.Hide();
                panel2.Hide();
            }
        }

        /// <summary>
        /// Shows or hides the UltraGrid and the Group control depending on the show flag.
        /// </summary>
        /// <param name="ctrl">Used to get the current control. If current control is not null,
        /// everything will be hidden.</param>
        /// <param name="show">If true, the details are shown, else UltraGrid and group controls are shown.</param>
        private void ShowCtrl(Control ctrl, bool show)
        {
            // A null control has no effect. Showing records the control as LastCtrl so Activated
            // can bring it back.
            if (ctrl != null)
            {
                if (show)
                {
                    LastCtrl = ctrl;
                    ultraApplicationList1.Hide();
                    ShowHideTools(false);
                    ctrl.Show();
                }
                else
                {
                    ultraApplicationList1.Show();
                    ShowHideTools(true);
                    ctrl.Hide();
                }
            }
        }

        /// <summary>
        /// Gets all the Applications that have been selected. This goes through each of the rows in the UltraGrid control
        /// to check if the ticker is checked. Additionally, this method goes through each of the rows in the UltraGrid and
        /// Adds it to the selected application list if they have been checked.
        /// </summary>
        /// <param name="indeces">The index of the selected Applications are saved on this parameter</param>
        /// <returns>List of Applications that have been Ticked on the UltraGrid.</returns>
        public List<int> GetSelectedApplications(out List<int> indeces)
        {
            // Ids are deduplicated but indices are not. An application ticked under two
            // collections gives one id but two indices.
            indeces = new System.Collections.Generic.List<int>();
            var applications = GetSelectedApplicationsEx(null, new List<Application>(), ref indeces);
            return applications.Select(app => app.Id).Distinct().ToList();
        }

        public string GetAllSelectedGroupNames()
        {
            return groupSelectionControl1.GetAllSelectedGroupNames(ultraApplicationList1);
        }
        public List<int> GetSelectedApplicationGroupsList()
        {
            // Combines the group ids of ticked collection rows with the group control's choice.
            // Multi-select mode adds all SelectedGroupIDs, and single mode adds SelectedGroupID if
            // set. Distinct then drops repeats, so a ticked collection 9 with group 9 also chosen
            // gives [9].
            List<int> list = new List<int>();
            List<int> returnedList = GetSelectedApplicationGroupsEx(null, new List<int>());
            foreach (int listItem in returnedList)
            {
                list.Add(listItem);
            }
            if (groupSelectionControl1.MultiSelectMode)
            {
                list.AddRange(groupSelectionControl1.SelectedGroupIDs);
            }
            else
                if (groupSelectionControl1.SelectedGroupID.HasValue)
                {
                    list.Add(groupSelectionControl1.SelectedGroupID.Value);
                }
            return list.Distinct().ToList();
        }

        public List<Application> GetSelectedApplications()
        {
            // The row indices gathered by the walker are discarded here.
            List<int> indeces = new List<int>();
            return GetSelectedApplicationsEx(null, new List<Application>(), ref indeces);
        }

        public List<int> GetSelectedApplicationGroups()
        {
            return GetSelectedApplicationGroupsEx(null, new List<int>());
        }

        /// <summary>
        /// Takes a UI element and adds its application to the list if the row is selected.
        /// </summary>
        /// <param name="row">An UI element to travers. It may or may not contain child itmes. This is the parent row/node</param>
        /// <param name="applist">An instance of typed List. This the container for child row/nodes</param>
        /// <param name="indeces">An instance of typed List. Used to store indeces</param>
        private static void AddRowApplicationToList(UltraGridRow row, List<Application> applist, ref List<int> indeces, Boolean collectionparent)
        {
            // A true collectionparent counts the row as selected whatever its own tick. The row is
            // added only if it is not filtered out and its Application cell holds an object of
            // exactly type Application. The index added is the row's Index within its own band.
            var selected = collectionparent || (bool) row.Cells[UltraApplicationList.selectedCellToken].Value;

            var data = row.Cells["Application"].Value;
            if (selected && data != null && !row.IsFilteredOut && data.GetType() == typeof(Application))
            {
                applist.Add((Application)data);
                indeces.Add(row.Index);
            }
        }

        private static void AddRowApplicationGroupToList(UltraGridRow row, List<int> applist, Boolean collectionparent)
        {
            // Same rule as AddRowApplicationToList, except that the row's ApplicationGroupID is
            // collected instead of its application.
            var selected = collectionparent || (bool)row.Cells[UltraApplicationList.selectedCellToken].Value;

            var data = row.Cells["ApplicationGroupID"].Value;
            if (selected && data != null && !row.IsFilteredOut)
            {
                applist.Add((int) data);
            }
        }

        /// <summary>
        /// A Go Through method that iterates through each Applications and Added into the Applications list
        /// if the check box has been checked/Ticked.
        /// </summary>
        /// <param name="parentrow">Parent UltraGridRow node containing the ChildBands.</param>
        /// <param name="parentlist">List of Applications</param>
        /// <param name="indeces">List of Indeces.</param>
        /// <returns></returns>
        private List<Application> GetSelectedApplicationsEx(UltraGridRow parentrow, List<Application> parentlist, ref List<int> indeces)
        {
            // Starts a walk in which no collection forces its members to count as selected.
            return GetSelectedApplicationsEx(parentrow, parentlist, ref indeces, false);
        }

        private List<Application> GetSelectedApplicationsEx(UltraGridRow parentrow, List<Application> parentlist, ref List<int> indeces, Boolean collectionparent)
        {
            // One list instance is passed through the whole recursion, so each level appends to
            // the caller's list instead of merging copies.
            var applist = parentlist;

            if (parentrow != null)
            {
                // Inside a parent, rows with a non-empty first child band are walked again, and
                // without collectionparent. Leaf rows are added using the flag passed to this
                // call.
                if (parentrow.ChildBands != null)
                {
                    foreach (var chldBnd in parentrow.ChildBands)
                    {
                        var childband = (UltraGridChildBand)chldBnd;
                        foreach (var row in childband.Rows)
                        {
                            if (row.ChildBands != null && row.ChildBands[0].Rows.Count > 0)
                            {
                                applist = GetSelectedApplicationsEx(row, applist, ref indeces);
                            }
                            else
                            {
                                AddRowApplicationToList(row, applist, ref indeces, collectionparent);
                            }
                        }
                    }
                }
                else
                {
                    AddRowApplicationToList(parentrow, applist, ref indeces, collectionparent);
                }
            }
            else
            {
                // Only rows with a visible index are walked, so rows hidden in "Collections only"
                // never count.
                foreach (var row in ultraApplicationList1.ultraGridApplications.Rows.Where(r => r.VisibleIndex != -1))
                {
                    if (row.ChildBands != null)
                    {
                        // Group-by rows are walked. A ticked collection with members is walked
                        // with collectionparent true, so all its members count. An unticked
                        // collection with members is walked normally, so only its ticked members
                        // count.
                        if (row.IsGroupByRow)
                        {
                            applist = GetSelectedApplicationsEx(row, applist, ref indeces);
                        }
                        else if (row.ChildBands[0].Rows.Count > 0 
                                    && row.Cells[12].Value.ToString().Substring(0,10) == "Collection" 
                                    && (bool)row.Cells[UltraApplicationList.selectedCellToken].Value)
                        {
                            applist = GetSelectedApplicationsEx(row, applist, ref indeces, true);
                        }
                        else if (row.ChildBands[0].Rows.Count > 0)
                        {
                            applist = GetSelectedApplicationsEx(row, applist, ref indeces);
                        }
                        else
                        {
                            AddRowApplicationToList(row, applist, ref indeces, collectionparent);
                        }
                    }
                    else
                    {
                        AddRowApplicationToList(row, applist, ref indeces, collectionparent);
                    }
                }
            }

            return applist;
        }

        /// <summary>
        /// a GoThrough method that selects the group that contains selected Applications.
        /// </summary>
        /// <param name="parentrow">The parent row which contains the Child Bands</param>
        /// <param name="parentlist">The List on which the App Ids are stored in the Application Group table.</param>
        /// <param name="collectionparent">If True the rows are treated as selected because their collection is selected</param>
        /// <returns></returns>
        private List<int> GetSelectedApplicationGroupsEx(UltraGridRow parentrow, List<int> parentlist, bool collectionparent = false)
        {
            // At top level, group-by rows are walked, and the ticked collection rows with members
            // add their own ApplicationGroupID. Inside a parent, child rows with a non-empty
            // ApplicationGroupID are added under the usual tick or collectionparent rule.
            var applist = parentlist;

            if (parentrow != null)
            {
                if (parentrow.ChildBands != null)
                {
                    foreach (var chldBnd in parentrow.ChildBands)
                    {
                        var childband = (UltraGridChildBand)chldBnd;
                        foreach (var row in childband.Rows)
                        {
                            if (row.Cells != null && row.Cells["ApplicationGroupID"].Value != null &&
                                row.Cells != null && row.Cells["ApplicationGroupID"].Value.ToString() != "")
                            {
                                AddRowApplicationGroupToList(row, applist, collectionparent);
                            }
                        }
                    }
                }
                else
                {
                    AddRowApplicationGroupToList(parentrow, applist, collectionparent);
                }
            }
            else
            {
                foreach (var row in ultraApplicationList1.ultraGridApplications.Rows)
                {
                    if (row.IsGroupByRow)
                    {
                        applist = GetSelectedApplicationGroupsEx(row, applist, collectionparent);
                    }
                    else if (row.ChildBands != null && row.ChildBands[0].Rows.Count > 0
                                && (row.Cells[12].Value).ToString().Substring(0, 10) == "Collection"
                                && (bool)row.Cells[UltraApplicationList.selectedCellToken].Value)
                    {
                        AddRowApplicationGroupToList(row, applist, collectionparent);
                    }

                }
            }

            return applist;
        }


        private void btnImport_Click(object sender, EventArgs e)
        {
            // The grid filter is loaded from the chosen file, and an error message is shown if the
            // list control reports failure.
            var ofd = new OpenFileDialog {Filter = Properties.Resources.ApplicationForm_btnExport_Click_Connection_Configurations___xml____xml_All_files___________};
            if ((ofd.ShowDialog() == DialogResult.OK))
            {
                string errrorMessage;
                if (!ultraApplicationList1.TryImportFilter(ofd.FileName, out errrorMessage))
                {
                    var dialog = new ThemedMessageBox(Properties.Resources.ApplicationForm_Activated_Error, "Importing Filter Failed With Error", errrorMessage);
                    dialog.ShowDialog();
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string filterName = "Application list Filter";
            // Removes from the default name the characters listed in the regex. The literal
            // contains none, so the suggested file is "Application list Filter.xml".
            filterName = Regex.Replace(filterName, "[?:\\/*\"<>|]", String.Empty);
            var sfd = new SaveFileDialog {Filter = Properties.Resources.ApplicationForm_btnExport_Click_Connection_Configurations___xml____xml_All_files___________, FileName = filterName + ".xml"};
            if ((sfd.ShowDialog() == DialogResult.OK))
            {
                string errorMessage;
                if (!ultraApplicationList1.TryExportFilter(sfd.FileName, out errorMessage))
                {
                    var dialog = new ThemedMessageBox(Properties.Resources.ApplicationForm_Activated_Error,
                                                      "Exporting Filter Failed With Error", errorMessage);
                    dialog.ShowDialog();
                }
            }
        }

        private void cboDisplayType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The view is read from the combo and the list is rebuilt. Errors are shown in an
                // ErrorForm, and DisplayTypeChanged is skipped on failure.
                var viewState = DetectDisplayType();
                InitApplicationList(viewState);
                if (DisplayTypeChanged != null)
                    DisplayTypeChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                var form = new ErrorForm { Message = "There was an error retrieving the application list", Technical = ex.ToString() };
                form.ShowDialog(this);
            }
        }

        private void SetViewState(ViewState viewState)
        {
            // The combo item is chosen by its text. Any view other than AppsOnly or
            // CollectionsOnly maps to "All".
            switch (viewState)
            {
                case ViewState.AppsOnly:
                    cboDisplayType.SelectedItem = "Applications only";
                    break;
                case ViewState.CollectionsOnly:
                    cboDisplayType.SelectedItem = "Collections only";
                    break;
                default:
                    cboDisplayType.SelectedItem = "All";
                    break;
            }
        }

        private ViewState DetectDisplayType()
        {
            // Unrecognised combo text falls back to Default, the "All" view.
            switch (cboDisplayType.SelectedItem.ToString())
            {
                case "All":
                    return ViewState.Default;
                case "Applications only":
                    return ViewState.AppsOnly;
                case "Collections only":
                    return ViewState.CollectionsOnly;
                default:
                    return ViewState.Default;
            }
        }

        /// <summary>
        /// Skip assignment selected application list to persist data instance
        /// call ApplicationFormInstance.SelectedApps.  
        /// avoid session conflict
        /// </summary>
        public bool SuppressAppSave { get; set; }

        /// <summary>
        /// Saves the Application List on-leaving the Application Form.
        /// </summary>
        /// <param name="sender">The Object that causes the Leave Event</param>
        /// <param name="e">Event arguments</param>
        private void ApplicationForm_Leave(object sender, EventArgs e)
        {
            // A one-shot switch: it skips a single save on leaving and then resets, so the next
            // leave saves again.
            if (SuppressAppSave)
            {
                SuppressAppSave = false;
                return;
            }
            try
            {
                // Failures to save are shown to the user rather than stopping the focus change.
                SaveApplicationSelection();
            }
            catch (Exception ex)
            {
                var dialog = new ThemedMessageBox(Properties.Resources.ApplicationForm_Activated_Error, "Unable to save persist user's selection", ex.Message);
                dialog.ShowDialog(this);
            }
        }

        private void OpenProperties()
        {
            if (uDataSourceApplications.Rows != null)
            {
                // Works on the list control's checked applications and returns when none are
                // fetched. Alias data, where present, replaces the four Real… fields before the
                // properties form opens.
                var appIds = ultraApplicationList1.GetCheckedApplications().ToArray();
                var apps = ApplicationFacade.GetApplications(appIds.ToList());

                if (apps.Count.Equals(0))
                    return;

                var aliasApps =
                    ApplicationFacade.ReadApplicationAlias(appIds).ToDictionary(a => a.Id);

                Application alias;
                foreach (var app in apps)
				{
                    if (aliasApps.TryGetValue(app.Id, out alias))
					{
						app.RealManufacturer = alias.RealManufacturer;
						app.RealProductName = alias.RealProductName;
						app.RealVersionNumber = alias.RealVersionNumber;
						app.RealVersionString = alias.RealVersionString;
					}
				}

                // One application uses the single-item Load. More than one uses the list overload.
                if (apps.Count == 1)
                {
                    TopParent.ApplicationPropertiesForm.Load(apps[0]);
                }
                else
                {
                    TopParent.ApplicationPropertiesForm.Load(apps);
                }

                // Only OK saves the values for every shown id, pushes them to the grid rows and
                // clears the properties form for its next use.
                if (TopParent.ApplicationPropertiesForm.ShowDialog(this) == DialogResult.OK)
                {
                    TopParent.ApplicationPropertiesForm.Save(apps.Select(o => o.Id).ToList());
                    ultraApplicationList1.UpdateAllAppAttributes(TopParent.ApplicationPropertiesForm);
                    TopParent.ApplicationPropertiesForm.ClearValues();
                }
            }
        }
        private void tsbProperties_Click(object sender, EventArgs e)
        {
            OpenProperties();
        }

        /// <summary>
        /// Allows the selection of Applications to be set externally
        /// </summary>
        public IEnumerable<int> SelectedApps
        {
            // The getter returns the ticked ids without removing duplicates. The setter stores a
            // copy and rebuilds the list, which ticks exactly those ids now and in every later
            // rebuild.
            get { return GetSelectedApplications().Select(a => a.Id); }
            set
            {
                _selectedApps = value.ToList();
                InitApplicationList(DetectDisplayType());
            }
        }

        private void bSelect_Click(object sender, EventArgs e)
        {
            ultraApplicationList1.MarkSelection();
        }

        private void dDeselect_Click(object sender, EventArgs e)
        {
            ultraApplicationList1.UnmarkSelection();
        }

        private void bInvert_Click(object sender, EventArgs e)
        {
            // Flips the tick only on rows highlighted in the grid, not on every row.
            foreach (UltraGridRow row in ultraApplicationList1.ultraGridApplications.Selected.Rows)
            {
                row.Cells[UltraApplicationList.selectedCellToken].Value =
                    !(bool)row.Cells[UltraApplicationList.selectedCellToken].Value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the web apps should be filtered out.
        /// </summary>
        public bool FilterOutWebApps { get; set;  }

        protected override void Dispose(bool disposing)
        {
            // components holds the data source, tooltip and context menu created in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.groupSelectionControl1 = new BriveTor.ASM.Applications.Controls.GroupSelectionControl();
            this.selectDataGridViewColumn1 = new BriveTor.ASM.Common.Controls.SelectDataGridViewColumn();
            this.selectDataGridViewColumn2 = new BriveTor.ASM.Common.Controls.SelectDataGridViewColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uDataSourceApplications = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblDisplayType = new System.Windows.Forms.Label();
            this.cboDisplayType = new System.Windows.Forms.ComboBox();
            this.ultraApplicationList1 = new BriveTor.ASM.Applications.Controls.UltraApplicationList();
            this.applicationContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.dDeselect = new System.Windows.Forms.ToolStripMenuItem();
            this.bInvert = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripDelete = new System.Windows.Forms.ToolStripButton();
            this.toolstripAnalyse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnViewReport = new System.Windows.Forms.ToolStripButton();
            this.cbReport = new System.Windows.Forms.ToolStripComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).BeginInit();
            this.applicationContextMenu.SuspendLayout();
            this.panel2.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblGroupName
            // 
            this.lblGroupName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblGroupName, "lblGroupName");
            this.lblGroupName.ForeColor = System.Drawing.Color.Black;
            this.lblGroupName.Name = "lblGroupName";
            // 
            // groupSelectionControl1
            // 
            resources.ApplyResources(this.groupSelectionControl1, "groupSelectionControl1");
            this.groupSelectionControl1.BackColor = System.Drawing.Color.Transparent;
            this.groupSelectionControl1.Name = "groupSelectionControl1";
            this.groupSelectionControl1.SelectedGroupIDs = ((System.Collections.Generic.List<int>)(resources.GetObject("groupSelectionControl1.SelectedGroupIDs")));
            this.groupSelectionControl1.SelectedText = "All Apps Selected";
            this.groupSelectionControl1.OnSingleGroupSelected += new BriveTor.ASM.Applications.Controls.GroupSelectionControl.SingleGroupSelected(this.groupSelectionControl1_OnGroupSelectionClick);
            // 
            // selectDataGridViewColumn1
            // 
            this.selectDataGridViewColumn1.DefaultHeaderCellType = typeof(BriveTor.ASM.Common.Controls.SelectDataGridViewColumnHeader);
            this.selectDataGridViewColumn1.FillWeight = 40.60913F;
            resources.ApplyResources(this.selectDataGridViewColumn1, "selectDataGridViewColumn1");
            this.selectDataGridViewColumn1.Name = "selectDataGridViewColumn1";
            this.selectDataGridViewColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.selectDataGridViewColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // selectDataGridViewColumn2
            // 
            this.selectDataGridViewColumn2.DefaultHeaderCellType = typeof(BriveTor.ASM.Common.Controls.SelectDataGridViewColumnHeader);
            this.selectDataGridViewColumn2.FillWeight = 40.60913F;
            resources.ApplyResources(this.selectDataGridViewColumn2, "selectDataGridViewColumn2");
            this.selectDataGridViewColumn2.Name = "selectDataGridViewColumn2";
            this.selectDataGridViewColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.selectDataGridViewColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.FillWeight = 4F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewImageColumn1
            // 
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewImageColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.FillWeight = 20F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            // 
            // lblDisplayType
            // 
            this.lblDisplayType.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDisplayType, "lblDisplayType");
            this.lblDisplayType.ForeColor = System.Drawing.Color.Black;
            this.lblDisplayType.Name = "lblDisplayType";
            // 
            // cboDisplayType
            // 
            resources.ApplyResources(this.cboDisplayType, "cboDisplayType");
            this.cboDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisplayType.DropDownWidth = 150;
            this.cboDisplayType.FormattingEnabled = true;
            this.cboDisplayType.Items.AddRange(new object[] {
            resources.GetString("cboDisplayType.Items"),
            resources.GetString("cboDisplayType.Items1"),
            resources.GetString("cboDisplayType.Items2")});
            this.cboDisplayType.Name = "cboDisplayType";
            this.cboDisplayType.Sorted = true;
            this.cboDisplayType.SelectedValueChanged += new System.EventHandler(this.cboDisplayType_SelectedValueChanged);
            // 
            // ultraApplicationList1
            // 
            this.ultraApplicationList1.AllowDrag = false;
            resources.ApplyResources(this.ultraApplicationList1, "ultraApplicationList1");
            this.ultraApplicationList1.ContextMenuStrip = this.applicationContextMenu;
            this.ultraApplicationList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ultraApplicationList1.Dragging = false;
            this.ultraApplicationList1.Name = "ultraApplicationList1";
            // 
            // applicationContextMenu
            // 
            this.applicationContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bSelect,
            this.dDeselect,
            this.bInvert});
            this.applicationContextMenu.Name = "applicationContextMenu";
            resources.ApplyResources(this.applicationContextMenu, "applicationContextMenu");
            // 
            // bSelect
            // 
            this.bSelect.Name = "bSelect";
            resources.ApplyResources(this.bSelect, "bSelect");
            this.bSelect.Click += new System.EventHandler(this.bSelect_Click);
            // 
            // dDeselect
            // 
            this.dDeselect.Name = "dDeselect";
            resources.ApplyResources(this.dDeselect, "dDeselect");
            this.dDeselect.Click += new System.EventHandler(this.dDeselect_Click);
            // 
            // bInvert
            // 
            this.bInvert.Name = "bInvert";
            resources.ApplyResources(this.bInvert, "bInvert");
            this.bInvert.Click += new System.EventHandler(this.bInvert_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cboDisplayType);
            this.panel2.Controls.Add(this.lblDisplayType);
            this.panel2.Controls.Add(this.groupSelectionControl1);
            this.panel2.Controls.Add(this.lblGroupName);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExport,
            this.btnImport,
            this.toolStripSeparator1,
            this.toolStripProperties,
            this.toolStripDelete,
            this.toolstripAnalyse,
            this.toolStripSeparator2,
            this.btnViewReport,
            this.cbReport});
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnExport
            // 
            this.btnExport.Image = global::BriveTor.ASM.Images.export;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Image = global::BriveTor.ASM.Images.import;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripProperties
            // 
            this.toolStripProperties.Image = global::BriveTor.ASM.Images.edit;
            resources.ApplyResources(this.toolStripProperties, "toolStripProperties");
            this.toolStripProperties.Name = "toolStripProperties";
            this.toolStripProperties.Click += new System.EventHandler(this.tsbProperties_Click);
            // 
            // toolStripDelete
            // 
            this.toolStripDelete.Image = global::BriveTor.ASM.Images.delete;
            resources.ApplyResources(this.toolStripDelete, "toolStripDelete");
            this.toolStripDelete.Name = "toolStripDelete";
            this.toolStripDelete.Click += new System.EventHandler(this.btnDeleteApplications_Click);
            // 
            // toolstripAnalyse
            // 
            this.toolstripAnalyse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolstripAnalyse.Image = global::BriveTor.ASM.Images.ico_analyse_24x24;
            resources.ApplyResources(this.toolstripAnalyse, "toolstripAnalyse");
            this.toolstripAnalyse.Name = "toolstripAnalyse";
            this.toolstripAnalyse.Click += new System.EventHandler(this.btnReportExtractorGo_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnViewReport
            // 
            this.btnViewReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnViewReport.Image = global::BriveTor.ASM.Images.reports_16x16_32;
            resources.ApplyResources(this.btnViewReport, "btnViewReport");
            this.btnViewReport.Name = "btnViewReport";
            this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
            // 
            // cbReport
            // 
            this.cbReport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cbReport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbReport, "cbReport");
            this.cbReport.Name = "cbReport";
            // 
            // ApplicationForm
            // 
            this.Controls.Add(this.ultraApplicationList1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ApplicationForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ApplicationForm_Load);
            this.Leave += new System.EventHandler(this.ApplicationForm_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).EndInit();
            this.applicationContextMenu.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblGroupName;
        private BriveTor.ASM.Common.Controls.SelectDataGridViewColumn selectDataGridViewColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private BriveTor.ASM.Common.Controls.SelectDataGridViewColumn selectDataGridViewColumn2;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private BriveTor.ASM.Applications.Controls.GroupSelectionControl groupSelectionControl1;
        /// <summary>
        /// InitApplicationList replaces this with a new data source on every rebuild, so a stored
        /// reference to it can become stale.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceApplications;
        private System.Windows.Forms.ToolTip toolTip1;
        private BriveTor.ASM.Applications.Controls.UltraApplicationList ultraApplicationList1;
        private System.Windows.Forms.ComboBox cboDisplayType;
        private System.Windows.Forms.Label lblDisplayType;
        private System.Windows.Forms.Panel panel2;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton toolStripDelete;
        private System.Windows.Forms.ToolStripButton btnViewReport;
        private System.Windows.Forms.ToolStripButton toolstripAnalyse;
        private System.Windows.Forms.ToolStripComboBox cbReport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripProperties;
        private System.Windows.Forms.ContextMenuStrip applicationContextMenu;
        private System.Windows.Forms.ToolStripMenuItem bSelect;
        private System.Windows.Forms.ToolStripMenuItem dDeselect;
        private System.Windows.Forms.ToolStripMenuItem bInvert;

        /// <summary>
        /// Wraps a SingleAttribute so that a list control shows the attribute's Name as its text.
        /// </summary>
        public class ListBoxAttributeItem
        {
            public ListBoxAttributeItem(SingleAttribute atr)
            {
                intl = atr;
            }

            private readonly SingleAttribute intl;

            public override string ToString()
            {
                return intl.Name;
            }
        }

        /// <summary>
        /// The grid layout InitApplicationList builds. Default is the "All" view, AppsOnly has no
        /// child band, and CollectionsOnly hides plain application rows.
        /// </summary>
        private enum ViewState
        {
            Default,
            AppsOnly,
            CollectionsOnly
        }
    }
}
