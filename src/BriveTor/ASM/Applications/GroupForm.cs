/*
 * Manages application groups as a lazily loaded checkbox tree shown beside a grid of all
 * applications, and sends the checked applications on to analysis or reporting. Group nodes are
 * built from service calls with a "Loading..." placeholder child, and they are filled with
 * subgroups and applications only when expanded. Checkbox, expansion, menu and drag-and-drop
 * events update the service through ApplicationFacade, then either adjust nodes in place or
 * rebuild the whole tree. Across rebuilds, expansion is remembered per group id and check marks
 * per node key, while an expand keeps check marks per group id and application id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import;
using BriveTor.ASM.Profiles;
using Application = BriveTor.ASM.Common.WebServices.Application;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction;
using BriveTor.ASM.Security;
using UltraTree_Drag_and_Drop_CS;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Group management window.
    /// </summary>
    internal partial class GroupForm : BaseForm, ISelection, IAnalysisContext
    {
        /// <summary>
        /// Assigned in PopulateGroups for each top-level group added. After a rebuild it therefore
        /// refers to the last root group added, and it keeps its earlier value when no root groups
        /// come back.
        /// </summary>
        protected UltraTreeNode m_firstNode;
        /// <summary>
        /// Running counter behind every node key. Each added node, placeholders included, takes the
        /// next value as its key string, and InitGroupTreeEx resets it to zero. The Int32.Parse
        /// calls on node keys in the check handling rely on keys being these numbers.
        /// </summary>
        private int _nodecount;
        /// <summary>
        /// Expanded or collapsed flags, one entry per group id, searched linearly. InitGroupTreeEx
        /// does not touch this list, so the states survive each rebuild and are reapplied by
        /// NodeStates_ApplyStates.
        /// </summary>
        private readonly List<ExpandedState> _nodestates = new List<ExpandedState>();

        /// <summary>
        /// Checked flags keyed by node key, not by group or application id. Keys are handed out
        /// again from one in build order after each rebuild, so a stored flag lands on whichever
        /// node receives that key next time.
        /// </summary>
        private readonly Dictionary<int, NodeCheckedState> _nodecheckedstates =
            new Dictionary<int, NodeCheckedState>();

        /// <summary>
        /// Paints the drop highlight while dragging over the tree and records the highlighted node
        /// and line position (above, on or below). The DragDrop handler reads that node and
        /// position rather than the pointer location.
        /// </summary>
        private readonly UltraTree_DropHighlight_DrawFilter_Class UltraTree_DropHighLight_DropFilter =
            new UltraTree_DropHighlight_DrawFilter_Class();

        /// <summary>
        /// Check states by application id, filled by CacheNodeState just before an expanding node's
        /// children are discarded and reloaded, and read back by RestoreNodeState.
        /// </summary>
        private readonly Dictionary<int, bool> _appsState = new Dictionary<int, bool>();
        /// <summary>
        /// Same role as _appsState, keyed by group id for group nodes inside the expanding subtree.
        /// </summary>
        private readonly Dictionary<int, bool> _appGroupsState = new Dictionary<int, bool>();
        /// <summary>
        /// Set by InvertSelection so that the AfterCheck handler neither records states nor
        /// cascades to children while each node is flipped on its own.
        /// </summary>
        private bool _preventRecursiveCheck;

        public Control LastCtrl { get; set; }
        /// <summary>
        /// This is to create the module for overview summary
        /// </summary>
        public RuleModule Overview_summary_module { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GroupForm() : base(UIHelper.HelpMapping.GroupForm)
        {
            LastCtrl = null;
            InitializeComponent();
            // Allows drops onto the applications grid. Editing is switched off and a cell click
            // selects the whole row, as the next settings show.
            ultraApplicationList1.ultraGridApplications.AllowDrop = true;
            // disable editing
            ultraApplicationList1.ultraGridApplications.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            // same as row selector click
            ultraApplicationList1.ultraGridApplications.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            // The drop filter raises Invalidate when its highlight changes, and the handler
            // repaints the tree so the drop line appears.
            UltraTree_DropHighLight_DropFilter.Invalidate += UltraTree_DropHighLight_DropFilter_Invalidate;
            // Every drop line position is permitted for every node. DragOver and DragDrop decide
            // what a drop actually does.
            UltraTree_DropHighLight_DropFilter.QueryStateAllowedForNode +=
                UltraTree_DropHighLight_DropFilter_QueryStateAllowedForNode;
            // Attaching the filter as the tree's DrawFilter is what lets it paint the highlight.
            ultraGroupTree.DrawFilter = UltraTree_DropHighLight_DropFilter;
            // Extended selection lets several nodes be selected at once. SelectionDragStart passes
            // the entire SelectedNodes collection as the drag data.
            ultraGroupTree.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;

            // Each permission-controlled control is renamed through PermissionHelper from the form
            // type, the control type and a key string. The matching Paint handlers attached below
            // apply the permission display whenever the control paints.
            btnAddToGroup.Name = PermissionHelper.Instance.GetName(this.GetType(), btnAddToGroup.GetType(),
                "btnAddToGroup");
            btnCreateGroup.Name = PermissionHelper.Instance.GetName(this.GetType(), btnCreateGroup.GetType(),
                "btnAddToGroup");
            btnDeleteGroup.Name = PermissionHelper.Instance.GetName(this.GetType(), btnDeleteGroup.GetType(),
                "btnAddToGroup");
            btnDeleteApplications.Name = PermissionHelper.Instance.GetName(this.GetType(), btnDeleteApplications.GetType(),
                "btnDeleteApplications");
            btnAnalyse.Name = PermissionHelper.Instance.GetName(this.GetType(), btnAnalyse.GetType(), "btnAddToGroup");
            btnViewReport.Name = PermissionHelper.Instance.GetName(this.GetType(), btnViewReport.GetType(),
                "btnViewReport");
            cbReport.Name = PermissionHelper.Instance.GetName(this.GetType(), cbReport.GetType(),
                "cbReport");

            // ControlShowPermission runs on every repaint of these buttons and of the report
            // combo.
            btnDeleteGroup.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnCreateGroup.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnAddToGroup.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnDeleteApplications.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnAnalyse.Paint += PermissionHelper.Instance.ControlShowPermission;
            btnViewReport.Paint += PermissionHelper.Instance.ControlShowPermission;
            cbReport.Paint += PermissionHelper.Instance.ControlShowPermission;
            // Builds the overview summary module in memory before the form is used.
            CreateOverView();
            // The properties button stays disabled until AfterSelect sees exactly one selected
            // node, or until SelectAll runs.
            btnNodeProperties.Enabled = false;
        }

        void UltraTree_DropHighLight_DropFilter_QueryStateAllowedForNode(object sender,
            UltraTree_DropHighlight_DrawFilter_Class.QueryStateAllowedForNodeEventArgs e)
        {
            // Allows all drop line positions, so dragging above, onto or below any node is
            // offered.
            e.StatesAllowed = DropLinePositionEnum.All;
        }

        private void UltraTree_DropHighLight_DropFilter_Invalidate(object sender, EventArgs e)
        {
            // Repaints the tree so the filter's new highlight is drawn.
            ultraGroupTree.Invalidate();
        }

        private void CreateOverView()
        {
            // The module is built locally with fixed identifier and names, not fetched from a
            // service, and is exposed through Overview_summary_module.
            RuleModule overview = new RuleModule
            {
                Identifier = "overview_summary",
                Name = "Overview Summary",
                ProductName = "Overview Summary"
            };
            Overview_summary_module = overview;
        }

        /// <summary>
        /// Refresh the application groups tree.
        /// </summary>
        private void PopulateGroups(UltraTreeNode treeparent, ApplicationGroup parent)
        {
            // A null parent means the root level, so the service is asked for groups with no
            // parent id.
            int? pgroup = (parent == null ? null : (int?)parent.Id);
            // Only one level is loaded per call. Deeper levels are fetched when a node is
            // expanded.
            ApplicationGroup[] childgroups = ApplicationFacade.GetAllChildGroups(ApplicationGroupType.Group, pgroup);
            foreach (ApplicationGroup grp in childgroups)
            {
                UltraTreeNode node = null;
                if (grp.GroupType == ApplicationGroupType.Group)
                {
                    // Top-level groups go straight into the tree's root collection. Others go
                    // under the expanding node passed in.
                    if (parent == null)
                    {
                        node = AddTreeGroup(grp);
                        m_firstNode = node;
                    }
                    else
                    {
                        node = AddTreeGroup(treeparent, grp);
                    }
                }
                // A group with members gets a placeholder child so the tree shows an expander.
                // BeforeExpand clears it and loads the real children. For example, a group with
                // NumApps 3 and NumChildren 0 gets a single "Loading..." child until it is first
                // expanded.
                if (grp.NumApps > 0 || grp.NumChildren > 0)
                {
                    AddTreeLoading(node);
                }
            }
        }

        private void InitGroupTreeEx()
        {
            // The wait cursor covers the service calls made while rebuilding.
            Cursor.Current = Cursors.WaitCursor;

            // The whole tree is discarded. Only the remembered expand and check states carry over.
            ultraGroupTree.Nodes.Clear();

            // Restarting the counter makes keys begin again at "1". For example, the first root
            // group gets key "1", its placeholder "2", and the next root group "3".
            _nodecount = 0;

            // BeginUpdate and EndUpdate batch the repaint for the whole rebuild.
            ultraGroupTree.BeginUpdate();

            ultraGroupTree.Show();

            // Only top-level groups are loaded here. Expanded states applied below trigger the
            // loading of deeper levels.
            PopulateGroups(null, null);

            //update nodes with any stored states
            NodeStates_ApplyStates(null);

            // Ends the batched update, so the rebuilt tree is drawn once.
            ultraGroupTree.EndUpdate();

            Cursor.Current = Cursors.Arrow;
        }

        public void InitGroupTree()
        {
            // Public entry used by Activated and by the add and delete handlers to rebuild the
            // tree.
            InitGroupTreeEx();
        }

        private void GroupView_Load(object sender, EventArgs e)
        {
            try
            {
                // The helper creates the grid's data source, and application rows are added to it
                // below.
                UltraDataSource ds = UltraApplicationsHelper.InitDataSource();
                ultraApplicationList1.ultraGridApplications.DataSource = ds;
                
                // Columns are hidden by their header caption text, so a caption change would make
                // a column visible again.
                foreach (UltraGridColumn uugc in ultraApplicationList1.ultraGridApplications.Rows.Band.Columns)
                {
                    switch (uugc.Header.Caption)
                    {
                        case "ID":
                        case "ApplicationID":
                        case "Selected":
                        case "Sate":
                        case "Edit":
                        case "Application Type":
                        case "Application":
                            uugc.Hidden = true;
                            break;
                    }
                }

                bool found;
                // Loads every application through the service, with ParentForm as the owner of any
                // progress UI. A null result leaves the grid empty.
                Application[] apps =
                    ApplicationFacade.GetAllApplicationsWithGui(this.ParentForm, true, "applist", out found);
                if (apps == null) return;
                foreach (Application app in apps)
                {
                    // One grid row per application.
                    UltraApplicationsHelper.UltraDataRowAddRet(ds, app, true);
                }
            }
            catch (ServiceCallForm.CancelledException)
            { } // no problem. user cancelled
            catch (Exception ex)
            {
                // Any other failure is reported in a themed dialog, and the form stays open with
                // whatever loaded.
                ThemedMessageBox msg = new ThemedMessageBox("Failed to load the application groups.", "There was an error retrieving the application groups.", ex.Message);
                msg.ShowDialog(this);
            }
        }


        /// <summary>
        /// View when is activated.
        /// </summary>
        public override void Activated()
        {
            base.Activated();
            try
            {
                // Fills the report combo with the licensed active modules. ParentForm is cast to
                // ASMParent to read Platform.AllowsForwardPath, so the form must be hosted by that
                // parent.
                cbReport.InitModuleList(true, false, false, ModuleFacade.GetLicensedActiveModules(true).ToArray(), ((ASMParent) ParentForm).Platform.AllowsForwardPath);
                
                // The tree is rebuilt on every activation, and the remembered expand and check
                // states are reapplied.
                InitGroupTree();

                // Focus goes to the tree so keyboard navigation starts there.
                ActiveControl = ultraGroupTree;
                ultraGroupTree.Focus();
                // The toolstrip is shown only when the tree itself is visible.
                if (ultraGroupTree.Visible)
                {
                    galnorioToolStrip1.Show();
                }
            }
            catch (Exception ex)
            {
                ThemedMessageBox msg = new ThemedMessageBox("Failed to load the application groups.", "There was an error retrieving the application groups.", ex.Message);
                msg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Select all children applications.
        /// </summary>
        public void SelectAll()
        {
            // Works only on nodes currently in the tree: loaded groups and applications, plus any
            // "Loading..." placeholders. Applications of never-expanded groups are not loaded, so
            // they are not checked.
            IEnumerable<UltraTreeNode> nodes = GetAllNodes();
            foreach (UltraTreeNode node in nodes)
            {
                // Each assignment goes through the AfterCheck handler, which records the state and
                // cascades it to children.
                node.CheckedState = CheckState.Checked;
            }
            // Enables the properties button even when the selection holds several nodes.
            btnNodeProperties.Enabled = true;
        }

        /// <summary>
        /// Deselect all children applications.
        /// </summary>
        public void DeselectAll()
        {
            IEnumerable<UltraTreeNode> nodes = GetAllNodes();
            foreach (UltraTreeNode node in nodes)
            {
                // Each assignment goes through AfterCheck, which records the state and cascades it
                // to children.
                node.CheckedState = CheckState.Unchecked;
            }
            // The properties button is turned off along with the check marks.
            btnNodeProperties.Enabled = false;
        }

        /// <summary>
        /// Invert the selectio.
        /// </summary>
        public void InvertSelection()
        {
            // The try/finally makes sure the recursion guard is cleared even if setting a state
            // throws.
            try
            {
                IEnumerable<UltraTreeNode> nodes = GetAllNodes();
                // Without the guard, checking a parent would force its children to the parent's
                // new state and undo their own inversion. For example, a checked parent with an
                // unchecked child ends with the parent unchecked and the child checked.
                _preventRecursiveCheck = true;
                foreach (UltraTreeNode node in nodes)
                {
                    // Indeterminate nodes are left as they are.
                    if (node.CheckedState == CheckState.Unchecked)
                        node.CheckedState = CheckState.Checked;
                    else if (node.CheckedState == CheckState.Checked)
                        node.CheckedState = CheckState.Unchecked;
                }
                // The properties button is disabled after an inversion, whatever is now checked.
                btnNodeProperties.Enabled = false;
            }
            finally
            {
                // Clearing the flag restores normal recording and cascading in AfterCheck.
                _preventRecursiveCheck = false;
            }
        }

        /// <summary>
        /// Implementation of ISelection interface.
        /// </summary>
        /// <returns></returns>
        public AnalysisTargetInfo GetAnalysisContext()
        {
            // Tells the analysis view to work on the selected applications rather than on other
            // targets.
            return new AnalysisTargetInfo
            {
                AnalyseSelectedApps = true
            };
        }

        /// <summary>
        /// Implementation of IAnalysisContext interface.
        /// </summary>
        public bool AnalysisRequested
        {
            // Set to true by btnAnalyse_Click just before switching to the analysis view.
            get;
            set;
        }

        /// <summary>
        /// Get the selected application indeces.
        /// </summary>
        /// <param name="indeces"></param>
        /// <returns></returns>
        public List<int> GetSelectedApplications(out List<int> indeces)
        {
            // Both the returned list and the out list are created empty and are returned without
            // entries.
            List<int> list = new List<int>();
            indeces = new List<int>();

            return list;
        }
        /// <summary>
        /// Get the selected application indeces.
        /// </summary>
        /// <returns></returns>
        public List<Application> GetSelectedApplications()
        {
            // Returns a newly created list with no entries.
            List<Application> list = new List<Application>();

            return list;
        }
        
        #region Tree building methods

        /// <summary>
        /// Add a loading child in the parent node
        /// </summary>
        /// <param name="parentnode"></param>
        private void AddTreeLoading(UltraTreeNode parentnode)
        {
            // The placeholder takes a counter key like every real node, so parsing node keys as
            // integers works for it too.
            _nodecount++;
            parentnode.Nodes.Add(_nodecount.ToString(), "Loading...");
        }

        /// <summary>
        /// Add a node with a group to the given collection
        /// </summary>
        /// <param name="addTo"></param>
        /// <param name="group"></param>
        private UltraTreeNode AddTreeGroup(TreeNodesCollection addTo, ApplicationGroup group)
        {
            // Key from the counter, text from the group name, and Tag holding the group object.
            // The other methods tell group nodes apart with "is ApplicationGroup" on that Tag.
            _nodecount++;
            UltraTreeNode node = addTo.Add(_nodecount.ToString(), group.Name);
            node.Tag = group;
            // Blue text sets group nodes apart from application nodes.
            node.Override.NodeAppearance.ForeColor = System.Drawing.Color.Blue;
            
            return node;
        }

        /// <summary>
        /// Add a new parent node with a group in it
        /// </summary>
        /// <param name="group"></param>
        private UltraTreeNode AddTreeGroup(ApplicationGroup group)
        {
            // Adds at the root of the tree.
            return AddTreeGroup(ultraGroupTree.Nodes, group);
        }

        /// <summary>
        /// Add a child node in the parent node with a group in it
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="group"></param>
        private UltraTreeNode AddTreeGroup(UltraTreeNode parent, ApplicationGroup group)
        {
            // Adds under an existing node.
            return AddTreeGroup(parent.Nodes, group);
        }

        /// <summary>
        /// Add a child node in the parent node with an application
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="app"></param>
        private void AddTreeChild(UltraTreeNode parent, Application app)
        {
            // Application nodes get counter keys like group nodes, so key parsing holds for them.
            _nodecount++;
            // Text joins name, version and manufacturer with " - ", giving for example "App - 1.0
            // - Vendor". Tag keeps the Application for later id lookups.
            UltraTreeNode node = parent.Nodes.Add(_nodecount.ToString(), app.Name + " - " + app.VersionString + " - " + app.Manufacturer);
            node.Tag = app;
        }
        /// <summary>
        /// Gets all selected applications in the treeview.
        /// </summary>
        /// <returns></returns>
        private List<int> GetSelectedGroupApps()
        {
            // Walks the whole tree with persistence on, so the profile's ApplicationSIDs ends up
            // holding exactly the ids returned.
            return ListSelectedApps(null, new List<int>(), true);
        }
        /// <summary>
        /// Lists all applications within the group selection grid
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parentlist"></param>
        private List<int> ListSelectedApps(UltraTreeNode parent, List<int> parentlist, bool UsePersistantData)
        {
            // The persistent list is cleared only on the top-level call. Recursive calls pass a
            // parent, so they append.
            if (UsePersistantData && parent == null)
            {
                UserProfile.Instance.PersistentData.ApplicationSIDs.Clear();
            }
            // The same list instance is threaded through the recursion and grows in place.
            List<int> list = parentlist;
            // A null parent means the walk starts at the tree's roots.
            TreeNodesCollection nodes = (parent == null ? ultraGroupTree.Nodes : parent.Nodes);
            foreach (UltraTreeNode node in nodes)
            {
                // Descends before inspecting the node itself, so child ids come before those of
                // later siblings.
                if (node.Nodes.Count > 0)
                {
                    list = ListSelectedApps(node, list, UsePersistantData);
                }
                // Only checked application nodes count. A checked group whose applications were
                // never loaded adds nothing, and an application checked under two groups adds its
                // id twice.
                if (node.CheckedState == CheckState.Checked && node.Tag is Application)
                {
                    list.Add((node.Tag as Application).Id);
                    if (UsePersistantData)
                    {
                        // Mirrors each id into the profile's persistent list when asked to.
                        UserProfile.Instance.PersistentData.ApplicationSIDs.Add((node.Tag as Application).Id);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Gets all selected applications within the treeview.
        /// </summary>
        /// <returns></returns>
        private List<int> GetSelectGroupApps(UltraTreeNode parent)
        {
            // Looks only at direct children. A null parent yields null, and a group with nothing
            // checked yields an empty list.
            if (parent == null) return null;
            List<int> list = new List<int>();
            foreach (UltraTreeNode node in parent.Nodes)
            {
                if (node.Tag is Application && node.CheckedState == CheckState.Checked)
                {
                    list.Add((node.Tag as Application).Id);
                }
            }
            return list;
        }
        /// <summary>
        /// Gets all applications within the currently selected group.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<Application> GetSelectGroupAppsWS(UltraTreeNode parent)
        {
            // Same rule as GetSelectGroupApps but returns the Application objects: direct checked
            // children only, and null for a null parent.
            if (parent == null) return null;
            List<Application> list =new List<Application>();
            foreach (UltraTreeNode node in parent.Nodes)
            {
                if (node.Tag is Application && node.CheckedState == CheckState.Checked)
                {
                    list.Add((node.Tag as Application));
                }
            }
            return list;
        }
        #endregion

        

        #region Group operations

        /// <summary>
        /// Create a new group.
        /// </summary>
        private void btnCreateGroup_Click(object sender, EventArgs e)
        {
            // Opens the dialog in create mode for ordinary groups.
            CreateGroupDialog dlg = new CreateGroupDialog {CreateMode = true, GroupType = ApplicationGroupType.Group};
            ApplicationGroup navigateGroup = null;
            bool navigateGroupSelected = false;
            UltraTreeNode navigateNode = null;
            //check if the selected group has children. If it does, we need to navigate to the type selection stage.
            if (ultraGroupTree.SelectedNodes.Count > 0)
            {
                UltraTreeNode node = ultraGroupTree.SelectedNodes[0];
                ApplicationGroup group = node.Tag as ApplicationGroup;
                // A selected application node leaves navigateGroup null, so the new group is
                // created at the root.
                if (group != null)
                {
                    navigateGroup = group;
                    navigateGroupSelected = true;
                    navigateNode = node;
                    //do we want to navigate to the type selection screen?
                    if (node.HasNodes)
                    {
                        //check for group nodes
                        if (node.Nodes.OfType<TreeNode>().Any(n => n.Tag is ApplicationGroup))
                        {
                            // Passes the names of existing child groups to the dialog.
                            dlg.AdditionalGroups =
                                node
                                .Nodes
                                .OfType<TreeNode>()
                                .Where(n => n.Tag is ApplicationGroup)
                                .Select(n => ((ApplicationGroup)n.Tag).Name)
                                .ToList();
                        }
                    }
                }
            }
         
            // Null when nothing, or a non-group node, is selected.
            dlg.NavigationGroup = navigateGroup;
            // Only a Yes result creates the group. Any other result leaves the tree untouched.
            if (dlg.ShowDialog() == DialogResult.Yes)
            {
                // The group starts with no owner and no parent, so it is top-level unless changed
                // below.
                ApplicationGroup newgroup = new ApplicationGroup
                                                {
                                                    Name = dlg.GroupName,
                                                    Description = dlg.GroupDescription,
                                                    OwningUserId = null,
                                                    ParentID = null
                                                };
                // The parent is set only when a group was selected and the dialog still returns a
                // navigation group, since the user may clear it.
                if (navigateGroupSelected && dlg.NavigationGroup != null)
                {
                    newgroup.ParentID = dlg.NavigationGroup.Id;
                }
                newgroup.GroupType = ApplicationGroupType.Group; // currently only support this group
                // The service returns the created group with its id, or null, in which case
                // nothing changes locally.
                newgroup = ApplicationFacade.CreateNewGroup(newgroup);
                if (newgroup != null)
                {
                    //if new group was created under parent, increment parent group children
                    if (dlg.NavigationGroup != null)
                    {
                        // The parent node is looked up again by id among loaded nodes, and its
                        // child count is raised to match.
                        navigateNode = GetNodeByGroupID(null, dlg.NavigationGroup.Id);
                        if (navigateNode.Tag.GetType() == typeof(ApplicationGroup))
                        {
                            ((ApplicationGroup)navigateNode.Tag).NumChildren++;
                        }
                    }
                    if (navigateGroupSelected && dlg.NavigationGroup != null)
                    {
                        // The new node gets no placeholder, since a fresh group has no members.
                        AddTreeGroup(navigateNode, newgroup);
                    }
                    else
                    {
                        AddTreeGroup(newgroup);
                    }
                    // These flags tell other views that the groups and attribute collections need
                    // reloading.
                    ApplicationFacade.GroupsInvalidated = true;
                    UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                }
            }
        }
        
        /// <summary>
        /// Delete a single group
        /// </summary>
        private void DeleteSingleGroup()
        {
            // Works on the first selected node only, and complains when nothing is selected.
            if (ultraGroupTree.SelectedNodes.Count == 0)
            {
                MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.There_are_no_selected_groups_to_delete_);
                return;
            }
            ApplicationGroup grp = ultraGroupTree.SelectedNodes[0].Tag as ApplicationGroup;
            if (grp == null)
            {
                MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.Please_select_a_group_to_delete_);
                return;
            }
            // The user must confirm with Yes. Any other answer returns without deleting.
            DialogResult res = MessageBox.Show(this, String.Format(global::BriveTor.ASM.Common.Properties.Resources.Are_you_sure_you_wish_to_delete_group__0__and_any_of_its_child_groups_, grp.Name), global::BriveTor.ASM.Common.Properties.Resources.Delete_group_, MessageBoxButtons.YesNo);
            if(res != DialogResult.Yes)
                return;
            // The node is removed only when the service reports success. Its child nodes go with
            // it.
            if (ApplicationFacade.DeleteGroupAndChildren(grp.Id))
            {
                ultraGroupTree.SelectedNodes[0].Remove();
                ApplicationFacade.GroupsInvalidated = true;
                UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
            }
        }

        /// <summary>
        /// Delete groups and their children nodes widthin the entire tree
        /// </summary>
        private void btnDeleteGroup_Click(object sender, EventArgs e)
        {           
            try
            {
                // Uses check marks, not selection. With no checked group anywhere, it only shows a
                // hint.
                if (CountCheckedChildGroups(null) > 0)
                {
                    // Builds an indented list of the checked group names for the confirmation
                    // message.
                    string selectedGroupNames = ReverseGroupNames(GetSelectedGroupNames(null, 0));
                    if (MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.GroupForm_btnDeleteGroup_Click_ + selectedGroupNames, global::BriveTor.ASM.Common.Properties.Resources.GroupForm_btnDeleteGroup_Click_Group_deletion, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Deletes on the service, then rebuilds so the removed nodes disappear.
                        DeleteCheckedGroups();
                        InitGroupTreeEx();
                    }
                }
                else
                {
                    MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.GroupForm_btnDeleteGroup_Click_Please_tick_the_checkboxes_on_the_groups_you_wish_to_delete_);
                }

                // An empty tree turns off the group edit buttons.
                if (ultraGroupTree.Nodes.Count == 0)
                {
                    EnableGroupEditButtons(false);
                }
            }
            catch (Exception ex)
            {
                // Service or tree errors are shown in a themed dialog instead of escaping the
                // click handler.
                ThemedMessageBox msg = new ThemedMessageBox(global::BriveTor.ASM.Common.Properties.Resources.Error_deleting_groups, global::BriveTor.ASM.Common.Properties.Resources.Failed_to_delete_the_groups, ex.Message);
                msg.ShowDialog(this);
            }
        }

        private string ReverseGroupNames(string names)
        {
            // Flips line order so parents, which GetSelectedGroupNames emits after their children,
            // come first. For example, "\n        B\n    A" splits into "", "        B" and "
            // A", and comes out as "    A\n        B\n\n".
            string[] lines = names.Split('\n');
            string newNames = "";
            for (int i = 0; i < lines.Length; i++)
            {
                newNames += lines[lines.Length - i - 1];
                newNames += "\n";
            }
            return newNames;
        }

        /// <summary>
        /// Get selected group names
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private string GetSelectedGroupNames(UltraTreeNode parent, int level)
        {
            // Indentation is four spaces per depth. Top-level groups are at depth one, so they get
            // one indent.
            int groupLevel = level + 1;
            string grpNames = string.Empty;
            TreeNodesCollection nodes = (parent != null ? parent.Nodes : ultraGroupTree.Nodes);
            foreach (UltraTreeNode node in nodes)
            {
                // Children are appended before the node itself, which is why ReverseGroupNames is
                // applied afterwards.
                if (node.Nodes.Count > 0)
                {
                    grpNames += GetSelectedGroupNames(node, groupLevel);
                }
                // Each checked group adds a newline, its indent and its name. For example, checked
                // root A with checked child B gives "\n        B\n    A".
                if (node.Tag is ApplicationGroup && node.CheckedState == CheckState.Checked)
                {
                    grpNames += "\n";
                    for (int i = 0; i < groupLevel; i++)
                    {
                        grpNames += "    ";
                    }
                    grpNames += (node.Tag as ApplicationGroup).Name;
                }
            }
            return grpNames;
        }

        /// <summary>
        /// Count checked nodes
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        private int CountCheckedChildGroups(UltraTreeNode parent)
        {
            // Counts checked group nodes at every loaded depth, children before the node itself.
            // Application nodes are ignored.
            int count = 0;
            TreeNodesCollection nodes = (parent == null ? ultraGroupTree.Nodes : parent.Nodes);
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    count += CountCheckedChildGroups(node);
                }
                if (node.Tag is ApplicationGroup && node.CheckedState == CheckState.Checked)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Delete checked nodes and their children
        /// </summary>
        private void DeleteCheckedGroups()
        {
            // Duplicates are possible due to child nodes etc.
            // Use a set hash to keep track of what we already have.
            HashSet<int> deletes = new HashSet<int>();
            // Scans every loaded node, so a checked child of a checked parent is sent as well. The
            // set keeps each id once.
            foreach (UltraTreeNode node in GetAllNodes())
            {
                if (node.Tag is ApplicationGroup && node.CheckedState == CheckState.Checked)
                {
                    ApplicationGroup grp = node.Tag as ApplicationGroup;
                    deletes.Add(grp.Id);
                }
            }
            // All ids go to the service in one call.
            ApplicationFacade.DeleteGroupsAndChildren(deletes.ToArray());
        }

        /// <summary>
        /// Get node by group id
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="group_id"></param>
        /// <returns></returns>
        private UltraTreeNode GetNodeByGroupID(UltraTreeNode parent, int group_id)
        {
            // Depth-first search of loaded nodes, where descendants are tested before the node
            // itself. Returns null when no loaded node holds that group id, for example one under
            // a never-expanded parent.
            UltraTreeNode node = null;
            if (parent == null)
            {
                // The root branch and the subtree branch below apply the same test. Only the
                // starting collection differs.
                foreach (UltraTreeNode n in ultraGroupTree.Nodes)
                {
                    if (n.Nodes.Count > 0)
                    {
                        node = GetNodeByGroupID(n, group_id);
                        if (node != null)
                        {
                            return node;
                        }
                    }
                    ApplicationGroup grp = n.Tag as ApplicationGroup;
                    if (grp != null && grp.Id == group_id)
                    {
                        return n;
                    }
                }
            }
            else
            {
                foreach (UltraTreeNode n in parent.Nodes)
                {
                    if (n.Nodes.Count > 0)
                    {
                        node = GetNodeByGroupID(n, group_id);
                        if (node != null)
                        {
                            return node;
                        }
                    }
                    var grp = n.Tag as ApplicationGroup;
                    if (grp != null && grp.Id == group_id)
                    {
                        return n;
                    }
                }
            }
            return null;
        }
        #endregion
       
        #region Button Click Events
        /// <summary>
        /// Add the applications chosen in the dialog to the checked (or selected) groups.
        /// </summary>
        private void btnAddToGroup_Click(object sender, EventArgs e)
        {
            // Targets are the checked groups, or the selected groups when none are checked.
            List<UltraTreeNode> groupNodes = GetCheckedGroupNodes();
            if (groupNodes.Count == 0)
            {
                MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.GroupForm_btnAddToGroup_Click_Please_select_the_Group_to_Add_Members);
                return;
            }
            // The dialog supplies the applications to add. Any result other than OK cancels.
            AddApplicationToMiddlewareGroup dlg = new AddApplicationToMiddlewareGroup();
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            foreach (UltraTreeNode node in groupNodes)
            {
                ApplicationGroup grp = (ApplicationGroup)node.Tag;
                int groupId = grp.Id;
                List<Application> selectedApps = dlg.SelectedApps;
                // One service query per target group gives its current members.
                Application[] currentApps = ApplicationFacade.GetGroupApplications(groupId);
                // skip applications already in the group
                selectedApps = selectedApps.Where(app => !currentApps.Any(current => current.Id == app.Id)).ToList();
                // Applies the rule against mixing web and desktop applications in a group, which
                // may empty the list or show a message.
                selectedApps = FilterAppsToAdd(grp.Id, selectedApps);
                // The service is called only when something is left to add.
                if (selectedApps.Count > 0)
                {
                    ApplicationFacade.AddApplicationsToGroup(grp.Id, ApplicationFacade.GetApplicationsIds(selectedApps.ToArray()));
                }
            }
            // Unchecks the targets and rebuilds the tree so the new members appear.
            ClearCheckedNodes();
            InitGroupTree();
        }

        /// <summary>
        /// Uncheck all checked group nodes
        /// </summary>
        private void ClearCheckedNodes()
        {
            // When no group was checked, the selected groups come back and are set to unchecked.
            List<UltraTreeNode> nodes = GetCheckedGroupNodes();
            foreach (UltraTreeNode node in nodes)
            {
                node.CheckedState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Gets the checked group nodes, or the selected group nodes when none are checked
        /// </summary>
        /// <returns></returns>
        private List<UltraTreeNode> GetCheckedGroupNodes()
        {
            // Walks every loaded group node. Checked groups and selected-but-unchecked groups are
            // kept in separate lists.
            List<UltraTreeNode> checkedGroupNodes = new List<UltraTreeNode>();
            List<UltraTreeNode> selectedGroupNodes = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in ultraGroupTree.Nodes)
            {
                if (node.Tag is ApplicationGroup)
                {
                    if (node.CheckedState == CheckState.Checked)
                    {
                        checkedGroupNodes.Add(node);
                    }
                    else if (node.Selected)
                    {
                        selectedGroupNodes.Add(node);
                    }
                }
                // Recurses into the node's children whatever the node's own type.
                CheckAnotherNode(node, checkedGroupNodes, selectedGroupNodes);
            }
            // Falls back to selection only when nothing is checked. For example, two checked
            // groups and one other selected group return just the two checked ones.
            if (!checkedGroupNodes.Any())
            {
                return selectedGroupNodes;
            }
            return checkedGroupNodes;
        }

        /// <summary>
        /// Collect the ids of all checked groups
        /// </summary>
        /// <param name="selectedGroups"></param>
        /// <param name="nodes"></param>
        private static void GetCheckedGroups(List<int> selectedGroups, TreeNodesCollection nodes)
        {
            // Collects checked group ids at every depth, the node before its children. Unlike
            // GetCheckedGroupNodes, there is no fallback to the selection.
            foreach (UltraTreeNode node in nodes)
            {
                if (node.CheckedState == CheckState.Checked)
                {
                    ApplicationGroup grp = node.Tag as ApplicationGroup;
                    if (grp != null)
                    {
                        selectedGroups.Add(grp.Id);
                    }
                }
                // Recurses into every node, applications included. Their children collections are
                // simply empty.
                GetCheckedGroups(selectedGroups, node.Nodes);
            }
        }

        /// <summary>
        /// Recursive helper for GetCheckedGroupNodes that applies the same checked-or-selected
        /// split to every descendant.
        /// </summary>
        private static void CheckAnotherNode(UltraTreeNode node, List<UltraTreeNode> checkedGroupNodes, List<UltraTreeNode> selectedGroupNodes)
        {
            foreach (UltraTreeNode child in node.Nodes)
            {
                if (child.Tag is ApplicationGroup)
                {
                    if (child.CheckedState == CheckState.Checked)
                    {
                        checkedGroupNodes.Add(child);
                    }
                    else if (child.Selected)
                    {
                        selectedGroupNodes.Add(child);
                    }
                }
                CheckAnotherNode(child, checkedGroupNodes, selectedGroupNodes);
            }
        }

        /// <summary>
        /// Gets every node in the tree
        /// </summary>
        /// <returns></returns>
        private IEnumerable<UltraTreeNode> GetAllNodes()
        {
            // Builds a pre-order list of loaded nodes. For example, root A, then all of A's
            // descendants, then root B.
            List<UltraTreeNode> list = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in ultraGroupTree.Nodes)
            {
                list.Add(node);
                GetAnotherNode(node, ref list);
            }
            return list;
        }

        /// <summary>
        /// Appends each child and then that child's descendants, keeping pre-order.
        /// </summary>
        private void GetAnotherNode(UltraTreeNode node, ref List<UltraTreeNode> ultraTreeNodeList)
        {
            foreach (UltraTreeNode child in node.Nodes)
            {
                ultraTreeNodeList.Add(child);
                GetAnotherNode(child, ref ultraTreeNodeList);
            }
        }

        /// <summary>
        /// Begin the analysis process.
        /// </summary>
        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            // Proceeds only when the report combo holds a RuleModule.
            if (cbReport.SelectedItem is RuleModule)
            {
                // Also replaces the profile's persistent ApplicationSIDs with the checked ids.
                List<int> list = GetSelectedGroupApps();
                if (list.Count == 0)
                {
                    // The warning does not stop the method. The empty list is still saved below.
                    MessageBox.Show(global::BriveTor.ASM.Properties.Resources.GroupForm_btnAnalyse_Click_Please_select_some_applications_for_analysis_);
                }

                // Saves the list for the current user so the analysis view can read it.
                UserProfile.Instance.PersistentData.SaveAppList(UserProfile.Instance.UserInfo.Id, list);
                if (list.Count > 0)
                {
                    // Only a non-empty list flags the analysis request and switches views.
                    AnalysisRequested = true;
                    TopParent.SwitchView(typeof(AnalysisForm), false);
                }
            }
            else
            {
                MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.Please_select_the_report_that_you_would_like_to_analyze_these_applications_for_);
            }
        }

        /// <summary>
        /// Delete applications from the group
        /// </summary>
        private void DeleteAppsFromGroup(UltraTreeNode parent)
        {
            // Walks the subtree from parent, or from the roots when it is null.
            List<int> apps = new List<int>();
            TreeNodesCollection nodes = (parent == null ? ultraGroupTree.Nodes : parent.Nodes);
            foreach (UltraTreeNode node in nodes)
            {
                var grp = node.Tag as ApplicationGroup;
                // For each group node, the checked direct child applications are removed from that
                // group on the service.
                if (grp != null)
                {
                    // Gathers the checked application ids of this group's direct children.
                    IEnumerable<Application> groupApps = GetSelectGroupAppsWS(node);
                    foreach (Application app in groupApps)
                    {
                        apps.Add(app.Id);
                    }
                    apps = GetSelectGroupApps(node);
                    if (apps != null && apps.Count > 0)
                    {
                        // The service is called only for groups with at least one checked
                        // application.
                        ApplicationFacade.DeleteFromGroup(grp.Id, apps.ToArray());
                    }
                }
                // Recurses into every node, so nested groups are handled too.
                DeleteAppsFromGroup(node);
            }
        }

        /// <summary>
        /// Delete selected applications
        /// </summary>
        private void deleteApplications_Click(object sender, EventArgs e)
        {
            // Counts checked applications without touching persistent data, and proceeds only when
            // there is at least one.
            if (ListSelectedApps(null, new List<int>(), false).Count > 0)
            {
                DeleteAppsFromGroup(null);
                // Rebuilds so the removed applications disappear from the tree.
                InitGroupTree();
            }
            else
            {
                MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.GroupForm_deleteApplications_Click_Please_select_at_least_one_Application_in_a_group);
            }
        }

        /// <summary>
        /// Show the report
        /// </summary>
        private void btnViewReport_Click(object sender, EventArgs e)
        {
            // Stores the combo's selection as the session's current module before the type check
            // below.
            UserProfile.Instance.SessionData.CurrentModule = (RuleModule)cbReport.SelectedItem;
            if (cbReport.SelectedItem is RuleModule)
            {
                // Checked application ids, which also replace the persistent ApplicationSIDs.
                List<int> apps = GetSelectedGroupApps();

                List<int> checkedGroupIds = new List<int>();
                // Checked group ids at every depth.
                GetCheckedGroups(checkedGroupIds, ultraGroupTree.Nodes);
                // With no application checked, the applications of each checked group are used
                // instead, at one service call per group. An application in two checked groups
                // appears twice.
                if (apps == null || apps.Count == 0)
                    //use checked groups in order to obtain apps from within the groups
                    apps =
                        checkedGroupIds.SelectMany(
                            g => ApplicationFacade.GetGroupApplications(g).Select(a => (a).Id))
                                       .ToList();
                // Saves the applications and groups for the current user and the session, so the
                // report view can read them.
                UserProfile.Instance.PersistentData.SaveAppList(UserProfile.Instance.UserInfo.Id, apps);
                UserProfile.Instance.SessionData.CurrentApplicationGroups = checkedGroupIds;
                UserProfile.Instance.PersistentData.SaveAppGroupList(UserProfile.Instance.UserInfo.Id, checkedGroupIds);
                if (apps.Count > 0)
                {
                    UserProfile.Instance.SessionData.CurrentReportIdentifier = UserProfile.Instance.SessionData.CurrentModule.Identifier;
                    // The assessment application report is chosen when the module identifier
                    // matches its representative, ignoring case. Any other identifier gets the
                    // overview summary report.
                    ReportType reportType = UserProfile.Instance.SessionData.CurrentReportIdentifier.Equals(ReportHelper.ReportRepresentatives[ReportType.AssessmentApplication].Identifier, StringComparison.InvariantCultureIgnoreCase) ? ReportType.AssessmentApplication : ReportType.OverviewSummary;
                    ReportContextMenu contextMenu = new ReportContextMenu();
                    // Opens the chosen report for the current module through the report context
                    // menu.
                    contextMenu.ShowAssessment(new CoreReportData(reportType, UserProfile.Instance.SessionData.CurrentModule.Identifier), OpenOperation.OPEN);
                }
                else
                {
                    // Shown when neither checked applications nor checked groups yield any
                    // application.
                    MessageBox.Show(global::BriveTor.ASM.Properties.Resources.MessageNoApplicationsSelected);
                }
            }
            else
            {
                MessageBox.Show(global::BriveTor.ASM.Properties.Resources.MessageSelectReport);
            }
        }
        #endregion

        #region Grid Right Click
        private void btnNodeProperties_Click(object sender, EventArgs e)
        {
            // Acts only when the first selected node is a group.
            if (ultraGroupTree.SelectedNodes.Count > 0 && ultraGroupTree.SelectedNodes[0].Tag is ApplicationGroup)
            {
                ApplicationGroup ag = (ApplicationGroup)ultraGroupTree.SelectedNodes[0].Tag;
                // Opens the dialog in edit mode, prefilled with the group's current values.
                CreateGroupDialog dlg = new CreateGroupDialog
                                            {
                                                CreateMode = false,
                                                GroupName = ag.Name,
                                                GroupDescription = ag.Description,
                                                GroupType = ag.GroupType
                                            };
                // The node's parent is taken as the navigation group. A top-level node passes
                // null.
                if (ultraGroupTree.SelectedNodes[0].Parent != null)
                {
                    dlg.NavigationGroup =
                        (ApplicationGroup)ultraGroupTree.SelectedNodes[0].Parent.Tag;
                }
                else
                {
                    dlg.NavigationGroup = null;
                }
                if (dlg.ShowDialog() == DialogResult.Yes)
                {
                    // A fresh group object carries the same id and identifier with the edited name
                    // and description.
                    ApplicationGroup newgroup = new ApplicationGroup
                                                    {
                                                        Id = ag.Id,
                                                        OwningUserId = null,
                                                        Identifier = ag.Identifier,
                                                        Description = dlg.GroupDescription,
                                                        Name = dlg.GroupName
                                                    };

                    // The parent comes from the dialog, so clearing the navigation group there
                    // makes the group top-level.
                    if (dlg.NavigationGroup != null)
                    {
                        newgroup.ParentID = dlg.NavigationGroup.Id;
                    }
                    else
                    {
                        newgroup.ParentID = null;
                    }
                    // Local changes are made only after the service accepts the update.
                    if (ApplicationFacade.UpdateApplicationGroup(newgroup))
                    {
                        ultraGroupTree.SelectedNodes[0].Text = dlg.GroupName;
                        // The node's Tag is replaced, so later reads see the new object.
                        ultraGroupTree.SelectedNodes[0].Tag = newgroup;
                        // The node moves only when its parent id changed. The new parent is looked
                        // up among loaded nodes, or the root is used when the parent is null.
                        if (newgroup.ParentID != ag.ParentID)
                        {
                            ultraGroupTree.SelectedNodes[0].Reposition(!newgroup.ParentID.HasValue
                                ? ultraGroupTree.Nodes
                                : GetNodeByGroupID(null, newgroup.ParentID.Value).Nodes);
                        }
                        // Tells other views to reload groups and attributes.
                        ApplicationFacade.GroupsInvalidated = true;
                        UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the state on every descendant. Within each child, its own descendants are set
        /// before the child itself.
        /// </summary>
        private void CheckChildrenEx(UltraTreeNode parent, CheckState check)
        {
            foreach (UltraTreeNode n in parent.Nodes)
            {
                if (n.Nodes.Count > 0)
                {
                    this.CheckChildrenEx(n, check);
                }
                n.CheckedState = check;
            }
        }
        #endregion

        #region Tip Events
        private void ultraGroupTree_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            //Check if the element is the node header text
            if (e.Element is NodeTextUIElement)
            {
                // Uses the element's top-left corner to find the node it belongs to.
                System.Drawing.Point point = new System.Drawing.Point(e.Element.Rect.X, e.Element.Rect.Y);
                UltraTreeNode structLink = ultraGroupTree.GetNodeFromPoint(point);
                if (structLink != null)
                {
                    // Show the tooltip info
                    string tooltipString = "";
                    if (structLink.Tag != null)
                    {
                        // Exact type comparisons, so the tag must be exactly ApplicationGroup or
                        // Application.
                        if (structLink.Tag.GetType() == typeof(ApplicationGroup))
                        {
                            ApplicationGroup grp = (ApplicationGroup)structLink.Tag;
                            // Groups show name and description. Applications show name, source
                            // file, manufacturer and version.
                            tooltipString = "Name: " + grp.Name + "\nDescription: " + grp.Description;
                        }
                        if (structLink.Tag.GetType() == typeof(Application))
                        {
                            Application app = (Application)structLink.Tag;
                            tooltipString = "Name: " + app.Name + "\nSource File: " + app.OriginalSourceFile +
                                "\nManufacturer: " + app.Manufacturer + "\nVersion: " + app.VersionString + "\n";
                        }
                    }
                    // Blank text, as for a node with no tag, shows no tooltip.
                    if (tooltipString.Trim().Length > 0)
                    {
                        Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(tooltipString, Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.True);
                        ultraToolTipManager.SetUltraToolTip(ultraGroupTree, info);
                        ultraToolTipManager.ShowToolTip(ultraGroupTree);
                    }
                }
            }
            else
            {
                // Leaving node text hides any open tooltip.
                ultraToolTipManager.HideToolTip();
            }
        }
        #endregion

        #region Group View Events
        private void ultraGroupTree_AfterCheck(object sender, NodeEventArgs e)
        {
            // Passes true, but the buttons stay disabled when the application grid has no rows.
            EnableGroupEditButtons(true);
            // Skipped while InvertSelection flips nodes one by one.
            if (!_preventRecursiveCheck)
            {
                // Node keys are the numeric counter strings, so parsing succeeds. The state is
                // stored per key for the next rebuild.
                CheckedNodeStates_RememberCheckedState(Int32.Parse(e.TreeNode.Key),
                                                          e.TreeNode.CheckedState == CheckState.Checked);
                // Pushes the new state down to every loaded descendant.
                CheckChildrenEx(e.TreeNode, e.TreeNode.CheckedState);
            }
        }

        private void ultraGroupTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // Properties make sense for one node only, so any other selection count disables the
            // button.
            btnNodeProperties.Enabled = (ultraGroupTree.SelectedNodes.Count == 1);
        }

        private void ultraGroupTree_SelectionDragStart(object sender, EventArgs e)
        {
            // Starts a drag carrying the whole selection, allowing move or copy.
            ultraGroupTree.DoDragDrop(ultraGroupTree.SelectedNodes, DragDropEffects.Move | DragDropEffects.Copy);
        }

        private void ultraGroupTree_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and are converted to tree client
            // coordinates.
            Point point = ultraGroupTree.PointToClient(new Point(e.X, e.Y));
            UltraTreeNode node = ultraGroupTree.GetNodeFromPoint(point);
            // Empty space is not a drop target.
            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
                return;
            }
            // The highlight is set first so the filter knows the node and the line position under
            // the pointer.
            UltraTree_DropHighLight_DropFilter.SetDropHighlightNode(node, point);
            // Applications cannot receive drops.
            if (node.Tag is Application)
            {
                e.Effect = DragDropEffects.None;
                UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
                return;
            }
            // Only present for drags that started in this tree. Grid drags skip the self-drop
            // check.
            SelectedNodesCollection dragdropped_nodes = (SelectedNodesCollection) e.Data.GetData(typeof (SelectedNodesCollection));
            if (dragdropped_nodes != null)
            {
                // Check if we're trying to drag a group onto itself
                ApplicationGroup dropgrp = node.Tag as ApplicationGroup;
                if (dropgrp != null)
                {
                    // Dropping a group onto itself is refused.
                    foreach (UltraTreeNode n in dragdropped_nodes)
                    {
                        var grp = n.Tag as ApplicationGroup;
                        if (grp != null && grp.Id == dropgrp.Id)
                        {
                            e.Effect = DragDropEffects.None;
                            UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
                            return;
                        }
                    }
                }
            }
            
            // Move by default. KeyState bit 4 is the Shift key, which turns the drop into a copy.
            e.Effect = DragDropEffects.Move;
            if ((e.KeyState & 4) == 4)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void ultraGroupTree_DragLeave(object sender, EventArgs e)
        {
            // Removes the highlight when the pointer leaves the tree.
            UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
        }

        private void ultraGroupTree_DragDrop(object sender, DragEventArgs e)
        {               
            // Grid rows are handled only when the effect is Move, so a Shift-drop from the grid
            // skips this branch.
            if (e.Effect == DragDropEffects.Move)
            {
               
                // DRAG/DROP FROM APPLICATION GRID
                GridRowMoveData richdata = (GridRowMoveData)e.Data.GetData(typeof(GridRowMoveData));
                
                // Rows dragged from the application grid arrive as GridRowMoveData.
                if (richdata != null)
                {
                    Point point = new Point(e.X, e.Y);
                    point = ultraGroupTree.PointToClient(point);
                    // The drop target is the node under the pointer.
                    UltraTreeNode node = ultraGroupTree.GetNodeFromPoint(point);
                    if (node != null)
                    {
                        e.Effect = DragDropEffects.Copy;
                        // Assumes the target is a group. DragOver refuses application targets.
                        ApplicationGroup grp = (ApplicationGroup)node.Tag;
                        List<int> appidlist = new List<int>();
                        // Cell index 1 holds each row's application id, and every application is
                        // fetched from the service one by one.
                        var selectedApps =
                            richdata.Rows.Select(r => ApplicationFacade.GetApplication((int)r.Cells[1].Value)).ToList();
                        // The web and desktop mixing rule may empty the list, and then nothing is
                        // added.
                        selectedApps = FilterAppsToAdd(grp.Id, selectedApps);
                        if (!selectedApps.Any())
                        {
                            return;
                        }

                        // Tree nodes are added and the local count is raised before the service
                        // call.
                        foreach (var app in selectedApps)
                        {
                            AddTreeChild(node, app);
                            appidlist.Add(app.Id);
                        }
                        grp.NumApps += appidlist.Count;
                        try
                        {
                            // Sends all ids to the service in one call. A failure shows a message.
                            ApplicationFacade.AddApplicationsToGroup(grp.Id, appidlist.ToArray());
                        }
                        catch (Exception ex)
                        {
                            ThemedMessageBox msg =
                                new ThemedMessageBox(
                                    "Unable to update applications",
                                    "Unable to place the selected applications into the group due to the following error: ",
                                    ex.Message);
                            msg.ShowDialog(this);
                        }
                        // Repaints the tree with the new children.
                        ultraGroupTree.Refresh();
                    }
                }
            }
            // DRAG/DROP FROM ANOTHER GROUP
            UltraTreeNode destGroup = UltraTree_DropHighLight_DropFilter.DropHightLightNode;
            SelectedNodesCollection draggedNodes =
                (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
            // Grid drags carry no node collection, so they end here after the highlight is
            // cleared.
            if (draggedNodes == null)
            {
                UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
                return;
            }
            // Sorting puts the dragged nodes in tree order before they are processed.
            draggedNodes.SortByPosition();

            // The clone is a separate collection for the loop below, which repositions nodes as it
            // goes.
            SelectedNodesCollection draggedNodesClone = (SelectedNodesCollection)draggedNodes.Clone();

            switch (UltraTree_DropHighLight_DropFilter.DropLinePosition)
            {
                // Dropping on or below a node both treat the highlighted node itself as the
                // destination group.
                case DropLinePositionEnum.OnNode: // drag onto the [last] node
                case DropLinePositionEnum.BelowNode: // drag below [last] node:
                    {
                        //adding application(s) to group via drag-and-drop
                        List<Application> appsToAdd = new List<Application>();
                        List<int> appIds = new List<int>();
                        List<string> appsText = new List<string>();
                        // Gathers every dragged application for the mixing check below.
                        foreach (UltraTreeNode n in draggedNodes)
                        {
                            if (n.Tag != null)
                            {
                                Application app = n.Tag as Application;
                                if (app != null)
                                    appsToAdd.Add(app);
                                ApplicationGroup destGroupTag = n.Tag as ApplicationGroup;
                                if (destGroupTag != null)
                                    appIds.Add(destGroupTag.Id);
                            }
                        }
                        // Each dragged node is handled on its own: applications are copied or
                        // moved, and groups are reparented.
                        foreach (UltraTreeNode n in draggedNodesClone)
                        {
                            appsText.Add(n.Text);
                            // A destination that is not a group makes the drop do nothing.
                            if (destGroup.Tag is ApplicationGroup)
                            {
                                ApplicationGroup destinationGroup = (ApplicationGroup)destGroup.Tag;
                                // Only applications that currently sit inside a group are moved or
                                // copied.
                                if (n.Tag is Application && n.Parent != null && n.Parent.Tag is ApplicationGroup)
                                {
                                    var selectedApps = appsToAdd;

                                    // The whole dragged set is checked against the destination. If
                                    // nothing may be added, the entire drop stops here.
                                    selectedApps = FilterAppsToAdd(destinationGroup.Id, selectedApps);
                                    if (!selectedApps.Any())
                                    {
                                        return;
                                    }
                                    // Narrows the allowed set to this node's application. It is
                                    // empty when the filter removed it.
                                    selectedApps = selectedApps.Where(x => x.Id == ((Application)n.Tag).Id).ToList();

                                    // Shift (KeyState bit 4) copies: the application is added to
                                    // the destination and stays in its source group.
                                    if ((e.KeyState & 4) == 4)
                                    {
                                        if (ApplicationFacade.AddApplicationsToGroup(destinationGroup.Id, selectedApps.Select(x => x.Id).ToArray()))
                                        {
                                            AddTreeChild(destGroup, n.Tag as Application);
                                        }
                                        else
                                        {
                                            // Any service refusal rebuilds the tree from the
                                            // service and ends the drop.
                                            InitGroupTreeEx();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Without Shift the application moves from its parent
                                        // group to the destination.
                                        var parentTag = n.Parent.Tag as ApplicationGroup;
                                        // The destination's count is raised before the service
                                        // call.
                                        destinationGroup.NumApps += selectedApps.Count;
                                        // The service moves the ids from the source group to the
                                        // destination, and on success the node is repositioned
                                        // under the destination.
                                        if (ApplicationFacade.UpdateApplicationGroups(parentTag.Id, selectedApps.Select(x => x.Id).ToArray(), destinationGroup.Id))
                                        {
                                            n.Reposition(destGroup.Nodes);
                                        }
                                        else
                                        {
                                            // On failure the tree is rebuilt from the service so
                                            // it matches the stored groups, and the drop ends.
                                            InitGroupTreeEx();
                                            return;
                                        }
                                    }
                                }
                                // Dragged groups become children of the destination when the
                                // service accepts the new parent.
                                if (n.Tag is ApplicationGroup)
                                {
                                    ApplicationGroup g = n.Tag as ApplicationGroup;
                                    if (ApplicationFacade.UpdateGroupParent(g.Id, destinationGroup.Id))
                                    {
                                        n.Reposition(destGroup.Nodes);
                                    }
                                }
                            }
                        }
                        
                       
                        break;
                    }
                // Dropping above a node targets that node's parent group instead of the node
                // itself.
                case DropLinePositionEnum.AboveNode: // drag above [first] node
                    {     
                        // Gathers every dragged application for the mixing check below.
                        List<Application> appsToAdd = new List<Application>();
                        foreach (UltraTreeNode n in draggedNodes)
                        {
                            if (n.Tag is Application)
                                appsToAdd.Add((Application)n.Tag);
                        }
                        // Same copy-or-move rules as the on-node case, with the highlighted node's
                        // parent as the destination.
                        foreach (UltraTreeNode n in draggedNodes)
                        {
                            //adding application(s) above an existing application via drag-and-drop
                            if (destGroup.Tag != null)
                            {
                                // The highlighted node is nested under a group, which becomes the
                                // destination.
                                if (destGroup.Parent != null && destGroup.Parent.Tag != null)
                                {
                                    ApplicationGroup destinationGroup = (ApplicationGroup)destGroup.Parent.Tag;
                                    if (destGroup.Parent.Tag is ApplicationGroup && n.Tag is Application && n.Parent != null && n.Parent.Tag is ApplicationGroup)
                                    {
                                        var selectedApps = appsToAdd;
                                        // If the mixing rule leaves nothing, the whole drop stops
                                        // here.
                                        selectedApps = FilterAppsToAdd(destinationGroup.Id, selectedApps);
                                        if (!selectedApps.Any())
                                        {
                                            return;
                                        }
                                        // Narrows the allowed set to this node's application.
                                        selectedApps = selectedApps.Where(x => x.Id == ((Application)n.Tag).Id).ToList();

                                        // Shift copies: the application is added to the
                                        // destination group and stays in its source group.
                                        if ((e.KeyState & 4) == 4)
                                        {
                                            if (ApplicationFacade.AddApplicationsToGroup(destinationGroup.Id, selectedApps.Select(x => x.Id).ToArray()))
                                            {
                                                AddTreeChild(destGroup.Parent, n.Tag as Application);
                                            }
                                            else
                                            {
                                                // A failed add rebuilds the tree from the service
                                                // and ends the drop.
                                                InitGroupTreeEx();
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            var parentTag = n.Parent.Tag as ApplicationGroup;
                                            // Without Shift the application moves from its parent
                                            // group to the destination.
                                            if (ApplicationFacade.UpdateApplicationGroups(parentTag.Id, selectedApps.Select(x => x.Id).ToArray(), destinationGroup.Id))
                                            {
                                                n.Reposition(destGroup.Parent.Nodes);
                                            }
                                            else
                                            {
                                                InitGroupTreeEx();
                                                return;
                                            }
                                        }
                                    }
                                    // Dragged groups get the destination as their new parent.
                                    if (n.Tag is ApplicationGroup)
                                    {
                                        ApplicationGroup g = n.Tag as ApplicationGroup;
                                        if (ApplicationFacade.UpdateGroupParent(g.Id, destinationGroup.Id))
                                        {
                                            n.Reposition(destGroup.Nodes);
                                        }
                                    }
                                }
                                else if (n.Tag is ApplicationGroup)
                                {
                                    ApplicationGroup g = n.Tag as ApplicationGroup;
                                    if (ApplicationFacade.UpdateGroupParent(g.Id, null))
                                    {
                                        n.Reposition(destGroup.Nodes);
                                    }
                                }
                            }
                       
                        }
                        // Rebuild
                        InitGroupTreeEx();
                        // After an above-node drop the whole tree is rebuilt, unlike the on-node
                        // path.
                        break;
                    }
            }
            // Clears the highlight once the drop has been handled.
            UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
        }        

        private static List<Application> FilterAppsToAdd(int groupId, List<Application> applications)
        {
            // Collapses every source category into WebApplication or Packaged.
            Func<Application, SourceCategoryEnum> getSimpleCategory = a => a.SourceCategory == SourceCategoryEnum.WebApplication ? SourceCategoryEnum.WebApplication : SourceCategoryEnum.Packaged;
        
            // One service query returns the target group's current applications.
            var reportApps = ApplicationFacade.GetGroupApplications(groupId);
            var groupType = SourceCategoryEnum.Unknown;
            // The first existing application alone decides the group's type. An empty group stays
            // Unknown.
            if (reportApps.Any())
            {
                //we know what we are dealing with - we have an existing group with one or more apps
                groupType = reportApps.Select(getSimpleCategory).First();
            }
            //NOTE that this code only works on a per-package basis, it is only concerned with the first application in the group
            var selectedCategories = applications.Select(getSimpleCategory).Distinct().ToArray();
            // Passes straight through when the selection is all one kind and either the group is
            // empty or of the same kind. For example, web applications into an empty group are
            // returned unchanged.
            if (selectedCategories.Length != 1 || groupType != selectedCategories.First() && reportApps.Any())
            {
                // Refuses a mixed selection into an empty group, or a single-kind selection that
                // differs from the group's kind, such as web applications into a group of packaged
                // ones. The message is shown and an empty list returned.
                if (selectedCategories.Length > 1 && !reportApps.Any() || selectedCategories.Length == 1 && selectedCategories[0] != groupType)
                {
                    //danger of adding a forbidden mixture of apps
                    MessageBox.Show(global::BriveTor.ASM.Common.Properties.Resources.GroupForm_FilterAppsToAdd_You_cannot_have_a_mixture_of_desktop_and_web_applications_in_a_group_);
                    return new List<Application>();
                }
                // A mixed selection into a non-empty group keeps only the applications matching
                // the group's kind, with no message.
                if (selectedCategories.Length > 1 && reportApps.Any())
                {
                    //danger of adding a forbidden mixture of apps, filter accordingly
                    applications = applications.Where(a => getSimpleCategory(a) == groupType).ToList();
                    return applications;
                }
            }
            // An empty selection has no categories and falls through to here, returned as it is.
            return applications;
        }

        private void ultraGroupTree_AfterCollapse(object sender, NodeEventArgs e)
        {
            // Records collapse per group id so NodeStates_ApplyStates can reapply it after a
            // rebuild.
            if (e.TreeNode.Tag is ApplicationGroup)
            {
                NodeStates_RememberExpandState(((ApplicationGroup)e.TreeNode.Tag).Id, false);
            }
        }

        private void ultraGroupTree_AfterExpand(object sender, NodeEventArgs e)
        {
            // Records expansion per group id so a rebuild opens the group again.
            if (e.TreeNode.Tag is ApplicationGroup)
            {
                NodeStates_RememberExpandState(((ApplicationGroup)e.TreeNode.Tag).Id, true);
            }
        }

        /// <summary>
        /// Check if node has been already expanded
        /// </summary>
        /// <param name="groupid"></param>
        /// <returns></returns>
        private bool NodeStates_DoesGroupExist(int groupid)
        {
            // Linear search for a stored entry with this group id.
            foreach (ExpandedState st in _nodestates)
            {
                if (st.groupid == groupid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Update the node's state
        /// </summary>
        /// <param name="groupid"></param>
        /// <param name="expanded"></param>
        private void NodeStates_UpdateNodeState(int groupid, bool expanded)
        {
            // Sets the flag on the entry for this group id.
            foreach (ExpandedState st in _nodestates)
            {
                if (st.groupid == groupid)
                {
                    st.expanded = expanded;
                }
            }
        }

        private bool CheckedNodeStates_WasNodeChecked(int nodeid)
        {
            NodeCheckedState state;
            // Unknown keys read as unchecked.
            if(_nodecheckedstates.TryGetValue(nodeid, out state))
            {
                return state.nodechecked;
            }
            return false;
        }

        /// <summary>
        /// Check if node is in the expanded state
        /// </summary>
        /// <param name="groupid"></param>
        /// <returns></returns>
        private bool NodeStates_WasNodeExpanded(int groupid)
        {
            // Groups never expanded or collapsed read as collapsed.
            foreach (ExpandedState st in _nodestates)
            {
                if (st.groupid == groupid)
                {
                    return st.expanded;
                }
            }
            return false;
        }

        /// <summary>
        /// Remember the checked state of the node
        /// </summary>
        /// <param name="nodeid"></param>
        /// <param name="nodechecked"></param>
        private void CheckedNodeStates_RememberCheckedState(int nodeid, bool nodechecked)
        {
            // Overwrites any earlier flag for the same key.
            NodeCheckedState newstate = new NodeCheckedState(nodechecked);
            _nodecheckedstates[nodeid] = newstate;
        }

        /// <summary>
        /// Remember the expanded/collapsed state of the node
        /// </summary>
        /// <param name="groupid"></param>
        /// <param name="expanded"></param>
        private void NodeStates_RememberExpandState(int groupid, bool expanded)
        {
            // Updates the existing entry when there is one, so each group id keeps a single entry.
            if (NodeStates_DoesGroupExist(groupid))
            {
                NodeStates_UpdateNodeState(groupid, expanded);
                return;
            }
            ExpandedState newstate = new ExpandedState(groupid, expanded);
            _nodestates.Add(newstate);
        }

        /// <summary>
        /// Update nodes with any stored states
        /// </summary>
        /// <param name="parent"></param>
        private void NodeStates_ApplyStates(UltraTreeNode parent)
        {
            // A null parent starts at the tree roots.
            TreeNodesCollection nodes = (parent == null ? ultraGroupTree.Nodes : parent.Nodes);
            foreach (UltraTreeNode node in nodes)
            {
                // Children are handled before their parent is expanded.
                NodeStates_ApplyStates(node);
                if (node.Tag is ApplicationGroup)
                {
                    // Group nodes take their remembered expansion. A group seen for the first time
                    // is collapsed.
                    node.Expanded = NodeStates_WasNodeExpanded(((ApplicationGroup)node.Tag).Id);
                }
                //apply any stored states
                node.CheckedState = CheckedNodeStates_WasNodeChecked(Int32.Parse(node.Key)) ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Click event
        /// </summary>
        private void ultraGroupTree_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Show the menu on right click
        /// </summary>
        private void ultraGroupTree_MouseClick(object sender, MouseEventArgs e)
        {
            // Only right clicks open the context menu.
            if (e.Button == MouseButtons.Right)
            {
                // Make a selection
                UltraTreeNode node = ultraGroupTree.GetNodeFromPoint(e.Location);
                if (node != null)
                {
                    // The clicked node replaces the current selection, because the second argument
                    // clears existing selections.
                    ultraGroupTree.SelectedNodes.AddRange(new UltraTreeNode[] { node }, true);
                }
                // Clicking empty space keeps the previous selection, which still drives the menu.
                if (ultraGroupTree.SelectedNodes.Count > 0)
                {
                    if (ultraGroupTree.SelectedNodes[0].Tag != null)
                    {
                        // Applications only offer removal from their group.
                        if (ultraGroupTree.SelectedNodes[0].Tag is Application)
                        {
                            deleteGroupToolStripMenuItem.Visible = false;
                            removeApplicationToolStripMenuItem.Visible = true;
                            propertiesToolStripMenuItem.Visible = false;
                            createGroupToolStripMenuItem.Visible = false;
                            addApplicationsToolStripMenuItem.Visible = false;
                        }
                        if (ultraGroupTree.SelectedNodes[0].Tag is ApplicationGroup)
                        {
                            // Groups offer delete, properties, create and add applications.
                            deleteGroupToolStripMenuItem.Visible = true;
                            removeApplicationToolStripMenuItem.Visible = false;
                            propertiesToolStripMenuItem.Visible = true;
                            createGroupToolStripMenuItem.Visible = true;
                            addApplicationsToolStripMenuItem.Visible = true;
                        }
                    }
                    // Opens the menu at the current screen position of the cursor.
                    contextMenu1.Show(new Point(Cursor.Position.X, Cursor.Position.Y));
                }
            }
        }

        /// <summary>
        /// delete group from the pop-up menu
        /// </summary>
        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure in the single-group delete is shown in a themed dialog.
                DeleteSingleGroup();
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Error deleting group", "Failed to delete the group", ex.Message).ShowDialog(this);
            }
        }

        /// <summary>
        /// Remove application from the group
        /// </summary>
        private void removeApplicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The service takes an array, so one id is wrapped in a one-element array.
            int[] appidlist = new int[1];
            // Acts only on a selected application whose parent is a group.
            if (ultraGroupTree.SelectedNodes.Count > 0 && ultraGroupTree.SelectedNodes[0].Tag is Application && ultraGroupTree.SelectedNodes[0].Parent.Tag is ApplicationGroup)
            {
                appidlist[0] = ((Application)ultraGroupTree.SelectedNodes[0].Tag).Id;
                int parentgrpid = ((ApplicationGroup)ultraGroupTree.SelectedNodes[0].Parent.Tag).Id;
                // Removes the application from that parent group on the service, then drops its
                // node.
                ApplicationFacade.DeleteFromGroup(parentgrpid, appidlist);
                ultraGroupTree.SelectedNodes[0].Remove();
            }
        }

        private void createGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the button handler, so the selected node again becomes the parent.
            btnCreateGroup_Click(sender, e);
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as the properties button.
            btnNodeProperties_Click(sender, e);
        }

        private void addApplicationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as the add button, using checked or else selected groups.
            btnAddToGroup_Click(sender, e);
        }
        #endregion
        private void ultraGroupTree_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts tree-node or grid-row drag data as a move. Anything else is refused.
            if (e.Data.GetDataPresent(typeof(TreeNodeMoveData)) ||
               e.Data.GetDataPresent(typeof(GridRowMoveData)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        
        private void ultraGroupTree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                // Check states are cached by id before the children are discarded, because the new
                // nodes get new keys.
                CacheNodeState(e.TreeNode, _appsState, _appGroupsState);

                ApplicationGroup grp = e.TreeNode.Tag as ApplicationGroup;

                // Only group nodes load children on expand.
                if (grp == null)
                {
                    return;
                }
                
                // Removes the placeholder and any stale children before reloading.
                e.TreeNode.Nodes.Clear();
               
                // Loads the subgroups first, then the applications below.
                PopulateGroups(e.TreeNode, grp);
                // Applications are fetched only when the group reports some.
                if (grp.GroupType == ApplicationGroupType.Group && grp.NumApps > 0)
                {
                    Application[] apps = ApplicationFacade.GetGroupApplications(grp.Id);
                    if (apps != null)
                    {
                        foreach (Application app in apps)
                        {
                            AddTreeChild(e.TreeNode, app);
                        }
                    }
                }
                // Writes the cached check states back onto the whole reloaded subtree.
                RestoreNodeState(e.TreeNode, _appsState, _appGroupsState);
            }
            catch (Exception ex)
            {
                // Service errors while expanding are shown in a themed dialog.
                var msg = new ThemedMessageBox("Unable to expand group", "Unable to expand the selected group due to the following error: ", ex.Message);
                msg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Restores the subtree's check states from the id-keyed caches. Ids with no entry become
        /// unchecked, and an application under two groups shares a single entry.
        /// </summary>
        private static void RestoreNodeState(UltraTreeNode node, Dictionary<int, bool> appsState,
                                             Dictionary<int, bool> appGroupsState)
        {
            if (node.Tag is ApplicationGroup)
            {
                ApplicationGroup group = (ApplicationGroup)node.Tag;
                // Group nodes read their flag by group id.
                node.CheckedState = appGroupsState.ContainsKey(group.Id) && appGroupsState[group.Id] ? CheckState.Checked : CheckState.Unchecked;
            }

            if (node.Tag is Application)
            {
                Application app = (Application)node.Tag;
                // Application nodes read their flag by application id.
                node.CheckedState = appsState.ContainsKey(app.Id) && appsState[app.Id] ? CheckState.Checked : CheckState.Unchecked;
            }
            foreach (UltraTreeNode n in node.Nodes)
            {
                RestoreNodeState(n, appsState, appGroupsState);
            }
        }

        /// <summary>
        /// Records the check state of every node in the subtree under its group or application id,
        /// overwriting earlier entries.
        /// </summary>
        private static void CacheNodeState(UltraTreeNode node, Dictionary<int, bool> appsState,
                                           Dictionary<int, bool> appGroupsState)
        {
            if (node.Tag is ApplicationGroup)
            {
                ApplicationGroup group = (ApplicationGroup)node.Tag;
                // Group nodes store their flag by group id.
                appGroupsState[group.Id] = node.CheckedState == CheckState.Checked;
            }

            if (node.Tag is Application)
            {
                Application app = (Application)node.Tag;
                // Application nodes store their flag by application id.
                appsState[app.Id] = node.CheckedState == CheckState.Checked;
            }
            foreach (UltraTreeNode n in node.Nodes)
            {
                CacheNodeState(n, appsState, appGroupsState);
            }
        }

        public override void Deactivated()
        {
            // On leaving, both group selectors on the import view reload all groups so changes
            // made here show there.
            ImportForm importForm = (ImportForm)TopParent.GetView(typeof(ImportForm), false);
            ((GroupSelectionControl)importForm.directImportGroupSelection.Control).PopulateAllGroups(false, true);
            ((GroupSelectionControl)importForm.installCaptureGroupSelection.Control).PopulateAllGroups(false, true);

            // The base class finishes deactivation after the import view is refreshed.
            base.Deactivated();
        }

        #region Grid events

        /// <summary>
        /// A drop on the grid starts a new copy drag with the same data.
        /// </summary>
        private void ultraApplicationList1_DragDrop(object sender, DragEventArgs e)
        {
            //override the mouse up event so that it doesnt reset the datagrid
            ultraApplicationList1.DoDragDrop(e.Data, DragDropEffects.Copy);
        }

        #endregion Grid events

        private void EnableGroupEditButtons(bool enable)
        {
            // With no rows in the application grid the edit buttons are disabled whatever was
            // requested.
            if (((UltraDataSource)ultraApplicationList1.ultraGridApplications.DataSource).Rows.Count <= 0)
                enable = false;
            btnDeleteGroup.Enabled = enable;
            btnDeleteApplications.Enabled = enable;
            btnAddToGroup.Enabled = enable;
        }
    }
}
