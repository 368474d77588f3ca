/*
 * Shows a read-only text box whose drop-down panel holds a tree of application groups, and reports
 * which groups the user picks. The tree is filled by PopulateAllGroups, either level by level as
 * nodes expand (lazy) or all at once from a flat list of every group, and can restore the user's
 * saved groups. In single-select mode, picking a node updates the stored ids and the text, then a
 * timer closes the panel and raises OnSingleGroupSelected. In multi-select mode, nodes have
 * checkboxes and Apply copies the checked nodes into the stored ids before closing. Cancel closes
 * without doing so, and on every close the checkboxes are reset to match selectedGroupIds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Profiles;
using Infragistics.Win.UltraWinToolTip;
using BriveTor.ASM.Common.Controls;
using System.Collections;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class GroupSelectionControl : UserControl
    {
        /// <summary>
        /// Counter used only to build node keys in AddTreeGroup and AddTreeLoading. It is never
        /// reset, not even when PopulateAllGroups clears the tree, so each key it produces differs
        /// from every earlier one.
        /// </summary>
        private int _nodecount = 0;

        /// <summary>
        /// Backing field for the Enabled property below; the property does not call the base
        /// Control.Enabled.
        /// </summary>
        private bool enabled;
        private bool lazyLoading;
        private bool multiSelectMode;
        /// <summary>
        /// Id of the first selected or checked group, or null when none is selected or the first
        /// selected node is not a group node.
        /// </summary>
        private int? selectedGroupId;
        /// <summary>
        /// Display texts for the special nodes. IsGroupSelected compares the editor text against
        /// them, so changing one changes what counts as a group selection.
        /// </summary>
        public static string SelectedAllApps = "All Apps Selected";
        public static string SelectedNoApps = "No Apps Selected";
        public static string SelectedNone = "None Selected";

        /// <summary>
        /// Handler for Apply in multi-select mode. It receives the live selectedGroupIds list, not
        /// a copy.
        /// </summary>
        public delegate void MultipleGroupsSelected(object sender, List<int> groupIds);
        public delegate void SingleGroupSelected(object sender, int? groupid);

        /// <summary>
        /// Neither event is raised when the selection is set in code; they are raised only from
        /// Apply and from the panel-closing path.
        /// </summary>
        public event MultipleGroupsSelected OnMultipleGroupsSelected;
        public event SingleGroupSelected OnSingleGroupSelected;

        /// <summary>
        /// Default construction gives single-select mode with lazy loading.
        /// </summary>
        public GroupSelectionControl()
            : this(multiSelectMode: false, lazyLoading: true) { }
        /// <summary>
        /// Field initializers run before any constructor body, so this list exists before
        /// InitializeComponent and the handlers run.
        /// </summary>
        private List<int> selectedGroupIds = new List<int>();

        /// <summary>
        /// The order matters: InitializeComponent creates the tree and buttons,
        /// EnableMultiSelectMode configures them, and only then are the tree events wired.
        /// </summary>
        public GroupSelectionControl(bool multiSelectMode, bool lazyLoading)
        {
            this.multiSelectMode = multiSelectMode;
            this.lazyLoading = lazyLoading;

            InitializeComponent();
            EnableMultiSelectMode();
            AttachHandlers();
        }

        /// <summary>
        /// Turns the text editor and the tree on or off together and records the value. The getter
        /// returns only the recorded value.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                this.ultraTextEditor.Enabled = value;
                this.groupTreeEditor.Enabled = value;
                enabled = value;
            }
        }

        /// <summary>
        /// True when at least one group id is stored. Special nodes such as "All Apps Selected" are
        /// never counted, because only ApplicationGroup tags become ids.
        /// </summary>
        public bool HasSelectedGroup
        {
            get
            {
                return selectedGroupIds.Count > 0;
            }
        }

        public bool LazyLoading
        {
            get
            {
                return lazyLoading;
            }
        }

        public bool MultiSelectMode
        {
            get
            {
                return multiSelectMode;
            }
        }

        public int? SelectedGroupID
        {
            get
            {
                return selectedGroupId;
            }
        }

        /// <summary>
        /// The setter marks matching nodes in the tree (selects them in single-select mode, checks
        /// them in multi-select mode) and stores the caller's list object itself. Later changes to
        /// that list by the caller therefore show through. It does not update the editor text or
        /// raise any event.
        /// </summary>
        public List<int> SelectedGroupIDs
        {
            get
            {
                return selectedGroupIds;
            }
            set
            {
                // Clears the previous highlight so that only the new ids end up selected.
                groupTreeEditor.SelectedNodes.Clear();

                if (!MultiSelectMode)
                {
                    SelectAndExpandGroups(value);
                }
                else
                {
                    CheckAndExpandGroups(value);
                }

                selectedGroupIds = value;
            }
        }

        public string SelectedText
        {
            get
            {
                return ultraTextEditor.Text;
            }
            set
            {
                ultraTextEditor.Text = value;
            }
        }

        /// <summary>
        /// Resolves a backslash-separated path such as "A\B" one level at a time: root node "A",
        /// then its child "B". Each level matches case-insensitively through GetNode. The method
        /// returns the group of the last segment, or null as soon as a segment has no match or
        /// matches a node without an ApplicationGroup tag. Only nodes already in the tree are
        /// searched, so in lazy mode the children of unexpanded nodes cannot be found.
        /// </summary>
        public ApplicationGroup GetGroupIDFromPath(string strGroupPath)
        {
            // StringSplitOptions.None keeps empty segments, so a doubled or trailing backslash
            // adds a segment with empty text.
            string[] folders = strGroupPath.Split(new string[]{"\\"}, StringSplitOptions.None);

            UltraTreeNode node = null;
            ApplicationGroup group = null;

            foreach (string folder in folders)
            {
                node = GetNode(node, folder);
                if (node != null)
                {
                    if (node.Tag is ApplicationGroup)
                    {
                        group = (ApplicationGroup)node.Tag;
                    }
                    else
                    {
                        group = null;
                        break;
                    }
                }
                else
                {
                    group = null;
                    break;
                }
            }

            return group;
        }

        /// <summary>
        /// Projects GetSelectedGroupApps to ids, keeping its order: descendant groups' apps first,
        /// then the group's own apps.
        /// </summary>
        public List<int> GetSelectedGroupAppIds(int group_id)
        {
            List<Application> appList = GetSelectedGroupApps(group_id);
            List<int> appIds = new List<int>();
            foreach (Application a in appList)
                appIds.Add(a.Id);

            return appIds;
        }

        /// <summary>
        /// Collects every app under the group without duplicate ids. ListSelectedApps gathers the
        /// apps of all descendant groups, then the group's own apps are appended unless an app with
        /// that Id is already present. Each group visited costs facade calls.
        /// </summary>
        public List<Application> GetSelectedGroupApps(int group_id)
        {
            // The fresh list is filled in place by ListSelectedApps and returned as the same
            // object.
            List<Application> selectAppList = ListSelectedApps(new List<Application>(), group_id);
            Application[] groupAppList = null;
            groupAppList = ApplicationFacade.GetGroupApplications(group_id);

            foreach (Application a in groupAppList)
            {
                if (!DoesListAppExist(selectAppList, a.Id))
                {
                    selectAppList.Add(a);
                }
            }

            return selectAppList;
        }

        // get all the selected group names from UltraTree by the selected apps in UltraApplicationList
        // returns the first group match
        // returns empty string if no group match
        internal string GetAllSelectedGroupNames(UltraApplicationList ultraApplicationList)
        {
            #region get all the seleceted apps from the applicaiton list
            // Selected app ids from top-level grid rows and from the rows of their child bands.
            // Rows nested deeper than one child band are not read.
            HashSet<int> selectedAppSet = new HashSet<int>();
            foreach (var row in ultraApplicationList.ultraGridApplications.Rows)
            {
                if (row.Cells["ApplicationID"].Value != null && row.Cells["Selected"].Value != null && (bool)row.Cells["Selected"].Value)
                    selectedAppSet.Add((int)row.Cells["ApplicationID"].Value);

                // Only null is checked here; a row whose ChildBands is not null but has no bands
                // adds nothing.
                if (row.ChildBands != null)
                {
                    for (int i = 0; i < row.ChildBands.Count; i++)
                    {
                        foreach (var childrow in row.ChildBands[i].Rows)
                        {
                            if (childrow.Cells["ApplicationID"].Value != null && childrow.Cells["Selected"].Value != null && (bool)childrow.Cells["Selected"].Value)
                                selectedAppSet.Add((int)childrow.Cells["ApplicationID"].Value);
                        }
                    }
                }
            }
            #endregion
            // put all the groups into a list
            List<ApplicationGroup> groups = new List<ApplicationGroup>();
            // Breadth-first walk over every node currently in the tree. The visited set keeps a
            // node from being queued twice.
            HashSet<UltraTreeNode> visitedNodes = new HashSet<UltraTreeNode>(groupTreeEditor.Nodes.Cast<UltraTreeNode>().Select(node => node));
            Queue<UltraTreeNode> nodeQueue = new Queue<UltraTreeNode>(groupTreeEditor.Nodes.Cast<UltraTreeNode>().Select(node => node));
            while (nodeQueue.Count > 0)
            {
                var node = nodeQueue.Dequeue();
                // Special and "Loading..." nodes have a null Tag, and casting null gives null, so
                // those nodes are skipped instead of throwing.
                var group = (ApplicationGroup)node.Tag;
                if (group != null)
                    groups.Add(group);
                foreach (UltraTreeNode child in node.Nodes)
                {
                    if (!visitedNodes.Contains(child))
                    {
                        nodeQueue.Enqueue(child); visitedNodes.Add(child);
                    }
                }
            }

            // check if the total apps of a certain group is equal to the selected apps in the application list
            foreach (var group in groups)
            {
                // One facade round trip per group, through GetSelectedGroupApps, so the cost grows
                // with the number of loaded groups.
                HashSet<int> set = new HashSet<int>(GetSelectedGroupAppIds(group.Id));
                int originalSetCount = set.Count;
                // compare if the sets equal
                if (set.Count == selectedAppSet.Count)
                {
                    // When both sets have the same size, the union stays that size only if they
                    // hold the same ids. For example, {1,2,3} against {1,2,3} stays at 3 and
                    // matches, while {1,2,3} against {1,2,4} grows to 4 and does not. When no app
                    // is selected, the first group with no apps matches.
                    set.UnionWith(selectedAppSet);
                    if (set.Count == originalSetCount)
                        return group.Name;
                }
            }

            // Returned when no loaded group has exactly the selected set of apps.
            return string.Empty;
        }

        /// <summary>
        /// Tells whether the editor text names groups rather than one of the three special texts.
        /// The result depends only on the text, so setting SelectedText to a group name also makes
        /// this return true.
        /// </summary>
        public bool IsGroupSelected()
        {
            string strText = ultraTextEditor.Text;
            if (strText == SelectedAllApps ||
                strText == SelectedNoApps ||
                strText == SelectedNone)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Rebuilds the tree from scratch. It adds the special nodes first, so they stay at the
        /// top, then loads the groups, then optionally restores the groups saved for the current
        /// user. Any previous selection in the tree is lost when the nodes are cleared.
        /// </summary>
        public void PopulateAllGroups(bool bShowAllNone, bool restoreGroupsApplicationSelection = true)
        {
            // The special nodes are keyed "All" and "No Apps"; group nodes get counter keys or id
            // keys, so none of them share a key with these.
            groupTreeEditor.Nodes.Clear();
            if (bShowAllNone)
            {
                // add 'All' and 'No Apps'
                groupTreeEditor.Nodes.Add("All", SelectedAllApps);
                groupTreeEditor.Nodes.Add("No Apps", SelectedNoApps);
                ultraTextEditor.Text = SelectedAllApps;
            }
            else
            {
                if (!MultiSelectMode)
                {
                    // Only single-select mode gets a "None Selected" node. In multi-select mode,
                    // an empty check state already means none.
                    groupTreeEditor.Nodes.Add("No Apps", SelectedNone);
                }

                this.ultraTextEditor.Text = SelectedNone;
            }

            // The lazy path loads only root groups and placeholders; the other path asks for every
            // group once and builds the whole tree from that array.
            if (this.lazyLoading)
            {
                PopulateGroupsLazy(null, null);
            }
            else
            {
                PopulateGroupsNonLazy(
                    null,
                    null,
                    ApplicationFacade.GetAllGroups(ApplicationGroupType.Group));
            }

            if (!restoreGroupsApplicationSelection)
            {
                return;
            }

            // Only saved entries of type Group are kept, in the order the facade returns them.
            var savedIds = UserFacade.GetUserApplicationGroupList(UserProfile.Instance.UserInfo.Id).Where(g => g.GroupType == ApplicationGroupType.Group).Select(x => x.Id).ToList();
            List<string> selectedGroupNames = new List<string>();
            // The predicate always returns true, so every node currently in the tree is visited.
            // With lazy loading that means the root level and any expanded nodes.
            DFSTraverse(groupTreeEditor.Nodes, node =>
                {
                    var group = node.Tag as ApplicationGroup;
                    if (group != null && savedIds.Contains(group.Id))
                    {
                        selectedGroupNames.Add(group.Name);
                    }

                    return true;
                });

            // Nothing is restored unless at least one saved id matched a node in the tree. When
            // one did, all saved ids are applied, including ids with no matching node.
            if (selectedGroupNames.Any())
            {
                if (MultiSelectMode)
                {
                    SelectedGroupIDs = savedIds;
                    selectedGroupId = null;
                }
                else
                {
                    // Single-select mode keeps only the first saved id, whichever that is in the
                    // facade's order.
                    selectedGroupId = savedIds[0];
                    SelectedGroupIDs = new List<int> { savedIds[0] };
                }

                this.ultraTextEditor.Text = string.Join(", ", selectedGroupNames.ToArray());
            }
        }

        // DFS, if comp is false, stop
        private static void DFSTraverse(TreeNodesCollection nodes, Predicate<UltraTreeNode> comp)
        {
            // Pre-order, depth-first walk. A false result from comp returns only from the current
            // sibling list: that node's children and later siblings are skipped, and the parent
            // level carries on with its next node. Every caller in this class returns true, so
            // they visit every node.
            foreach (UltraTreeNode node in nodes)
            {
                if (comp(node))
                {
                    DFSTraverse(node.Nodes, comp);
                }
                else
                {
                    // Ends only this level of the recursion, not the whole walk.
                    return;
                }
            }
        }

        /// <summary>
        /// Adds a root node keyed by the next counter value and tagged with its group. The overload
        /// below does the same under a given parent.
        /// </summary>
        private UltraTreeNode AddTreeGroup(ApplicationGroup group)
        {
            this._nodecount++;
            UltraTreeNode newNode = this.groupTreeEditor.Nodes.Add(this._nodecount.ToString(), group.Name);
            newNode.Tag = group;
            return newNode;
        }

        private UltraTreeNode AddTreeGroup(UltraTreeNode parentnode, ApplicationGroup group)
        {
            this._nodecount++;
            UltraTreeNode newNode = parentnode.Nodes.Add(this._nodecount.ToString(), group.Name);
            newNode.Tag = group;
            return newNode;
        }

        /// <summary>
        /// Adds an untagged "Loading..." child so that a group with children shows an expand
        /// indicator before its children exist. GroupTreeEditorBeforeExpand clears this node when
        /// the parent is expanded.
        /// </summary>
        private UltraTreeNode AddTreeLoading(UltraTreeNode parentnode)
        {
            this._nodecount++;
            UltraTreeNode newNode = parentnode.Nodes.Add(this._nodecount.ToString(), "Loading...");
            return newNode;
        }

        /// <summary>
        /// BeforeExpand is wired only in lazy mode, because only then do children need loading.
        /// SelectAndExpandGroups and CheckAndExpandGroups detach and reattach the same handler.
        /// </summary>
        private void AttachHandlers()
        {
            if (this.LazyLoading)
            {
                this.groupTreeEditor.BeforeExpand += new BeforeNodeChangedEventHandler(this.GroupTreeEditorBeforeExpand);
            }

            this.groupTreeEditor.AfterSelect += new AfterNodeSelectEventHandler(this.GroupTreeEditorAfterSelect);
            this.groupTreeEditor.BeforeSelect += new BeforeNodeSelectEventHandler(this.GroupTreeEditorBeforeSelect);
            groupTreeEditor.AfterCheck += GroupTreeEditor_AfterCheck;
            groupTreeEditor.BeforeCheck += GroupTreeEditor_BeforeCheck;
            this.groupTreeEditor.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.GroupTreeEditorMouseEnterElement);

        }

        /// <summary>
        /// Asks the facade for the child groups, rather than reading NumChildren, so each call is a
        /// round trip.
        /// </summary>
        private bool DoesGroupHaveChildren(ApplicationGroup group)
        {
            ApplicationGroup[] childGroups;
            childGroups = ApplicationFacade.GetAllChildGroups(
                    ApplicationGroupType.Group,
                    group.Id);

            return childGroups.Length > 0;
        }

        /// <summary>
        /// Linear search by Id, used to keep app lists free of duplicate ids.
        /// </summary>
        private bool DoesListAppExist(List<Application> list, int appid)
        {
            foreach (Application app in list)
            {
                if (app.Id == appid)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets up the tree for the mode chosen at construction. Multi-select mode gets checkboxes,
        /// extended selection and visible Apply/Cancel buttons. Single-select mode hides the
        /// buttons and lets one click select a node.
        /// </summary>
        private void EnableMultiSelectMode()
        {
            if (MultiSelectMode)
            {
                Infragistics.Win.UltraWinTree.Override treeOverride = new Override();
                treeOverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;

                this.btnApply.Visible = true;
                this.btnCancel.Visible = true;

                treeOverride.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
                groupTreeEditor.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.FullRowSelect;
                groupTreeEditor.Override = treeOverride;

                this.expanderPanel.Invalidate();
            }
            else
            {
                // Stretches the tree from its designer height of 310 to the panel's 340, covering
                // the area the hidden buttons used.
                this.groupTreeEditor.Height = expanderPanel.Height;
                this.btnApply.Visible = false;
                this.btnCancel.Visible = false;

                groupTreeEditor.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.SelectedNodesAlwaysHighlighted;
            }
        }

        /// <summary>
        /// Finds the first direct child whose text matches searchtext ignoring case, or a root node
        /// when searchnode is null. It returns null when nothing matches, and it does not descend
        /// further.
        /// </summary>
        private UltraTreeNode GetNode(UltraTreeNode searchnode, string searchtext)
        {
            if (searchnode == null)
            {
                foreach (UltraTreeNode node in groupTreeEditor.Nodes)
                {
                    if (node.Text.ToUpper() == searchtext.ToUpper())
                    {
                        return node;
                    }
                }
            }
            else
            {
                foreach (UltraTreeNode node in searchnode.Nodes)
                {
                    if (node.Text.ToUpper() == searchtext.ToUpper())
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// When the node just checked or unchecked is part of the highlighted selection, the same
        /// state is copied to every other highlighted node. This lets one click change several rows
        /// chosen with extended selection.
        /// </summary>
        private void GroupTreeEditor_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            if (groupTreeEditor.SelectedNodes.Contains(e.TreeNode))
            {
                lock (this)
                {
                    foreach (UltraTreeNode node in groupTreeEditor.SelectedNodes)
                    {
                        // Only nodes that differ are changed, so nodes that already match are not
                        // set again.
                        if (node.CheckedState != e.TreeNode.CheckedState)
                        {
                            node.CheckedState = e.TreeNode.CheckedState;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blocks checking the untagged "None Selected" special node. Group nodes with that same
        /// text are not blocked, because they carry a Tag.
        /// </summary>
        private void GroupTreeEditor_BeforeCheck(object sender, Infragistics.Win.UltraWinTree.BeforeCheckEventArgs e)
        {
            e.Cancel = e.TreeNode.Text == SelectedNone && e.TreeNode.Tag == null;
        }

        /// <summary>
        /// Only single-select mode reacts to selection; in multi-select mode the selection only
        /// drives AfterCheck, and the result waits for Apply.
        /// </summary>
        private void GroupTreeEditorAfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            if(!MultiSelectMode)
            {
                InvalidateSelection();
            }
            
        }

        // child nodes are added when the parent node is expanded because we are lazy-loading the tree from the database
        private void GroupTreeEditorBeforeExpand(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            // Every expand clears the node's children and loads them again from the facade. Any
            // previously loaded grandchildren, and their selection or check state, are dropped.
            try
            {
                ApplicationGroup group = (ApplicationGroup)e.TreeNode.Tag;
                // Removes the "Loading..." placeholder before real children are added.
                e.TreeNode.Nodes.Clear();

                // any child groups?
                if (group.NumChildren > 0)
                {
                    PopulateGroupsLazy(e.TreeNode, group);
                }
            }
            catch (Exception ex)
            {
                BriveTor.ASM.Common.Controls.ThemedMessageBox m =
                new BriveTor.ASM.Common.Controls.ThemedMessageBox(
                "Unable to expand group",
                "Unable to expand the selected group due to the following error: ",
                ex.Message);
                m.ShowDialog(this);
            }

        }

        /// <summary>
        /// In single-select mode, any change that would select more than one node is cancelled,
        /// leaving the old selection in place.
        /// </summary>
        private void GroupTreeEditorBeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            if(!MultiSelectMode)
            {
                e.Cancel = e.NewSelections.All.Length > 1;
            }
        }

        /// <summary>
        /// Shows a name and description tooltip when the mouse enters a node's text. Moving onto
        /// any other element hides the tooltip.
        /// </summary>
        private void GroupTreeEditorMouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            if (e.Element is NodeTextUIElement)
            {
                // The node is found from the top-left corner of the text element's rectangle.
                Point p = new Point(e.Element.Rect.X, e.Element.Rect.Y);
                UltraTreeNode node = groupTreeEditor.GetNodeFromPoint(p);
                if (node != null)
                {
                    string strToolTipText = "";
                    // The exact type is compared, so a tag of a type derived from ApplicationGroup
                    // gets no tooltip; special nodes with a null Tag get none either.
                    if (node.Tag != null &&
                        node.Tag.GetType() == typeof(ApplicationGroup))
                    {
                        ApplicationGroup group = (ApplicationGroup)node.Tag;
                        strToolTipText =
                            "Name: " + group.Name + "\n" +
                            "Description: " + group.Description;
                    }

                    if (strToolTipText.Trim().Length > 0)
                    {
                        UltraToolTipInfo tooltipInfo1 = new UltraToolTipInfo(strToolTipText, Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.True);
                        ultraToolTipManager.SetUltraToolTip(groupTreeEditor, tooltipInfo1);
                        ultraToolTipManager.ShowToolTip(groupTreeEditor);
                    }
                }
            }
            else
            {
                // Hides the tooltip whenever the mouse enters any element that is not node text.
                ultraToolTipManager.HideToolTip();
            }
        }

        /// <summary>
        /// Closes the panel at once by running the timer handler directly. In that case sender is
        /// this control and the event args are null.
        /// </summary>
        private void HideDropdown()
        {
            hideTimer_Tick(this, null);
        }

        /// <summary>
        /// Shared closing path for the timer and for Apply/Cancel. It closes the panel, refocuses
        /// the editor, raises OnSingleGroupSelected in both modes, then sets every node's checkbox
        /// from selectedGroupIds. After Cancel, this discards checks that were never applied; after
        /// Apply, it mirrors what InvalidateChecking just stored.
        /// </summary>
        private void hideTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire once for each time InvalidateSelection starts
            // it.
            hideTimer.Enabled = false;
            expanderPanel.Hide();
            ultraTextEditor.Focus();
            // Sender is the Timer when called on a tick and this control when called through
            // HideDropdown, so handlers should not rely on its type.
            if (this.OnSingleGroupSelected != null)
            {
                this.OnSingleGroupSelected(sender, this.selectedGroupId);
            }

            // apply selection when opened and restore the selections, next time it will do the same thing
            GetAllNodes(groupTreeEditor).ToList().ForEach(node => { node.CheckedState = node.Tag is ApplicationGroup && selectedGroupIds.Contains(((ApplicationGroup)node.Tag).Id) ? CheckState.Checked : CheckState.Unchecked; });
        }

        /// <summary>
        /// Reads the result of multi-select mode from the checkboxes, visiting nodes in tree order.
        /// For example, checking groups A and then its child B gives selectedGroupId = A's id, the
        /// ids [A, B] and the text "A, B". Checked special nodes add their text but no id. With
        /// nothing checked, the ids are emptied and the text becomes "None Selected".
        /// </summary>
        private void InvalidateChecking()
        {
            this.selectedGroupId = null;
            var nodes = GetAllNodes(this.groupTreeEditor).ToList();
            if (nodes.Any(n => n.CheckedState == CheckState.Checked))
            {
                // Non-empty here because of the Any test above, so indexing [0] is safe.
                var selectedNodes = nodes.Where(n => n.CheckedState == CheckState.Checked).ToList();

                // for compatibility, keep the first checked group in selectedGroupId
                if (selectedNodes[0].Tag is ApplicationGroup)
                {
                    selectedGroupId = ((ApplicationGroup)selectedNodes[0].Tag).Id;
                }

                // Replaces the list with a new object; any list previously handed out through
                // SelectedGroupIDs or the event keeps its old contents.
                selectedGroupIds = selectedNodes.Select(n => n.Tag).OfType<ApplicationGroup>().Select(g => g.Id).ToList();
                this.ultraTextEditor.Text = string.Join(", ", selectedNodes.Select(n => n.Text).ToArray());
            }
            else
            {
                selectedGroupIds = new List<int>();
                this.selectedGroupId = null;
                this.ultraTextEditor.Text = SelectedNone;
            }
        }

        /// <summary>
        /// Enumerates every node currently in the tree, parents before children, lazily. Callers
        /// take ToList before changing nodes.
        /// </summary>
        private IEnumerable<UltraTreeNode> GetAllNodes(UltraTree tree)
        {
            return tree.Nodes.OfType<UltraTreeNode>().SelectMany(GetAllNodes);
        }

        /// <summary>
        /// Yields the node and then, recursively, its whole subtree.
        /// </summary>
        private IEnumerable<UltraTreeNode> GetAllNodes(UltraTreeNode node)
        {
            yield return node;
            foreach (var n in node.Nodes.OfType<UltraTreeNode>().SelectMany(GetAllNodes))
            {
                yield return n;
            }
        }

        /// <summary>
        /// Reads the result of single-select mode from the highlighted nodes. The first node's
        /// group becomes selectedGroupId, all group tags become selectedGroupIds, and the texts of
        /// all highlighted nodes become the editor text. When nothing is highlighted, only the text
        /// and selectedGroupId change; selectedGroupIds keeps its previous value.
        /// </summary>
        private void InvalidateSelection()
        {
            this.selectedGroupId = null;
            if (this.groupTreeEditor.SelectedNodes.Count > 0)
            {
                var selectedNodes = this.groupTreeEditor.SelectedNodes.OfType<UltraTreeNode>().ToList();

                if (selectedNodes[0].Tag is ApplicationGroup)
                {
                    this.selectedGroupId = ((ApplicationGroup)selectedNodes[0].Tag).Id;
                }

                this.ultraTextEditor.Text = string.Join(", ", selectedNodes.Select(n => n.Text).ToArray());

                selectedGroupIds = selectedNodes.Select(trNode => trNode.Tag).OfType<ApplicationGroup>().Select(g => g.Id).ToList();
            }
            else
            {
                this.ultraTextEditor.Text = SelectedNone;
            }

            // In single-select mode the panel is closed by hideTimer on its next tick rather than
            // here, and that tick raises OnSingleGroupSelected.
            if (!MultiSelectMode)
            {
                hideTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Adds the apps of every descendant group of group_id into parentlist, skipping ids
        /// already present, and returns that same list. The group's own apps are not included;
        /// GetSelectedGroupApps adds those.
        /// </summary>
        private List<Application> ListSelectedApps(List<Application> parentlist, int group_id)
        {
            List<Application> currentlist = parentlist;

            ApplicationGroup[] groupList = ApplicationFacade.GetAllChildGroups(
                    ApplicationGroupType.Group,
                    group_id);

            foreach (ApplicationGroup group in groupList)
            {
                Application[] groupAppList = null;
                groupAppList = ApplicationFacade.GetGroupApplications(group.Id);

                // add apps
                foreach (Application a in groupAppList)
                {
                    if (!DoesListAppExist(currentlist, a.Id))
                    {
                        currentlist.Add(a);
                    }
                }

                // check children apps as well(search downwards)
                if (DoesGroupHaveChildren(group))
                {
                    // The recursive call fills currentlist in place, so its return value is not
                    // needed.
                    ListSelectedApps(currentlist, group.Id);
                }
            }

            return currentlist;
        }

        /// <summary>
        /// Raises OnMultipleGroupsSelected with the current list, which InvalidateChecking has just
        /// replaced when this runs from Apply.
        /// </summary>
        private void FireMultipleGroupsSelected()
        {
            if (this.OnMultipleGroupsSelected != null)
            {
                this.OnMultipleGroupsSelected(this, this.SelectedGroupIDs);
            }
        }

        /// <summary>
        /// Loads one level of the tree: root groups when parent is null, otherwise the children of
        /// parent under treeparent. Only children of type Group get a node, and a group with
        /// NumChildren &gt; 0 also gets a "Loading..." placeholder so it can be expanded later.
        /// </summary>
        private void PopulateGroupsLazy(UltraTreeNode treeparent, ApplicationGroup parent)
        {
            UltraTreeNode newNode = null;
            ApplicationGroup[] childGroups;
            if (parent == null)
            {
                childGroups = ApplicationFacade.GetAllChildGroups(
                    ApplicationGroupType.Group,
                    null);
            }
            else
            {
                childGroups = ApplicationFacade.GetAllChildGroups(
                    ApplicationGroupType.Group,
                    parent.Id);
            }

            // newNode is reset each time so that a placeholder is never attached to the previous
            // child's node.
            foreach (ApplicationGroup child in childGroups)
            {
                newNode = null;
                if (parent == null)
                {
                    if (child.GroupType == ApplicationGroupType.Group)
                    {
                        newNode = this.AddTreeGroup(child);
                    }
                }
                else
                {
                    if (child.GroupType == ApplicationGroupType.Group)
                    {
                        newNode = this.AddTreeGroup(treeparent, child);
                    }
                }

                // add a child node to this node if it has children
                if (child.NumChildren > 0)
                {
                    // Expanding this node later fires GroupTreeEditorBeforeExpand, which replaces
                    // the placeholder with real children.
                    this.AddTreeLoading(newNode);
                }
            }
        }

        /// <summary>
        /// Builds the full tree from one flat array by matching ParentID. A call with parentId null
        /// places the groups whose ParentID is null at the root, then each group's children go
        /// under its node. Nodes are keyed by group id, and each level scans the whole array again.
        /// </summary>
        private void PopulateGroupsNonLazy(int? parentId, UltraTreeNode parentNode, ApplicationGroup[] groups)
        {
            // Groups whose ParentID matches no group in the array are never reached, so they are
            // not shown.
            var children = groups.Where(g => g.ParentID == parentId);
            foreach (var group in children)
            {
                UltraTreeNode childNode;
                if (parentNode == null)
                    childNode = groupTreeEditor.Nodes.Add(group.Id.ToString(), group.Name);
                else
                    childNode = parentNode.Nodes.Add(group.Id.ToString(), group.Name);

                childNode.Tag = group;
                PopulateGroupsNonLazy(group.Id, childNode, groups);
            }
        }

        /// <summary>
        /// Collapses the tree, then selects every loaded node whose group id is in groupIds and
        /// expands all of its ancestors so the node is visible. Only nodes already in the tree can
        /// be found.
        /// </summary>
        private void SelectAndExpandGroups(List<int> groupIds)
        {
            groupTreeEditor.CollapseAll();
            if (this.LazyLoading)
            {
                // Expanding the ancestors would otherwise fire GroupTreeEditorBeforeExpand, which
                // clears and reloads their children, including the nodes being walked. The handler
                // is reattached afterwards.
                this.groupTreeEditor.BeforeExpand -= new BeforeNodeChangedEventHandler(this.GroupTreeEditorBeforeExpand);
            }
            Predicate<UltraTreeNode> func = node =>
                {
                    if (node.Tag is ApplicationGroup && groupIds.Contains(((ApplicationGroup)node.Tag).Id))
                    {
                        node.Selected = true;
                        var p = node;
                        while (p.Parent != null)
                        {
                            p.Parent.Expanded = true;
                            p = p.Parent;
                        }
                    }

                    return true;
                };
            DFSTraverse(groupTreeEditor.Nodes, func);
            if (this.LazyLoading)
            {
                this.groupTreeEditor.BeforeExpand += new BeforeNodeChangedEventHandler(this.GroupTreeEditorBeforeExpand);
            }
        }

        /// <summary>
        /// Same walk as SelectAndExpandGroups, but it checks the matching nodes instead of
        /// selecting them, for multi-select mode. BeforeExpand is detached for the same reason.
        /// </summary>
        private void CheckAndExpandGroups(List<int> groupIds)
        {
            groupTreeEditor.CollapseAll();
            if (this.LazyLoading)
            {
                this.groupTreeEditor.BeforeExpand -= new BeforeNodeChangedEventHandler(this.GroupTreeEditorBeforeExpand);
            }
            Predicate<UltraTreeNode> func = node =>
                {
                    if (node.Tag is ApplicationGroup && groupIds.Contains(((ApplicationGroup)node.Tag).Id))
                    {
                        node.CheckedState = CheckState.Checked;
                        var p = node;
                        while (p.Parent != null)
                        {
                            p.Parent.Expanded = true;
                            p = p.Parent;
                        }
                    }

                    return true;
                };
            DFSTraverse(groupTreeEditor.Nodes, func);
            if (this.LazyLoading)
            {
                this.groupTreeEditor.BeforeExpand += new BeforeNodeChangedEventHandler(this.GroupTreeEditorBeforeExpand);
            }
        }

        /// <summary>
        /// Closes without reading the checkboxes, so the tick handler puts them back to the stored
        /// ids and the selection stays as it was.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {            
            this.HideDropdown();
        }

        /// <summary>
        /// The order matters: the checked nodes are stored first, then the multi-group event sees
        /// the new ids, and then closing raises OnSingleGroupSelected with the first checked id and
        /// re-syncs the checkboxes.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            this.InvalidateChecking();
            this.FireMultipleGroupsSelected();            
            this.HideDropdown();
        }
    }
}
