/*
 * Lets the user choose an item kind (OUs, SCCM collections, AD groups, users or computers), mark
 * items, and open a summary report for a chosen module. Checking a radio button runs
 * ConfigureForm, which rearranges the panels and loads the left side through blocking service
 * calls shown in a ServiceCallForm. Picking a tree node or group row then streams that group's
 * computers and users into the right grid on two BackgroundWorkers, which page large results and
 * queue the latest request while busy. Marks are stored on the server: GetSelectedItems reads them
 * back to pre-check rows and nodes, and ShowReport writes them with SetSelectedItems under the
 * same type name before switching to the report viewer.
 */
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq.Expressions;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.Extensions;
using TaskManager;
using Infragistics.Win.UltraWinGrid;
using ASMMoe = BriveTor.ASM.Facades.ASMMoe;
using Application = System.Windows.Forms.Application;

namespace BriveTor.ASM.Integration
{
    internal partial class AdSccmReportForm : BaseForm, ISelection, ICheckable
    {
        /// <summary>
        /// Managed copy of the Win32 tree-view item record, used only by HideCheckBox; the field
        /// order and sequential layout must match the native structure, because SendMessage passes
        /// it by reference to the control.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
        struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }
        /// <summary>
        /// Sends a tree-view message straight to the native control, which the TreeView class
        /// offers no managed way to do for a single node's state image.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);
        /// <summary>
        /// TVIF_STATE marks the state and stateMask fields as the valid ones, and
        /// TVIS_STATEIMAGEMASK picks the state-image bits, which are where a check-box tree draws
        /// each node's box.
        /// </summary>
        const int TVIF_STATE = 0x8;
        const int TVIS_STATEIMAGEMASK = 0xF000;
        const int TV_FIRST = 0x1100;
        /// <summary>
        /// TV_FIRST + 63 is the wide-character set-item message, which fits the CharSet.Auto
        /// marshalling of lpszText on Unicode systems.
        /// </summary>
        const int TVM_SETITEM = TV_FIRST + 63;
        
        /// <summary>
        /// Holds the report representative's identifier for the last ShowReport call; it is set
        /// before any of that call's checks, so it can change even when no report opens.
        /// </summary>
        private string _reportMode;
        /// <summary>
        /// Row threshold and page size for the member workers: a group with more than this many
        /// computers or users is fetched page by page, otherwise in one call.
        /// </summary>
        private const int pageSize = 10000;

        /// <summary>
        /// User-profile key under which the chosen report module's identifier is stored; ShowReport
        /// writes it and both ShowReport and PopulateModules read it back.
        /// </summary>
        private string ModuleSettingName
        {
            get { return "BriveTor.ASM.Profiles.UserProfile.MoeReportModule"; }
        }
        public AdSccmReportForm()
            : base(Common.UIHelper.HelpMapping.AD_REPORT)
        {
            // Both data sources are given their columns after InitializeComponent so the grids can
            // be bound to them; the column keys set here are the ones every populate method and
            // ShowReport index by.
            InitializeComponent();
            uDataSourceGridLhs.Band.Columns.Add("UniqueName", typeof(string));
            uDataSourceGridLhs.Band.Columns.Add("Selected", typeof(bool));
            uDataSourceGridLhs.Band.Columns.Add("Name", typeof(string));
            uDataSourceGridLhs.Band.Columns.Add("Domain", typeof(string));
            uDataSourceGridLhs.Band.Columns.Add("Packages", typeof(string));
            uDataSourceGridLhs.Band.Columns.Add("Applications", typeof(string));
            gridLhs.DataSource = uDataSourceGridLhs;
            // UniqueName stays hidden but is the key sent to the server as the selection, while
            // Selected is the narrow check-box column that marks a row for the report.
            gridLhs.DisplayLayout.Bands[0].Columns["UniqueName"].Hidden = true;
            gridLhs.DisplayLayout.Bands[0].Columns["Selected"].Header.Caption = "";
            gridLhs.DisplayLayout.Bands[0].Columns["Selected"].MinWidth = 19;
            gridLhs.DisplayLayout.Bands[0].Columns["Selected"].MaxWidth = 25;
            gridLhs.DisplayLayout.Bands[0].Columns["Selected"].CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            gridLhs.DisplayLayout.Bands[0].Columns["Selected"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            // One shared SelectAllCheckBox instance serves as the creation filter for both grids.
            gridLhs.CreationFilter = aSelectAllCheckBox;
            uDataSourceGridRhs.Band.Columns.Add("UniqueName", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("Selected", typeof(bool));
            // The right grid adds Type and OU so computers and users can share one list; the
            // populate methods fill Type with "Computer" or "User".
            uDataSourceGridRhs.Band.Columns.Add("Type", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("Name", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("Domain", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("OU", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("Packages", typeof(string));
            uDataSourceGridRhs.Band.Columns.Add("Applications", typeof(string));
            gridRhs.DataSource = uDataSourceGridRhs;
            gridRhs.DisplayLayout.Bands[0].Columns["UniqueName"].Hidden = true;
            gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Header.Caption = "";
            gridRhs.DisplayLayout.Bands[0].Columns["Selected"].MinWidth = 19;
            gridRhs.DisplayLayout.Bands[0].Columns["Selected"].MaxWidth = 25;
            gridRhs.DisplayLayout.Bands[0].Columns["Selected"].CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            gridRhs.DisplayLayout.Bands[0].Columns["Selected"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            gridRhs.CreationFilter = aSelectAllCheckBox;
        }

        public void HideReportButton()
        {
            btnViewReport.Visible = false;
        }

        public void HideSelector()
        {
            ribbon.Visible = false;
        }

        /// <summary>
        /// Runs on each activation, so the module list is refreshed every time; PopulateModules
        /// keeps the current combo choice when there is one, so re-activating does not lose the
        /// user's pick.
        /// </summary>
        public override void Activated()
        {
            base.Activated();
            try
            {
                this.PopulateModules();
            }
            catch (Exception e)
            {
                // Unwraps and logs the service exception first, so the box shows the inner message
                // rather than a wrapper.
                e = WebServiceFactory.unwrap_and_log_exception(e);

                MessageBox.Show(this, e.Message, Resources.An_error_occurred_while_initialising_the_form, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps the checked radio button to a report type, testing them in a fixed order and
        /// returning None when none is checked.
        /// </summary>
        public BriveTor.ASM.Common.ReportType ReportType
        {
            get
            {
                if (radAdGroups.Checked)
                    return Common.ReportType.AdGroup;
                if (radOus.Checked)
                    return Common.ReportType.AdSom;
                if (radSccmCollections.Checked)
                    return Common.ReportType.SccmCollection;
                if (radComputers.Checked)
                    return Common.ReportType.Computer;
                if (radUsers.Checked)
                    return Common.ReportType.User;
                return Common.ReportType.None;
            }
            set
            {
                // Checking a radio button raises rad_CheckedChanged, so setting this property also
                // runs ConfigureForm and its service calls; None or any other value leaves the
                // buttons as they are.
                switch (value)
                {
                    case ReportType.AdSom:
                        radOus.Checked = true;
                        break;
                    case ReportType.SccmCollection:
                        radSccmCollections.Checked = true;
                        break;
                    case ReportType.AdGroup:
                        radAdGroups.Checked = true;
                        break;
                    case ReportType.User:
                        radUsers.Checked = true;
                        break;
                    case ReportType.Computer:
                        radComputers.Checked = true;
                        break;
                }
            }
        }

        public string ReportMode
        {
            get { return _reportMode; }
        }

        /// <summary>
        /// Resolves the report id and the module, optionally saves the user's marks to the server,
        /// then switches the parent to its ReportViewer and asks it for the report; every failure
        /// ends in a message box rather than an exception.
        /// </summary>
        public void ShowReport(ASMParent parent, BriveTor.ASM.Common.ReportType item_type, bool update_selection)
        {
            try
            {
                // Looks the type up in the report representatives before the report id switch, so
                // the mode is recorded ahead of the type checks below.
                _reportMode = ReportHelper.ReportRepresentatives[item_type].Identifier;
                string report_id = null;
                // OUs, AD groups and SCCM collections share the group summary report; users and
                // computers each have their own, and any other type leaves the id null.
                switch (item_type)
                {
                    case ReportType.AdSom:
                    case ReportType.AdGroup:
                    case ReportType.SccmCollection:
                        report_id = "moe_group_summary";
                        break;
                    case ReportType.User:
                        report_id = "moe_user_summary";
                        break;
                    case ReportType.Computer:
                        report_id = "moe_computer_summary";
                        break;
                }
                if (report_id == null)
                {
                    MessageBox.Show(string.Format(Resources.Invalid_item_type__0___Unable_to_view_report_, item_type),
                        Resources.Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A stored module counts only if it is still among the licensed active modules
                // (compared without case); otherwise it is dropped so the combo choice is used
                // instead.
                string module_id = UserProfile.Instance.GetUserSetting(ModuleSettingName);
                if (BriveTor.ASM.Facades.ModuleFacade.GetLicensedActiveModules(true).All(
                        m => !m.Identifier.Equals(module_id, StringComparison.InvariantCultureIgnoreCase)))
                {
                    module_id = null;
                }
                // With update_selection false and a still-valid stored module, the stored module
                // wins over the combo; in every other case the combo's current item is used,
                // filling the combo first if it is empty.
                if (update_selection || string.IsNullOrEmpty(module_id))
                {
                    if (cbModule.Items.Count == 0)
                    {
                        PopulateModules();
                    }
                    var module = cbModule.SelectedItem as ModuleInfo;
                    if (module != null)
                    {
                        module_id = module.Identifier;
                    }
                }
                if (string.IsNullOrEmpty(module_id))
                {
                    MessageBox.Show(Resources.No_module_specified__Please_select_a_module_before_viewing_a_report,
                        Resources.Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Only the button path saves the module choice and the marks; callers passing
                // false show the report for whatever selection the server already holds.
                if (update_selection)
                {
                    UserProfile.Instance.SetUserSetting(ModuleSettingName, module_id);

                    List<string> items = new List<string>();
                    // Tree kinds gather the tags of every checked node; if none is checked, the
                    // highlighted node's tag is used, so selecting one OU without ticking it still
                    // gives a one-item report.
                    if (item_type == ReportType.AdSom || item_type == ReportType.SccmCollection)
                    {
                        foreach (TreeNode node in tree.Nodes)
                        {
                            GetCheckedNodes(ref items, node);
                        }
                        if (items.Count == 0 && tree.SelectedNode != null && tree.SelectedNode.Tag is string)
                        {
                            items.Add(tree.SelectedNode.Tag as string);
                        }
                    }
                    else
                    {
                        // Users and computers are marked in the right grid, AD groups in the left
                        // one; a row counts when its Selected cell is true, and its hidden
                        // UniqueName is what gets sent.
                        var grid = item_type == ReportType.Computer || item_type == ReportType.User ? gridRhs : gridLhs;
                        foreach (var row in grid.Rows)
                        {
                            if ((bool)row.Cells["Selected"].Value)
                            {
                                items.Add(row.Cells["UniqueName"].Value.ToString());
                            }
                        }
                    }
                    if (items.Count == 0)
                    {
                        MessageBox.Show(Resources.Please_select_an_item_before_trying_to_view_a_report_,
                            Resources.Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    using (var facade = new ASMMoe())
                    {
                        // The type name comes from the enum's name, which is the same string
                        // GetSelectedItems is given elsewhere ("AdSom", "Computer" and so on), so
                        // marks saved here are the ones read back to pre-check items.
                        facade.SetSelectedItems(UserProfile.Instance.Session, item_type.ToString(), items.ToArray());
                    }
                }
                // The viewer is looked up without being created; if the parent has none, a warning
                // is shown and nothing else happens.
                BriveTor.ASM.ReportViewer view = parent.GetView(typeof(BriveTor.ASM.ReportViewer), false) as BriveTor.ASM.ReportViewer;
                if (view == null)
                {
                    MessageBox.Show(Resources.Failed_to_invoke_the_report_viewer_,
                        Resources.Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                parent.SwitchView(view);
                // Switches the parent to the viewer first, so the report opens in the view that is
                // now showing.
                view.GetReport(new CoreReportData(item_type, module_id), OpenOperation.OPEN);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, Resources.Failed_to_retrieve_the_report_due_to_error__ + e.Message, Resources.Failed_to_retrieve_the_report);
            }
        }

        /// <summary>
        /// Rebuilds the module combo from the licensed active modules, leaving out those that
        /// ReportHelper reports as web reports, and restores the previous choice when it is still
        /// in the list.
        /// </summary>
        private void PopulateModules()
        {
            string module_id;
            // The combo's current item takes precedence over the saved setting, so a refresh keeps
            // what the user picked in this session even if it was never saved.
            if (cbModule.SelectedItem is ModuleInfo)
            {
                module_id = (cbModule.SelectedItem as ModuleInfo).Identifier;
            }
            else
            {
                module_id = UserProfile.Instance.GetUserSetting(this.ModuleSettingName) as string;
            }
            var list = ModuleFacade.GetLicensedActiveModules(true)
                        .Where(module => !BriveTor.ASM.Common.Reporting.ReportHelper.IsReportWeb(module.Identifier))
                        .Select(module => new ModuleInfo(module)).ToList();
            
            // DataSource is assigned before the display and value members, and the list holds
            // ModuleInfo objects, so SelectedItem elsewhere is cast to ModuleInfo.
            cbModule.ComboBox.DataSource = list;
            cbModule.ComboBox.DisplayMember = "DisplayName";
            cbModule.ComboBox.ValueMember = "Identifier";
            // Matching is case-insensitive; when nothing matches, the first module is selected,
            // and with an empty list the combo stays without a selection, which ShowReport reports
            // as no module.
            cbModule.ComboBox.SelectedItem = list.FirstOrDefault(
                m => string.Equals(m.Identifier, module_id, StringComparison.InvariantCultureIgnoreCase));
            if (cbModule.SelectedItem == null && cbModule.Items.Count > 0)
                cbModule.SelectedIndex = 0;
        }
        /// <summary>
        /// Combo item pairing a module's identifier with its display text "ProductName: Name", for
        /// example "Suite: Core" for product Suite and module Core.
        /// </summary>
        private class ModuleInfo
        {
            public ModuleInfo(RuleModule module)
                : this(module.Identifier,
                       String.Format("{0}: {1}", module.ProductName, module.Name))
            { }
            private ModuleInfo(String identifier, String display_name)
            {
                this.DisplayName = display_name;
                this.Identifier = identifier;
            }
            public string DisplayName
            {
                get;
                set;
            }
            public string Identifier
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Orders groups by Name, ordinal and case-insensitive; PopulateTree sorts with it so
        /// siblings appear in name order, since children are added in the order groups are met.
        /// </summary>
        public static int GroupComparer(MoeGroup2 a, MoeGroup2 b)
        {
            return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Works bottom-up: each child is handled first, so an expansion caused by a deep checked
        /// node climbs level by level. With root &gt; A &gt; B and only B checked, A expands
        /// because B is checked, then root expands because A is now expanded.
        /// </summary>
        private void ExpandChecked(TreeNode node)
        {
            foreach (var child in node.Nodes.Cast<TreeNode>())
            {
                this.ExpandChecked(child);
                if (child.Checked || child.IsExpanded)
                {
                    node.Expand();
                }
            }
        }
        /// <summary>
        /// Clears the tree, fetches all groups of the given type with a cancellable dialog, then
        /// builds the hierarchy under a synthetic "All" root, checking nodes the server lists as
        /// marked and expanding down to them.
        /// </summary>
        private void PopulateTree(string type)
        {
            try
            {
                // The wait cursor is reset on every exit: cancel, success and the catch block.
                Application.UseWaitCursor = true;
                tree.Nodes.Clear();

                MoeGroup2[] groups;
                using (var facade = new ASMMoe())
                {
                    using (var dialog = new ServiceCallForm("Retrieving " + type + "s", true))
                    {
                        var result = facade.BeginGetGroups2(UserProfile.Instance.Session, type, dialog.ServiceFinished, null);
                        // If the dialog is cancelled, the pending call is cancelled and the method
                        // returns with the tree already empty.
                        if (dialog.ShowDialog(ParentForm, result) != DialogResult.OK)
                        {
                            facade.CancelAsync(null);
                            Application.UseWaitCursor = false;
                            return;
                        }
                        groups = facade.EndGetGroups2(result);
                    }
                }
                var selected_items = this.GetSelectedItems(type);
                Array.Sort(groups, GroupComparer);
                // Nodes are keyed by UniqueName without case; a parent seen before its own group
                // gets a blank placeholder here, and that same node object is filled in later when
                // its group comes up.
                var all = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);
                var doms = new Dictionary<String, TreeNode>(StringComparer.OrdinalIgnoreCase);
                tree.SuspendLayout();
                foreach (var group in groups)
                {
                    TreeNode node;
                    // Reusing an existing node keeps any children already attached to a
                    // placeholder.
                    if (all.ContainsKey(group.UniqueName))
                    {
                        node = all[group.UniqueName];
                    }
                    else
                    {
                        all[group.UniqueName] = node = new TreeNode();
                    }
                    node.Text = group.Name;
                    node.Tag = group.UniqueName;
                    if (selected_items.Contains(group.UniqueName))
                    {
                        node.Checked = true;
                    }
                    // Only a node not yet attached gets linked, so a duplicate UniqueName later in
                    // the list updates the text but keeps the first placement; only the first
                    // entry of Parents is used.
                    if (node.Parent == null)
                    {
                        TreeNode parent = null;
                        if (group.Parents != null && group.Parents.Length > 0)
                        {
                            if (all.ContainsKey(group.Parents[0]))
                            {
                                parent = all[group.Parents[0]];
                            }
                            else
                            {
                                parent = all[group.Parents[0]] = new TreeNode();
                            }
                        }
                        else
                        {
                            // Teasing for SOMs
                            if (group.Type == "AdSom")
                            {
                                node.Text = group.UniqueName;
                                doms[group.UniqueName] = node;
                            }
                            else if (!string.IsNullOrEmpty(group.Domain))
                            {
                                // Other parentless groups hang under a synthetic domain node made
                                // from the Domain text; these nodes have no Tag, so selecting them
                                // loads no members and they are never sent as marks. A parentless
                                // group with no domain is never attached and does not appear.
                                if (doms.ContainsKey(group.Domain))
                                {
                                    parent = doms[group.Domain];
                                }
                                else
                                {
                                    parent = doms[group.Domain] = new TreeNode(group.Domain);
                                }
                            }
                        }
                        if (parent != null)
                        {
                            parent.Nodes.Add(node);
                        }
                    }

                    // Adds the package and application counts, pluralised and joined by a comma.
                    // Packages 3 and Applications 1 gives "Name [3 Packages, 1 Application]"; with
                    // both zero the name stays bare.
                    string info = "";
                    if (group.Packages > 0)
                    {
                        info += String.Format("{0}{1} Package{2}", string.IsNullOrEmpty(info) ? "" : ", ", group.Packages, group.Packages > 1 ? "s" : "");
                    }
                    if (group.Applications > 0)
                    {
                        info += String.Format("{0}{1} Application{2}", string.IsNullOrEmpty(info) ? "" : ", ", group.Applications, group.Applications > 1 ? "s" : "");
                    }
                    if (!string.IsNullOrEmpty(info))
                    {
                        node.Text = String.Format("{0} [{1}]", node.Text, info);
                    }
                }
                // The root is added to the tree before HideCheckBox because that call needs the
                // node's native handle; the root has no Tag, so checking it would give no item.
                var rootnode = tree.Nodes.Add("All");
                HideCheckBox(tree, rootnode);
                var keys = new string[doms.Count];
                doms.Keys.CopyTo(keys, 0);
                // Domain roots are sorted without case before they are attached under "All"; for
                // SCCM collections their check boxes are hidden as well, after each is attached,
                // for the same handle reason.
                Array.Sort(keys, StringComparer.OrdinalIgnoreCase);
                foreach (var key in keys)
                {
                    var node = doms[key];
                    rootnode.Nodes.Add(node);
                    if (type == "SccmCollection")
                    {
                        HideCheckBox(tree, node);
                    }
                }
                rootnode.Expand();
                this.ExpandChecked(rootnode);
                tree.ResumeLayout();
                Application.UseWaitCursor = false;
            }
            catch (Exception e)
            {
                Application.UseWaitCursor = false;
                e = WebServiceFactory.unwrap_and_log_exception(e);

                // Load errors are logged and shown in a themed box rather than rethrown, leaving
                // the tree empty or partly built.
                using (var dialog = new ThemedMessageBox(Resources.Error,
                            String.Format("An error occurred while populating {0}s.", type),
                            e.Message))
                {
                    dialog.ShowDialog(this);
                }

            }

        }


        /// <summary>
        /// Asks the server which items of this type are marked, behind a cancellable dialog. A
        /// cancel gives an empty set rather than null, so callers may call Contains freely; the set
        /// ignores case like the tree's keys.
        /// </summary>
        private HashSet<string> GetSelectedItems(string item_type)
        {
            HashSet<string> selected_groups = null;
            using (var facade = new ASMMoe())
            {
                using (var dialog = new ServiceCallForm("Retrieving User Selection", true))
                {
                    var result = facade.BeginGetSelectedItems(UserProfile.Instance.Session, item_type, dialog.ServiceFinished, null);
                    if (dialog.ShowDialog(ParentForm, result) != DialogResult.OK)
                    {
                        facade.CancelAsync(null);
                    }
                    else
                    {
                        selected_groups = new HashSet<string>(facade.EndGetSelectedItems(result),
                            StringComparer.OrdinalIgnoreCase);
                    }
                }
            }
            return selected_groups ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fills the left grid with AD groups. Unlike PopulateTree, the old rows are cleared only
        /// after a successful fetch, so cancelling the dialog keeps the previous list.
        /// </summary>
        private void PopulateLhsGrid(string type)
        {
            try
            {
                Application.UseWaitCursor = true;
                MoeGroup2[] groups;
                using (var facade = new ASMMoe())
                {
                    using (var dialog = new ServiceCallForm("Retrieving " + type + "s", true))
                    {
                        var result = facade.BeginGetGroups2(UserProfile.Instance.Session, type, dialog.ServiceFinished, null);
                        if (dialog.ShowDialog(ParentForm, result) != DialogResult.OK)
                        {
                            facade.CancelAsync(null);
                            Application.UseWaitCursor = false;
                            return;
                        }
                        groups = facade.EndGetGroups2(result);
                    }
                }
                var selected_items = this.GetSelectedItems(type);

                gridLhs.SuspendLayout();

                uDataSourceGridLhs.Rows.Clear();
                foreach (var group in groups)
                {

                    var row = uDataSourceGridLhs.Rows.Add();
                    // Selected is pre-set from the server's marks so the grid shows what the last
                    // report used.
                    row["Selected"] = selected_items.Contains(group.UniqueName);
                    row["UniqueName"] = group.UniqueName;
                    row["Name"] = group.Name;
                    row["Domain"] = group.Domain;
                    row["Packages"] = group.Packages;
                    row["Applications"] = group.Applications;
                }
                gridLhs.ResumeLayout();
                Application.UseWaitCursor = false;
            }
            catch (Exception e)
            {
                Application.UseWaitCursor = false;
                e = WebServiceFactory.unwrap_and_log_exception(e);

                using (var dialog = new ThemedMessageBox(Resources.Error,
                            String.Format("An error occurred while populating {0}s.", type),
                            e.Message))
                {
                    dialog.ShowDialog(this);
                }

            }

        }

        /// <summary>
        /// The latest user request waiting while workerUsers is busy; each new request replaces it,
        /// so only the most recent one runs.
        /// </summary>
        private Pair<string, string> pendingUsers;

        /// <summary>
        /// A BackgroundWorker cannot be restarted while busy, so a request during a run is stored,
        /// the run is cancelled, and workerUsers_RunWorkerCompleted starts the stored request. A
        /// null group loads every user.
        /// </summary>
        private void PopulateUsers(string group, string group_type)
        {
            if (workerUsers.IsBusy)
            {
                pendingUsers = new Pair<string, string>(group, group_type);
                workerUsers.CancelAsync();
                return;
            }
            ShowLoading();
            workerUsers.RunWorkerAsync(new Pair<string, string>(group, group_type));
        }

        /// <summary>
        /// Appends rows without clearing; callers clear the right grid first. Users and computers
        /// share this grid, told apart by the Type column.
        /// </summary>
        private void PopulateUsersUI(HashSet<string> selected, IEnumerable<MoeUser> users)
        {
            gridRhs.SuspendLayout();

            foreach (var user in users)
            {
                var row = uDataSourceGridRhs.Rows.Add();
                row["UniqueName"] = user.UniqueName;
                row["Selected"] = selected.Contains(user.UniqueName);
                row["Name"] = user.Name;
                row["Domain"] = user.Domain;
                row["Type"] = "User";
                row["OU"] = user.Ou;
                row["Packages"] = user.Packages;
                row["Applications"] = user.Applications;
            }

            gridRhs.ResumeLayout();
        }

        /// <summary>
        /// Same queue-one-request rule as pendingUsers, for the computers worker.
        /// </summary>
        private Pair<string, string> pendingComputers;

        /// <summary>
        /// Mirrors PopulateUsers for computers; tree and group selection call both, so the two
        /// workers run side by side into the same grid.
        /// </summary>
        private void PopulateComputers(string group, string group_type)
        {
            if (workerComputers.IsBusy)
            {
                pendingComputers = new Pair<string, string>(group, group_type);
                workerComputers.CancelAsync();
                return;
            }
            ShowLoading();
            workerComputers.RunWorkerAsync(new Pair<string,string>(group, group_type));
        }

        private void PopulateComputersUI(HashSet<string> selected, IEnumerable<MoeComputer> computers)
        {
            gridRhs.SuspendLayout();

            foreach (var computer in computers)
            {
                var row = uDataSourceGridRhs.Rows.Add();
                row["UniqueName"] = computer.UniqueName;
                row["Selected"] = selected.Contains(computer.UniqueName);
                row["Name"] = computer.Name;
                row["Domain"] = computer.Domain;
                row["Type"] = "Computer";
                row["OU"] = computer.Ou;
                row["Packages"] = computer.Packages;
                row["Applications"] = computer.Applications;
            }

            gridRhs.ResumeLayout();

        }

        /// <summary>
        /// The pending requests are cleared before cancelling, so the completion handlers hide the
        /// indicator and do not start the queued run.
        /// </summary>
        private void lblCancel_Click(object sender, EventArgs e)
        {
            HideLoading();
            pendingComputers = null;
            pendingUsers = null;
            if (workerComputers.IsBusy)
            {
                workerComputers.CancelAsync();
            }
            if (workerUsers.IsBusy)
            {
                workerUsers.CancelAsync();
            }
        }
        private void HideLoading()
        {
            pictLoading.Visible = false;
            lblLoading.Visible = false;
            lblCancel.Visible = false;
        }

        /// <summary>
        /// Resets the Tag to null; the first progress report (-1) then stores the total count there
        /// for later page messages to read.
        /// </summary>
        private void ShowLoading()
        {
            pictLoading.Visible = true;
            lblLoading.Visible = true;
            lblLoading.Text = Resources.Loading___;
            lblLoading.Tag = null;
            lblCancel.Visible = true;
        }

        /// <summary>
        /// Runs off the UI thread: first sends the total count as a progress report with -1, then
        /// either one full fetch or a page loop, checking for cancellation after each step. For
        /// count 25000 the loop runs Ceiling(2.5) = 3 pages; percents are 40, 80, then 120 clamped
        /// to 100. A count of exactly 10000 is not above pageSize and takes the single call.
        /// </summary>
        private void workerComputers_DoWork(object sender, DoWorkEventArgs e)
        {
            var argument = (Pair<string,string>)e.Argument;
            var group = argument.first;
            var group_type = argument.second;
            using (var facade = new ASMMoe())
            {
                var count = facade.GetComputersCount(UserProfile.Instance.Session, group, group_type);
                // The -1 value tells ProgressChanged that UserState carries the count, not a page
                // of rows.
                workerComputers.ReportProgress(-1, count);
                
                if (workerComputers.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                MoeComputer[] computers;

                if (count > pageSize)
                {

                    for (int i = 1; i <= Math.Ceiling((double)count / (double)pageSize); i++)
                    {
                        // Page numbers start at 1 and each page is sent to the UI thread through
                        // ReportProgress rather than collected, so rows appear as they arrive.
                        computers = facade.GetComputersPaged(UserProfile.Instance.Session, group, group_type, pageSize, i);
                        int percent = (int)Math.Min((double)i * pageSize * 100 / (double)count, 100);
                        workerComputers.ReportProgress(percent, computers);
                        if (workerComputers.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    computers = facade.GetComputers(UserProfile.Instance.Session, group, group_type);
                    workerComputers.ReportProgress(100, computers);
                }
            }
            


        }

        /// <summary>
        /// Runs on the UI thread: the -1 report stores the total in lblLoading.Tag, and every other
        /// report adds a page of computers to the grid. Reports that arrive once cancellation is
        /// pending are dropped, so pages fetched after a cancel never reach the grid.
        /// </summary>
        private void workerComputers_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (workerComputers.CancellationPending)
            {
                return;
            }
            int status = e.ProgressPercentage;
            int total;
                                    
            if (status == -1)
            {
                total = (int) e.UserState;
                
                // lblLoading is shared by both workers, so whichever sends its count last sets
                // this Tag.
                lblLoading.Tag = total;
                lblLoading.Text = Resources.Loaded_0_;
            }
            else
            {

                MoeComputer[] computers = ((MoeComputer[])e.UserState);
                int count = (int)lblLoading.Tag;
                lblLoading.Text = String.Format(Resources.Loaded__0__, e.ProgressPercentage, count);
                        
                // The server's marks are fetched again for each page, behind their own dialog,
                // before the rows are added.
                HashSet<string> selected = this.GetSelectedItems("Computer");
                this.PopulateComputersUI(selected, computers);
            }
        }

        /// <summary>
        /// Hides the indicator whether the run ended, failed or was cancelled, then starts the
        /// request queued while it ran, if any.
        /// </summary>
        private void workerComputers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            HideLoading();
            if (pendingComputers != null)
            {
                var pending = pendingComputers;
                pendingComputers = null;
                ShowLoading();
                workerComputers.RunWorkerAsync(pending);
            }
        }

        /// <summary>
        /// Same count-then-page flow as workerComputers_DoWork, for users of the given group.
        /// </summary>
        private void workerUsers_DoWork(object sender, DoWorkEventArgs e)
        {
            var argument = (Pair<string, string>)e.Argument;
            var group = argument.first;
            var group_type = argument.second;

            using (var facade = new ASMMoe())
            {
                var count = facade.GetUsersCount(UserProfile.Instance.Session, group, group_type);
                workerUsers.ReportProgress(-1, count);

                if (workerUsers.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                MoeUser[] users;

                if (count > pageSize)
                {

                    for (int i = 1; i <= Math.Ceiling((double)count / (double)pageSize); i++)
                    {
                        users = facade.GetUsersPaged(UserProfile.Instance.Session, group, group_type, pageSize, i);
                        int percent = (int)Math.Min((double)i * pageSize * 100 / (double)count, 100);
                        workerUsers.ReportProgress(percent, users);
                        if (workerUsers.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    users = facade.GetUsers(UserProfile.Instance.Session, group, group_type);
                    workerUsers.ReportProgress(100, users);
                }
            }
        }

        /// <summary>
        /// UI-thread side of the users worker; the -1 report stores the total and other reports add
        /// a page of users, with reports after a cancel request ignored.
        /// </summary>
        private void workerUsers_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (workerUsers.CancellationPending)
            {
                return;
            }
            int status = e.ProgressPercentage;
            int total;

            if (status == -1)
            {
                total = (int) e.UserState;
                
                lblLoading.Tag = total;
                lblLoading.Text = Resources.Loaded_0_;
            }
            else
            {
                var users = ((MoeUser[])e.UserState);
                lblLoading.Text = String.Format(Resources.Loaded__0__, e.ProgressPercentage);

                HashSet<string> selected = this.GetSelectedItems("User");
                this.PopulateUsersUI(selected, users);
            }

         }

        /// <summary>
        /// Hides the indicator and starts any user request queued during the run.
        /// </summary>
        private void workerUsers_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            HideLoading();
            if (pendingUsers != null)
            {
                var pending = pendingUsers;
                pendingUsers = null;
                ShowLoading();
                workerUsers.RunWorkerAsync(pending);
            }
        }

        /// <summary>
        /// Rearranges the form for the checked item kind and reloads its data, after clearing the
        /// member grid. Tree and group kinds keep the split view with marks hidden on the right;
        /// users and computers move the right panel straight into panel1, hide the splitter, show
        /// the Selected column and load everything with a null group.
        /// </summary>
        private void ConfigureForm()
        {
            uDataSourceGridRhs.Rows.Clear();
            if (radOus.Checked)
            {
                pnlRhs.Parent = splitter.Panel2;
                splitter.Show();
                lblLhs.Text = "Organisation Units";
                tree.Show();
                gridLhs.Hide();
                lblRhs.Text = "Members";
                gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Hidden = true;
                gridRhs.Show();
                PopulateTree("AdSom");
            }
            else if (radSccmCollections.Checked)
            {
                pnlRhs.Parent = splitter.Panel2;
                splitter.Show();
                lblLhs.Text = "Sccm Collections";
                tree.Show();
                gridLhs.Hide();
                lblRhs.Text = "Members";
                gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Hidden = true;
                gridRhs.Show();
                PopulateTree("SccmCollection");
            }
            else if (radAdGroups.Checked)
            {
                pnlRhs.Parent = splitter.Panel2;
                splitter.Show();
                lblLhs.Text = "AD Groups";
                tree.Hide();
                gridLhs.Show();
                lblRhs.Text = "Members";
                gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Hidden = true;
                gridRhs.Show();
                PopulateLhsGrid("AdGroup");
            }
            else if (radUsers.Checked)
            {
                pnlRhs.Parent = panel1;
                splitter.Hide();
                lblRhs.Text = "Users";
                gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Hidden = false;
                gridRhs.Show();
                PopulateUsers(null, null);
            }
            else if (radComputers.Checked)
            {
                pnlRhs.Parent = panel1;
                splitter.Hide();
                lblRhs.Text = "Computers";
                gridRhs.DisplayLayout.Bands[0].Columns["Selected"].Hidden = false;
                gridRhs.Show();
                PopulateComputers(null, null);
            }
            

        }

        /// <summary>
        /// Loads computers and users for the selected OU or collection. Nodes without a Tag (the
        /// "All" root and synthetic domain nodes) only clear the grid.
        /// </summary>
        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                uDataSourceGridRhs.Rows.Clear();
                if (e.Node == null || e.Node.Tag == null)
                    return;
                string type = null;
                if (radOus.Checked)
                    type = "AdSom";
                else if (radSccmCollections.Checked)
                    type = "SccmCollection";
                if (string.IsNullOrEmpty(type))
                    return;
                this.PopulateComputers(e.Node.Tag.ToString(), type);
                this.PopulateUsers(e.Node.Tag.ToString(), type);
            }
            catch (Exception wee)
            {
                wee = WebServiceFactory.unwrap_and_log_exception(wee);

                using (var dialog = new ThemedMessageBox(Resources.Error, Resources.An_error_occurred_while_populating_application_data_,
                                                 wee.Message))
                {
                    dialog.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Loads computers and users of the newly active AD group row, keyed by its hidden
        /// UniqueName; a missing or negative-index row only clears the grid.
        /// </summary>
        private void gridLhs_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                uDataSourceGridRhs.Rows.Clear();
                if (gridLhs.ActiveRow == null || gridLhs.ActiveRow.Index < 0)
                    return;
                this.PopulateComputers(gridLhs.ActiveRow.Cells["UniqueName"].Value.ToString(), "AdGroup");
                this.PopulateUsers(gridLhs.ActiveRow.Cells["UniqueName"].Value.ToString(), "AdGroup");
            }
            catch (Exception wee)
            {
                wee = WebServiceFactory.unwrap_and_log_exception(wee);


                using (var dialog = new ThemedMessageBox(Resources.Error, Resources.An_error_occurred_while_populating_applications_,
                                                 wee.Message))
                {
                    dialog.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// CheckedChanged fires on the button being unchecked as well as the one being checked, so
        /// only the checked one reconfigures and the form reloads once per switch.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            var rad = sender as RadioButton;
            if (rad == null || !rad.Checked)
            {
                return;
            }
            this.ConfigureForm();
        }

        /// <summary>
        /// Walks the subtree depth-first, adding the string Tag of each checked node and descending
        /// whatever the node's own state. The return value is the last checked node in that order,
        /// or null.
        /// </summary>
        private TreeNode GetCheckedNodes(ref List<string> items, TreeNode node)
        {
            TreeNode chosenone = null;
            if (node.Checked)
            {
                chosenone = node;
                if (node.Tag is string)
                {
                    items.Add(node.Tag as string);
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                chosenone = (GetCheckedNodes(ref items, child) ?? chosenone);
            }
            return chosenone;
        }

        /// <summary>
        /// Requires an item kind before calling ShowReport with update_selection true, so the
        /// current marks and module are saved first.
        /// </summary>
        private void btnViewReport_Click(object sender, EventArgs e)
        {
            if (this.ReportType == BriveTor.ASM.Common.ReportType.None)
            {
                MessageBox.Show(Resources.Please_select_an_item_type_before_trying_to_view_a_report_,
                    Resources.Unable_to_show_report, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ShowReport(this.TopParent, this.ReportType, true);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.ConfigureForm();
        }

        /// <summary>
        /// Commits the row when the Selected check box changes so its Value already holds the new
        /// state for ShowReport and SelectAll, then raises SelectionChanged with an empty array for
        /// any cell change.
        /// </summary>
        private void grid_CellChange(object sender, CellEventArgs e)
        {
            var grid = sender as UltraGrid;
            if (grid == null)
            {
                return;
            }

            if (grid.ActiveCell != null && grid.ActiveCell.Column != null && grid.ActiveCell.Column.Key == "Selected")
            {
                grid.PerformAction(UltraGridAction.CommitRow);
                grid.ActiveCell.Row.Update();
            }

            if (this.SelectionChanged != null)
                this.SelectionChanged(new int[0]);
        }

        /// <summary>
        /// Sets or, when select is null, toggles each node in the subtree, children before parent;
        /// toggling flips each node on its own rather than copying the parent's new state.
        /// </summary>
        private void TreeSelectAll(TreeNode node, bool? select)
        {
            foreach (TreeNode child in node.Nodes)
            {
                this.TreeSelectAll(child, select);
            }
            node.Checked = select ?? !node.Checked;
        }
        /// <summary>
        /// Applies a mark, unmark or toggle (null) to the control that holds the marks for the
        /// checked kind. highlightedOnly limits grids to the rows of selected cells; a row with
        /// several selected cells is visited once per cell, which gives the same result for true
        /// and false. The tree branch does not look at highlightedOnly, so every node changes.
        /// </summary>
        private void SelectAll(bool? select, bool highlightedOnly = false)
        {
            UltraGrid grid = null;
            TreeView tree = null;
            if (radAdGroups.Checked)
            {
                grid = this.gridLhs;
            }
            else if (radComputers.Checked || radUsers.Checked)
            {
                grid = this.gridRhs;
            }
            else if (radOus.Checked || radSccmCollections.Checked)
            {
                tree = this.tree;
            }
            else
            {
                return;
            }
            if (grid != null)
            {
                grid.SuspendLayout();

                var rows = highlightedOnly
                    ? grid.Selected.Cells.OfType<UltraGridCell>().Select(c => c.Row)
                    : grid.Rows.OfType<UltraGridRow>();
                foreach (var row in rows)
                {
                    // With select null each row's own Selected value is flipped.
                    row.Cells["Selected"].Value = select ?? !(bool)row.Cells["Selected"].Value;
                }

                grid.ResumeLayout();
            }
            if (tree != null)
            {
                foreach (TreeNode node in tree.Nodes)
                {
                    this.TreeSelectAll(node, select);
                }
            }
        }

        /// <summary>
        /// Toggles every mark in the active grid or tree.
        /// </summary>
        public void InvertSelection()
        {
            this.SelectAll(null);

        }

        /// <summary>
        /// Marks only the highlighted rows in a grid; on a tree it marks every node.
        /// </summary>
        public void MarkSelection()
        {
            this.SelectAll(true, true);

        }

        public void UnmarkSelection()
        {
            this.SelectAll(false, true);
        }

        public void InvertMarked(bool fullSwitch)
        {
        }

        public void DeleteMarked()
        {
        }

        public event SelectionChangedHandler SelectionChanged;

        public void DeselectAll()
        {
            this.SelectAll(false);
        }

        public void SelectAll()
        {
            this.SelectAll(true);
        }
        /// <summary>
        /// Clears one node's state-image bits, which removes its check box; the node must already
        /// be in the tree so its handle exists. Any failure is swallowed, leaving the box visible.
        /// </summary>
        private void HideCheckBox(TreeView tvw, TreeNode node)
        {
            try
            {
                TVITEM tvi = new TVITEM();
                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                tvi.state = 0;
                SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Disables all five item-kind buttons so the user cannot change the type, for example
        /// after a caller sets ReportType.
        /// </summary>
        public void BlockSwitichingReportType()
        {
            this.radAdGroups.Enabled = false;
            this.radComputers.Enabled = false;
            this.radOus.Enabled = false;
            this.radSccmCollections.Enabled = false;
            this.radUsers.Enabled = false;
        }
    }
}
