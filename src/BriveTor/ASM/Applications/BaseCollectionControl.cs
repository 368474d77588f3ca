/*
 * Shows the application groups of one ApplicationGroupType as a checkbox tree. Top-level nodes are
 * tagged with an ApplicationGroup and their children with an Application. Drag-drop, the add
 * dialog, group creation and deletion change only the tree and the affectedApplicationSIds map.
 * Save then compares each group node with what ApplicationFacade returns, creates missing groups,
 * adds and removes memberships, and deletes server groups that were not matched. It then refreshes
 * reporting for every affected id and rebuilds the tree from the server. For Middleware groups,
 * the primary application is marked in node text through the two masks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications {
    /// <summary>
    /// The selection methods act only on top-level group nodes; treeView_AfterCheck then carries
    /// each group's check state down to its application nodes.
    /// </summary>
    public class BaseCollectionControl : UserControl, ICachedForm,ISelection {
        /// <summary>
        /// Text of a group node that has a primary application, e.g. group "Runtime" with primary
        /// "Foo - 1.0 - Acme" becomes "Runtime - (Foo - 1.0 - Acme)".
        /// </summary>
        public const string groupprimarymask = "{0} - ({1})";
        /// <summary>
        /// Text of the primary application's own node, e.g. "Foo - 1.0 - Acme - (Primary)".
        /// </summary>
        public const string appprimarymask = "{0} - (Primary)";
        /// <summary>
        /// Keyed by application id, so each id has one entry. A non-empty map is what
        /// CheckIfNeedSaving treats as unsaved changes, and Save passes its keys to the reporting
        /// refresh before clearing it.
        /// </summary>
        protected Dictionary<int, TypeActionChange> affectedApplicationSIds;
        public delegate void ItemDroppedOnTree();
        /// <summary>
        /// Raised only after grid rows are dropped on the tree, not after a node is moved inside
        /// the tree.
        /// </summary>
        public event ItemDroppedOnTree OnItemDroppedOnTree;
        /// <summary>
        /// Gates whether btnAddToGroup can be enabled when groups are checked; starts as true.
        /// </summary>
        public bool ExternalAllowanceToFill {get; set;}
        /// <summary>
        /// Shown on right-click of an application node, and only when it holds at least one item.
        /// </summary>
        public ContextMenu MainContextMenu {get; set;}
        /// <summary>
        /// Decides which groups are loaded and saved, the dialog wording and which default
        /// attribute a new group receives.
        /// </summary>
        private readonly ApplicationGroupType _groupType;

        private IContainer components;
        private Panel panel1;
        protected TreeView treeView;
        private GALNORIOToolStrip galnorioToolStrip1;
        private ToolStripButton btnCreateGroup;
        private ToolStripButton Btnsave;
        private ToolStripSeparator toolStripSeparator1;
        public ToolStripButton tsbDelete;
        public ToolStripButton btnAddToGroup;

        /// <summary>
        /// The empty change map means a freshly built control reports no unsaved changes.
        /// </summary>
        internal BaseCollectionControl(ApplicationGroupType groupType) {
            MainContextMenu = new ContextMenu();
            this.InitializeComponent();
            this._groupType = groupType;
            ExternalAllowanceToFill = true;
            affectedApplicationSIds = new Dictionary<int, TypeActionChange>();
        }
        /// <summary>
        /// Node keys are application ids as strings, so adding an application already present under
        /// this group is a no-op. The parent's Tag must be an ApplicationGroup because it is
        /// dereferenced without a null check.
        /// </summary>
        protected void AddTreeChild(TreeNode parent, Application app) {
            // True when the application has import errors; it only decides whether those errors
            // are appended to the tooltip.
            bool canLaunch = !string.IsNullOrEmpty(app.ImportErrors);
            TreeNodeCollection n = parent.Nodes;
            TreeNode child;
            // The string indexer of TreeNodeCollection returns null when no node has that key.
            if(n[app.Id.ToString()] != null) {
                return;
            }
            child = parent.Nodes.Add(app.Id.ToString(), app.Name + " - " + app.VersionString + " - " + app.Manufacturer);
            child.Tag = app;
            child.ToolTipText = string.Format("Name: {0}\nSource File: {1}\nManufacturer: {2}\nVersion: {3}", app.Name, app.OriginalSourceFile, app.Manufacturer, app.VersionString);
            var group = parent.Tag as ApplicationGroup;
            // Only a Middleware group's primary application gets the "(Primary)" suffix.
            if (group.GroupType == ApplicationGroupType.Middleware && group.PrimaryApplicationId != null)
                if (group.PrimaryApplicationId.Value == app.Id)
                    child.Text = string.Format(appprimarymask, app.Name
                                                             + " - " + app.VersionString
                                                             + " - " + app.Manufacturer);
            if(canLaunch) {
                child.ToolTipText = child.ToolTipText + "\nApplication Error: " + app.ImportErrors + "\n";
            }
        }
        /// <summary>
        /// Rebuilds the whole tree from the server, discarding any unsaved tree edits; it runs on
        /// Load and at the end of Save.
        /// </summary>
        private void InitGroupTree() {
            this.treeView.BeginUpdate();
            try {
                treeView.Nodes.Clear();
                ApplicationGroup[] groups = ApplicationFacade.GetAllApplicationGroups(_groupType);
                foreach(ApplicationGroup group in groups) {
                    TreeNode tn = AddTreeGroup(group);
                    Application[] groupapps = ApplicationFacade.GetGroupApplications(group.Id);
                    foreach(Application app in groupapps) {
                        // The group node is relabelled with its primary application while that
                        // group's children are being added.
                        if (group.GroupType == ApplicationGroupType.Middleware && group.PrimaryApplicationId != null)
                            if (group.PrimaryApplicationId.Value.Equals(app.Id))
                                tn.Text = string.Format(groupprimarymask, group.Name, app.Name + " - " + app.VersionString + " - " + app.Manufacturer);
                        AddTreeChild(tn, app);
                    }
                }
            } finally {
                this.treeView.EndUpdate();
                // After a rebuild no node is checked, so both selection-driven buttons are
                // disabled. Running this in finally also guarantees EndUpdate if a facade call
                // throws.
                btnAddToGroup.Enabled = tsbDelete.Enabled = false;
            }
        }
        /// <summary>
        /// Group nodes are keyed by group id and carry the group in Tag, which Save and the drop
        /// handlers read back.
        /// </summary>
        protected TreeNode AddTreeGroup(ApplicationGroup group) {
            TreeNode parent = treeView.Nodes.Add(group.Id.ToString(), group.Name);
            parent.Tag = group;
            parent.ToolTipText = string.Format("Name: {0}\nDescription: {1}", group.Name, group.Description);
            return parent;
        }
        /// <summary>
        /// Accepts tree nodes from treeView_ItemDrag and grid rows carried as GridRowMoveData;
        /// anything else is refused.
        /// </summary>
        protected void treeGroupForm_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode") || e.Data.GetDataPresent("BriveTor.ASM.Applications.Controls.GridRowMoveData")) {
                e.Effect = DragDropEffects.Move;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }
        protected void treeGroupForm_DragDrop(object sender, DragEventArgs e) {
            // e.X and e.Y are screen coordinates, so they are converted before hit-testing; a drop
            // on empty space does nothing.
            TreeNode targetNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
            if(targetNode == null) {
                return;
            }
            if(e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false)) {
                TreeNode draggedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                Application draggedApplication = draggedNode.Tag as Application;
                // Only application nodes can be moved, and dropping a node on itself is ignored.
                if (draggedApplication == null || draggedNode == targetNode)
                    return;
                ApplicationGroup parentGroup = draggedNode.Parent.Tag as ApplicationGroup;
                // When the moved application is the source Middleware group's primary, the primary
                // is cleared and both node texts lose their primary labels.
                if (parentGroup.GroupType == ApplicationGroupType.Middleware && parentGroup.PrimaryApplicationId != null)
                    if (parentGroup.PrimaryApplicationId.Equals(draggedApplication.Id)) {
                        parentGroup.PrimaryApplicationId = null;
                        draggedNode.Parent.Text = parentGroup.Name;
                        draggedNode.Text = draggedApplication.Name + " - " + draggedApplication.VersionString + " - " + draggedApplication.Manufacturer;
                    }
                // The node is removed and re-added under the target group, or under the target
                // application's parent group. If that group already holds the application,
                // AddTreeChild skips it and the move simply removes it from the source.
                draggedNode.Parent.Nodes.Remove(draggedNode);
                AddTreeChild(targetNode.Tag is Application ? targetNode.Parent : targetNode, draggedApplication);
                return;
            }
            if(e.Data.GetDataPresent("BriveTor.ASM.Applications.Controls.GridRowMoveData", false)) {
                var data = (GridRowMoveData)e.Data.GetData("BriveTor.ASM.Applications.Controls.GridRowMoveData");
                e.Effect = DragDropEffects.Copy;
                treeView.SelectedNode = targetNode;
                bool isGroupSelected = treeView.SelectedNode.Tag is ApplicationGroup;
                // The owning group is the drop target itself when it is a group node, otherwise
                // the parent of the target application node.
                var group = isGroupSelected ? treeView.SelectedNode.Tag as ApplicationGroup : treeView.SelectedNode.Parent.Tag as ApplicationGroup;
                var appst = new[] { 0 };
                var primaryAssigned = 0;
                bool IsPrimaryAssigned = false;
                foreach(UltraGridRow row in data.Rows) {
                    // Cells[1] must hold the application id as an int; the full application is
                    // fetched per row.
                    var app = ApplicationFacade.GetApplication((int)row.Cells[1].Value);
                    AddTreeChild(isGroupSelected ? targetNode : targetNode.Parent, app);
                    // Marks the id as Added unless it already is, overwriting an earlier Deleted
                    // or SetAsPrimary entry.
                    var appsByUniqueId = from o in this.affectedApplicationSIds
                                         where o.Key.Equals(app.Id) && o.Value.Equals(TypeActionChange.Added)
                                         select o;
                    if (!appsByUniqueId.Any())
                        affectedApplicationSIds[app.Id] = TypeActionChange.Added;
                    // The first dropped row becomes the primary candidate, e.g. rows for ids 7 and
                    // 9 give primaryAssigned 7.
                    if (!IsPrimaryAssigned) { IsPrimaryAssigned = true; primaryAssigned = app.Id; }
                    appst[0] = app.Id;
                }
                // A primary is assigned only when the group has none yet, and this check is made
                // for any group type.
                if (!group.PrimaryApplicationId.HasValue)
                    if (IsPrimaryAssigned) {
                        group.PrimaryApplicationId = primaryAssigned;
                        if (!affectedApplicationSIds.ContainsKey(primaryAssigned)) {
                            affectedApplicationSIds.Add(primaryAssigned, TypeActionChange.SetAsPrimary);
                        }
                    }
                // Expands the target, repaints, then notifies subscribers that the drop finished.
                targetNode.Expand();
                treeView.Refresh();
                if(OnItemDroppedOnTree != null) {
                    OnItemDroppedOnTree();
                }
            }
        }
        /// <summary>
        /// Right-click on an application node selects it and shows the context menu at the click
        /// point; group nodes and empty space are ignored.
        /// </summary>
        private void treeView_MouseClick(object sender, MouseEventArgs e) {
            if(e.Button != MouseButtons.Right) {
                return;
            }
            TreeNode clickedNode = treeView.GetNodeAt(new Point(e.X, e.Y));
            if(clickedNode != null && clickedNode.Tag is Application) {
                treeView.SelectedNode = clickedNode;
                if(MainContextMenu.MenuItems.Count > 0) {
                    MainContextMenu.Show(treeView, e.Location);
                }
            }
        }
        /// <summary>
        /// The names of all current top-level groups are passed to the dialog as AdditionalGroups.
        /// A new group is only added to the tree, and is persisted by Save when its id is not among
        /// the server's groups.
        /// </summary>
        protected virtual void btnCreateGroup_Click(object sender, EventArgs e) {
            CreateGroupDialog dialog = new CreateGroupDialog() {
                CreateMode = true,
                GroupTypeName = this._groupType == ApplicationGroupType.Middleware ? "Family" : "Suite",
                GroupType = this._groupType,
                AdditionalGroups = treeView.Nodes.OfType<TreeNode>().Where(n => n.Tag is ApplicationGroup).Select(n => ((ApplicationGroup)n.Tag).Name).ToList()
            };
            if(dialog.ShowDialog() == DialogResult.Yes) {
                ApplicationGroup group = new ApplicationGroup() {
                    Name = dialog.GroupName,
                    GroupType = this._groupType,
                    Description = dialog.GroupDescription,
                };
                var node = AddTreeGroup(group);
                treeView.SelectedNode = node;
            }
            // Save is enabled whether or not the dialog was confirmed.
            if(!Btnsave.Enabled) {
                Btnsave.Enabled = true;
            }
        }
        /// <summary>
        /// Adds every application chosen in the dialog to every checked group node, recording each
        /// as Added; nothing happens unless a group is checked.
        /// </summary>
        protected virtual void btnAddToGroup_Click(object sender, EventArgs e) {
            if (!HasGroupSelection)
                return;
            var dialog = new AddApplicationToMiddlewareGroup();
            if (dialog.ShowDialog() == DialogResult.OK) {
                List<Application> allSelectedApps = dialog.SelectedApps;
                var groupNodes = treeView.Nodes.OfType<TreeNode>().Where(n => n.Tag is ApplicationGroup && n.Checked);
                foreach (var groupNode in groupNodes) {
                    foreach (var app in allSelectedApps) {
                        AddTreeChild(groupNode, app);
                        var appsByUniqueId = from o in affectedApplicationSIds where o.Key.Equals(app.Id) && o.Value.Equals(TypeActionChange.Added) select o;
                        if (!appsByUniqueId.Any()) affectedApplicationSIds[app.Id] = TypeActionChange.Added;
                    }
                }
            }
        }

        /// <summary>
        /// Refuses to run while any group node is empty. Otherwise it syncs each group with the
        /// server and then reloads the tree.
        /// </summary>
        public void Save() {
            if (!CheckEmptyGroups())
                return;

            // Server group ids. Each processed group removes its id, so what remains at the end
            // was not matched by any node and gets deleted.
            var existingGroups = ApplicationFacade.GetAllGroups(_groupType).Select(o => o.Id).ToList();
            foreach(TreeNode group in treeView.Nodes) {
                if(group.Nodes.Count == 0)
                    continue;
                ApplicationGroup g = group.Tag as ApplicationGroup;
                // A node whose group id is not on the server is created first, and the returned
                // group replaces g.
                if(!existingGroups.Contains(g.Id)) {
                    //create new ApplicationGroup
                    g = this.AddGroup(g);
                }
                var existingApps = ApplicationFacade.GetGroupApplications(g.Id).Select(o=>o.Id).ToList();
                // appstodelete starts as all server members and loses each one still in the tree;
                // appstoadd gets tree members the server lacks. E.g. server {1,2,3} and tree
                // {2,3,4} give delete [1] and add [4].
                var appstodelete = existingApps.ToList();
                var appstoadd = new List<int>();
                foreach(TreeNode application in group.Nodes) {
                    Application app = application.Tag as Application;
                    if(existingApps.Contains(app.Id)) {
                        appstodelete.Remove(app.Id);
                    } else {
                        appstoadd.Add(app.Id);
                    }
                }
                if(appstodelete.Count > 0) {
                    // Removal runs before addition, and can clear a primary that was removed.
                    this.DeleteAppsFromGroup(g, appstodelete);
                }
                if(appstoadd.Count > 0) {
                    this.AddAppsToGroup(g, appstoadd);
                }
                existingGroups.Remove(g.Id);
                // A Middleware group without a primary takes its first child's application.
                // FirstNode is non-null because childless groups were skipped above.
                if (g.GroupType == ApplicationGroupType.Middleware && !g.PrimaryApplicationId.HasValue)
                    g.PrimaryApplicationId = (group.FirstNode.Tag as Application).Id;

                ApplicationFacade.UpdateApplicationGroup(g);
            }
            if(existingGroups.Count > 0) {
                foreach(int id in existingGroups) {
                    ApplicationFacade.DeleteGroupAndChildren(id);
                }
            }
            {
                // Every affected id is sent to the reporting refresh whatever its recorded action.
                // The map is then cleared so CheckIfNeedSaving stops prompting.
                var appIds = affectedApplicationSIds.Select(app => app.Key).ToList();
                if (appIds.Any())
                    ReportFacade.RefreshReportingRepositoryDueToApplicationChange(appIds, true);
                affectedApplicationSIds.Clear();
                this.InitGroupTree();
                Btnsave.Enabled = (treeView.Nodes.Count > 0);
            }
        }

        /// <summary>
        /// Collects the text of every top-level node without children and lists them in an
        /// exclamation box; returning false stops Save before any server call.
        /// </summary>
        private bool CheckEmptyGroups() {
            List<string> emptyGroups = treeView.Nodes.OfType<TreeNode>().Where(n => n.Nodes.Count == 0).Select(n => n.Text).ToList();

            if(emptyGroups.Any()){

                var groupsName = GetGroupsName();

                string title = string.Format(Properties.Resources.GroupsCaptionEmptyGroupsCannotBeSaved, groupsName);
                StringBuilder messageText = new StringBuilder();
                messageText.AppendLine(string.Format(Properties.Resources.GroupsMessageEmptyGroupsCannotBeSaved, groupsName));
                messageText.AppendLine();
                emptyGroups.ForEach(g => messageText.AppendLine(g));

                StandardMessageBox.Exclamation(messageText.ToString(), title);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Plural word for the group type, used in the user messages.
        /// </summary>
        private string GetGroupsName() {
            if (this._groupType == ApplicationGroupType.Middleware)
                return "families";

            if (this._groupType == ApplicationGroupType.Suite)
                return "suites";

            return "collections";
        }

        /// <summary>
        /// The primary id is captured before CreateNewGroup and put back on the returned group.
        /// Then one attribute copied from the family or suite default is created for it.
        /// </summary>
        private ApplicationGroup AddGroup(ApplicationGroup group) {
            var primAppId = group.PrimaryApplicationId;
            group = ApplicationFacade.CreateNewGroup(group);
            group.PrimaryApplicationId = primAppId;
            var defaultAttribute = this._groupType == ApplicationGroupType.Middleware ? ApplicationFacade.GetDefaultFamilyAttribute() : ApplicationFacade.GetDefaultSuiteAttribute();
            var attribute = ApplicationFacade.CreateAttribute(group, defaultAttribute.Name, defaultAttribute.Description, false);
            ApplicationFacade.CreateNewAttribute(attribute);
            return group;
        }

        private void AddAppsToGroup(ApplicationGroup group, List<int> appstoadd) {
            ApplicationFacade.AddApplicationsToGroup(group.Id, appstoadd.ToArray());
        }

        /// <summary>
        /// A removed Middleware primary is cleared here so Save can assign the first remaining
        /// child instead. Removed ids are recorded as Deleted only when not already in the map.
        /// </summary>
        private void DeleteAppsFromGroup(ApplicationGroup group, List<int> appstodelete) {

            if (group.GroupType == ApplicationGroupType.Middleware && group.PrimaryApplicationId != null)
                if (appstodelete.Contains(group.PrimaryApplicationId.Value))
                    group.PrimaryApplicationId = null;

            ApplicationFacade.RemoveAppsFromGroup(group.Id, appstodelete.ToArray());
            foreach (var deletedApp in appstodelete) {
                if (!affectedApplicationSIds.ContainsKey(deletedApp)) {
                    affectedApplicationSIds.Add(deletedApp, TypeActionChange.Deleted);
                }
            }
        }
        private void Btnsave_Click(object sender, EventArgs e) {
            this.Save();
        }
        /// <summary>
        /// Prompts only when changes were recorded. Answering Yes calls Save, which can still
        /// refuse because of empty groups.
        /// </summary>
        public void CheckIfNeedSaving() {
            if (this.affectedApplicationSIds.Count > 0) {

                var groupsName = this.GetGroupsName();

                string question = "You have unsaved changes to your " + groupsName + ". Would you like to save your changes?";
                if (MessageBox.Show(question, Common.Properties.Resources.BaseCollectionControl_CheckIfNeedSaving_Unsaved_changes,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    this.Save();
                }
            }
        }

        /// <summary>
        /// Confirmation is asked only when a group node is checked; checked application nodes are
        /// removed without a prompt. Only the tree changes here, and the server follows at Save.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e) {
            if (treeView.Nodes.OfType<TreeNode>().Any(n => n.Checked)) {
                var groupsName = this.GetGroupsName();
                if (StandardMessageBox.Question(string.Format(Properties.Resources.GroupsMessageConfirmDelete, groupsName), Properties.Resources.GroupsCaptionConfirmDelete) != DialogResult.Yes)
                    return;
            }

            /* Prepare two lists */
            List<TreeNode> checkedNodes = new List<TreeNode>(); //One is to save checked groups to delete
            foreach(TreeNode group in treeView.Nodes) {
                // Checked children are gathered first and removed afterwards, because removing
                // nodes while enumerating group.Nodes would break the foreach.
                List<TreeNode> childNodesTobedeleted = new List<TreeNode>(); //other is to save checked applications to delete
                foreach(TreeNode childNode in group.Nodes) {
                    if(childNode.Checked) {
                        childNodesTobedeleted.Add(childNode);
                    }
                }
                if(group.Checked) {
                    checkedNodes.Add(group);
                }
                foreach(TreeNode childnode in childNodesTobedeleted) {
                    int applicationId = (childnode.Tag as Application).Id;
                    if(!this.affectedApplicationSIds.ContainsKey(applicationId)) {
                        this.affectedApplicationSIds.Add(applicationId, TypeActionChange.Deleted);
                    }
                    // Removed by key, which is the application id string given by AddTreeChild.
                    group.Nodes.RemoveByKey(childnode.Name);
                }
            }
            // Checked groups are removed only after the outer loop, for the same reason as the
            // children.
            foreach(TreeNode checkednode in checkedNodes) {
                treeView.Nodes.RemoveByKey(checkednode.Name);
            }
            if(treeView.Nodes.Count == 0) {
                tsbDelete.Enabled = false;
                btnAddToGroup.Enabled = false;
            }
        }
        /// <summary>
        /// Checking a group sets every child to the same state. Each child change raises this
        /// handler again, recomputing the button states.
        /// </summary>
        protected virtual void treeView_AfterCheck(object sender, TreeViewEventArgs e) {
            if (e.Node.Tag is ApplicationGroup)
                foreach (TreeNode n in e.Node.Nodes)
                    n.Checked = e.Node.Checked;
            btnAddToGroup.Enabled = this.ExternalAllowanceToFill && HasGroupSelection;
            tsbDelete.Enabled = HasSelection;
        }

        /// <summary>
        /// True when any top-level group node is checked.
        /// </summary>
        private bool HasGroupSelection {
            get {
                foreach (TreeNode n in treeView.Nodes)
                    if (n.Checked && n.Tag is ApplicationGroup)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// True when any node at either tree level is checked.
        /// </summary>
        private bool HasSelection {
            get {
                foreach(TreeNode n in treeView.Nodes) {
                    if(n.Checked) {
                        return true;
                    }
                    foreach(TreeNode n1 in n.Nodes) {
                        if(n1.Checked) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// The dragged TreeNode is the payload that treeGroupForm_DragEnter recognizes by its type
        /// name.
        /// </summary>
        private void treeView_ItemDrag(object sender, ItemDragEventArgs e) {
            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }
        /// <summary>
        /// Builds the tree and focuses it; Save starts enabled only when at least one group was
        /// loaded.
        /// </summary>
        private void BaseCollectionControl_Load(object sender, EventArgs e) {
            this.InitGroupTree();
            this.ActiveControl = this.treeView;
            treeView.Focus();
            Btnsave.Enabled = (treeView.Nodes.Count > 0);
        }
        /// <summary>
        /// Checking each group also checks its children through treeView_AfterCheck.
        /// </summary>
        public void SelectAll() {
            foreach(TreeNode node in treeView.Nodes) {
                node.Checked = true;
            }
        }
        public void DeselectAll() {
            foreach(TreeNode node in treeView.Nodes) {
                node.Checked = false;
            }
        }
        public void InvertSelection() {
            foreach(TreeNode node in treeView.Nodes) {
                node.Checked = !node.Checked;
            }
        }

        /// <summary>
        /// Disposes the designer component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. CheckBoxes and AllowDrop on treeView are what the check and drag-drop
        /// handlers wired below rely on.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseCollectionControl));
            this.treeView = new TreeView();
            this.panel1 = new Panel();
            this.galnorioToolStrip1 = new GALNORIOToolStrip();
            this.Btnsave = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnCreateGroup = new ToolStripButton();
            this.tsbDelete = new ToolStripButton();
            this.btnAddToGroup = new ToolStripButton();
            this.panel1.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.AllowDrop = true;
            this.treeView.CheckBoxes = true;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.ShowNodeToolTips = true;
            this.treeView.AfterCheck += new TreeViewEventHandler(this.treeView_AfterCheck);
            this.treeView.ItemDrag += new ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.DragDrop += new DragEventHandler(this.treeGroupForm_DragDrop);
            this.treeView.DragEnter += new DragEventHandler(this.treeGroupForm_DragEnter);
            this.treeView.MouseClick += new MouseEventHandler(this.treeView_MouseClick);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.AllowDrop = true;
            this.panel1.Controls.Add(this.treeView);
            this.panel1.Name = "panel1";
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new ToolStripItem[] {
                this.Btnsave,
                this.toolStripSeparator1,
                this.btnCreateGroup,
                this.tsbDelete,
                this.btnAddToGroup});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // Btnsave
            // 
            resources.ApplyResources(this.Btnsave, "Btnsave");
            this.Btnsave.Image = Images.Save;
            this.Btnsave.Name = "Btnsave";
            this.Btnsave.Click += new EventHandler(this.Btnsave_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnCreateGroup
            // 
            resources.ApplyResources(this.btnCreateGroup, "btnCreateGroup");
            this.btnCreateGroup.Image = Images.add;
            this.btnCreateGroup.Name = "btnCreateGroup";
            this.btnCreateGroup.Click += new EventHandler(this.btnCreateGroup_Click);
            // 
            // tsbDelete
            // 
            resources.ApplyResources(this.tsbDelete, "tsbDelete");
            this.tsbDelete.Image = Images.delete;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Click += new EventHandler(this.tsbDelete_Click);
            // 
            // btnAddToGroup
            // 
            resources.ApplyResources(this.btnAddToGroup, "btnAddToGroup");
            this.btnAddToGroup.Image = Images.ico_group_addto_24x24;
            this.btnAddToGroup.Name = "btnAddToGroup";
            this.btnAddToGroup.Click += new EventHandler(this.btnAddToGroup_Click);
            // 
            // BaseCollectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AllowDrop = true;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "BaseCollectionControl";
            this.Load += new EventHandler(this.BaseCollectionControl_Load);
            this.panel1.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
