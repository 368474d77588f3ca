using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Shows what a custom reports export file (OpenQueryExport's list of ModuleItem) holds, lets the
    /// user tick what to import and hands it on: whole custom reports (Module mode), groups into the
    /// selected custom report (Group mode) or algorithms into the selected group (Rule mode)
    /// </summary>
    public class OpenQueryImport : Form
    {
        /// <summary>
        /// The mode sets the tree's depth: Module lists report, group, algorithm; Group lists
        /// group, algorithm; Rule lists algorithms only.
        /// </summary>
        public enum ImportMode
        {
            Module,
            Group,
            Rule
        }

        public delegate void ImportModule(List<ModuleItem> importedmoduleitems);
        public delegate void ImportIntoModule(int moduleid, List<GroupItem> importedgroupitems);
        public delegate void ImportIntoGroup(int groupid, List<RuleItem> importedruleitems);

        public event ImportModule OnImportModule;
        public event ImportIntoModule OnImportIntoModule;
        public event ImportIntoGroup OnImportIntoGroup;

        private readonly TreeView tvImport = new TreeView();
        private readonly Button btnImport = new Button();

        public OpenQueryImport()
        {
            Text = "Import Custom Reports";
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(384, 461);

            var lblImport = new Label { Text = "Select what to import:", Location = new Point(12, 9), Size = new Size(360, 20) };
            tvImport.CheckBoxes = true;
            tvImport.Location = new Point(12, 32);
            tvImport.Size = new Size(360, 384);
            tvImport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tvImport.AfterCheck += tvImport_AfterCheck;
            btnImport.Text = "Import";
            btnImport.Location = new Point(216, 426);
            btnImport.Size = new Size(75, 23);
            btnImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnImport.Enabled = false;
            btnImport.Click += btnImport_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(297, 426), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblImport, tvImport, btnImport, btnCancel });
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Must be set before InitialiseFromExportFile and left unchanged after, since
        /// btnImport_Click casts each top-level Tag to the type this mode put there.
        /// </summary>
        public ImportMode OQImportMode { get; set; }

        /// <summary>
        /// The custom report the groups are imported into (Group mode)
        /// </summary>
        public int SelectedModuleID { get; set; }

        /// <summary>
        /// The group the algorithms are imported into (Rule mode)
        /// </summary>
        public int SelectedGroupID { get; set; }

        /// <summary>
        /// Reads the export file and lists its custom reports, groups or algorithms (as the mode says) to tick
        /// </summary>
        public void InitialiseFromExportFile(string filepath)
        {
            // The file must hold an XML-serialized List<ModuleItem>; a missing or unreadable file,
            // or other content, throws to the caller.
            List<ModuleItem> modules;
            using (var stream = File.OpenRead(filepath))
            {
                modules = (List<ModuleItem>)new XmlSerializer(typeof(List<ModuleItem>)).Deserialize(stream);
            }

            tvImport.Nodes.Clear();
            foreach (ModuleItem module in modules)
            {
                // Outside Module mode the reports get no node, so groups from every report sit
                // together at the top level. In Rule mode the groups get none either, so all
                // algorithms sit at the top.
                TreeNodeCollection groupNodes = tvImport.Nodes;
                if (OQImportMode == ImportMode.Module)
                {
                    groupNodes = AddNode(tvImport.Nodes, module.Name, module).Nodes;
                }
                foreach (GroupItem group in module.Groups)
                {
                    TreeNodeCollection ruleNodes = tvImport.Nodes;
                    if (OQImportMode != ImportMode.Rule)
                    {
                        ruleNodes = AddNode(groupNodes, group.Name, group).Nodes;
                    }
                    foreach (RuleItem rule in group.Rules)
                    {
                        AddNode(ruleNodes, rule.Identifier + " " + rule.Name, rule);
                    }
                }
            }
            tvImport.ExpandAll();
        }

        private static TreeNode AddNode(TreeNodeCollection nodes, string text, object item)
        {
            TreeNode node = nodes.Add(text);
            node.Tag = item;
            return node;
        }

        /// <summary>
        /// Setting each child raises AfterCheck again, so a tick or untick runs down the whole
        /// subtree. Unticking a child leaves its parent as it is.
        /// </summary>
        private void tvImport_AfterCheck(object sender, TreeViewEventArgs e)
        {
            foreach (TreeNode child in e.Node.Nodes)
            {
                child.Checked = e.Node.Checked;
            }
            // Import stays enabled while anything anywhere is ticked.
            btnImport.Enabled = CheckedNodes(tvImport.Nodes).Any();
        }

        /// <summary>
        /// The nodes ticked, or holding a ticked node
        /// </summary>
        private static IEnumerable<TreeNode> CheckedNodes(TreeNodeCollection nodes)
        {
            // A parent left unticked still counts once something below it is ticked, so ticking
            // one algorithm brings in its group and report.
            return nodes.Cast<TreeNode>().Where(node => node.Checked || CheckedNodes(node.Nodes).Any());
        }

        /// <summary>
        /// A copy holding only the chosen algorithms, with just these fields carried over; the item
        /// read from the file keeps all its algorithms.
        /// </summary>
        private static GroupItem CheckedGroup(TreeNode node)
        {
            var group = (GroupItem)node.Tag;
            return new GroupItem
            {
                Identifier = group.Identifier,
                Name = group.Name,
                Description = group.Description,
                LinkedIdentifier = group.LinkedIdentifier,
                Rules = CheckedNodes(node.Nodes).Select(rule => (RuleItem)rule.Tag).ToList()
            };
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Closed before handing on; the tree's nodes are still read after Close.
            DialogResult = DialogResult.OK;
            Close();
            switch (OQImportMode)
            {
                case ImportMode.Module:
                    if (OnImportModule != null)
                    {
                        // Each chosen report is copied with only its chosen groups, each holding
                        // only its chosen algorithms. Ticking a report then unticking its two
                        // groups imports that report with an empty Groups list.
                        OnImportModule(CheckedNodes(tvImport.Nodes).Select(node =>
                        {
                            var module = (ModuleItem)node.Tag;
                            return new ModuleItem
                            {
                                Identifier = module.Identifier,
                                Name = module.Name,
                                Description = module.Description,
                                Product = module.Product,
                                Groups = CheckedNodes(node.Nodes).Select(CheckedGroup).ToList()
                            };
                        }).ToList());
                    }
                    break;
                case ImportMode.Group:
                    if (OnImportIntoModule != null)
                    {
                        // SelectedModuleID and SelectedGroupID are passed on as the caller set
                        // them; nothing here checks them.
                        OnImportIntoModule(SelectedModuleID, CheckedNodes(tvImport.Nodes).Select(CheckedGroup).ToList());
                    }
                    break;
                case ImportMode.Rule:
                    if (OnImportIntoGroup != null)
                    {
                        OnImportIntoGroup(SelectedGroupID, CheckedNodes(tvImport.Nodes).Select(node => (RuleItem)node.Tag).ToList());
                    }
                    break;
            }
        }
    }
}
