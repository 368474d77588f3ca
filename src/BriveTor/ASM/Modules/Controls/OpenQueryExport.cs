/*
 * Shows a checkable tree of rule modules, their groups and their rules, and exports the checked
 * rules to an XML file. InitialiseExportForm must be called first: it stores the three arrays and
 * builds the tree, keeping each source object in its node's Tag. Checking a node also checks its
 * children. Export turns the checked rules into ModuleItem, GroupItem and RuleItem objects, adding
 * action choices fetched for each module, and a save dialog's FileOk handler then writes them with
 * XmlSerializer. The three item classes at the end are the shape of that file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace BriveTor.ASM.Modules.Controls
{
    public partial class OpenQueryExport : Form
    {
        /// <summary>
        /// Replaced for each module node while items are collected, so it only holds the pack of
        /// the module being processed.
        /// </summary>
        private ActionInfoPack _actioninfopack;
        private RuleModule[] _allmodules;
        private RuleGroup[] _allgroups;
        private Rule[] _allrules;

        public OpenQueryExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the form is shown, because the constructor leaves the tree empty and the
        /// later handlers read the stored arrays through the node Tags.
        /// </summary>
        public void InitialiseExportForm(RuleModule[] allmodules, RuleGroup[] allgroups, Rule[] allrules)
        {
            _allmodules = allmodules;
            _allgroups = allgroups;
            _allrules = allrules;
            
            InitOpenQueryTree();
        }

        /// <summary>
        /// Three levels are built by matching fields: a group belongs to a module when its ModuleId
        /// equals the module's Id, and a rule belongs to a group when its GroupIdentifier equals
        /// the group's Identifier. Modules marked Stack, or not marked OpenQuery, are left out.
        /// </summary>
        private void InitOpenQueryTree()
        {
            tvOpenQuery.Nodes.Clear();

            foreach (RuleModule mod in _allmodules)
                if (mod.OpenQuery && !mod.Stack)
                {
                    TreeNode modnode = tvOpenQuery.Nodes.Add(mod.Identifier, mod.Name);
                    modnode.Tag = mod;

                    foreach (RuleGroup grp in _allgroups)
                        if (grp.ModuleId == mod.Id)
                        {
                            TreeNode grpnode = modnode.Nodes.Add(grp.Identifier, grp.Name);
                            grpnode.Tag = grp;

                            foreach (Rule rule in _allrules)
                                if (rule.GroupIdentifier == grp.Identifier)
                                {
                                    // Rule text shows identifier then name, for example "R12 Disk
                                    // space" for identifier R12 and name Disk space.
                                    TreeNode rulenode = grpnode.Nodes.Add(rule.Identifier, rule.Identifier + " " + rule.Name);
                                    rulenode.Tag = rule;
                                }
                        }
                }
        }


        /// <summary>
        /// Setting a child's Checked raises AfterCheck again for that child, so checking a module
        /// checks its groups and, in turn, every rule under them.
        /// </summary>
        private void tvOpenQuery_AfterCheck(object sender, TreeViewEventArgs e)
        {
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;


            // Any() asks only whether a third-level rule node exists, checked or not, so Export
            // stays enabled whenever the tree holds at least one rule.
            btnExport.Enabled =
                tvOpenQuery.Nodes.OfType<TreeNode>()
                    .SelectMany(n => n.Nodes.OfType<TreeNode>().SelectMany(nn => nn.Nodes.OfType<TreeNode>()))
                    .Any();
         

        }

        /// <summary>
        /// Only the Checked state of rule nodes decides what is exported; module and group checks
        /// matter only through the children they check.
        /// </summary>
        private List<ModuleItem> GetItemstoExport()
        {
            List<ModuleItem> items = new List<ModuleItem>();

            foreach (TreeNode modnode in tvOpenQuery.Nodes)
            {
                RuleModule mod = (RuleModule)modnode.Tag;
                    // Fetched with true as the last argument, marked by its comment as including
                    // all actions, and fetched even for modules with no checked rules.
                    _actioninfopack = ModuleFacade.GetActionInfoPack(null, mod.Identifier, true); //include all
                
                ModuleItem moditem = new ModuleItem() { Identifier = mod.Identifier, Name = mod.Name, Description = mod.Description, Product = mod.ProductName };

                foreach (TreeNode grpnode in modnode.Nodes)
                {
                    RuleGroup grp = (RuleGroup)grpnode.Tag;
                    GroupItem grpitem = new GroupItem() { Identifier = grp.Identifier, Name = grp.Name, Description = grp.Description,LinkedIdentifier = grp.LinkedIdentifier};
                    foreach (TreeNode rulenode in grpnode.Nodes)
                    {
                        Rule rule = (Rule)rulenode.Tag;
                        if (rulenode.Checked)
                        {
                            // RAG is turned into text with the invariant culture, so the file does
                            // not depend on the machine's number format.
                            RuleItem ruleitem = new RuleItem() { Name = rule.Name, Identifier = rule.Identifier, Manifestation = rule.Manifestation, Remediation = rule.Remediation, RAG = rule.RAG.ToString(CultureInfo.InvariantCulture), LinkedIdentifier = rule.LinkedIdentifier, Algorithm = rule.Algorithm };
                            // There is no break, so when several choices name the same rule, the
                            // last one in Chosen sets both action identifiers.
                            foreach (ActionChoice action in _actioninfopack.Chosen)
                                if (action.RuleIdentifier == rule.Identifier)
                                {
                                    ruleitem.ActionIdentifier = action.ActionIdentifier;
                                    ruleitem.SubActionIdentifier = action.SubActionIdentifier;
                                }

                            grpitem.Rules.Add(ruleitem);
                        }
                    }

                    // Groups with no checked rules are dropped, and a module with no remaining
                    // groups is dropped at the next check.
                    if (grpitem.Rules.Count > 0)
                        moditem.Groups.Add(grpitem);
                }

                if (moditem.Groups.Count > 0)
                    items.Add(moditem);
            }

            return items;
        }

        /// <summary>
        /// Runs while the dialog is still open, after the user confirms a file name, and collects
        /// the items again from the current tree.
        /// </summary>
        private void savedialog_FileOk(object sender, CancelEventArgs e)
        {
            List<ModuleItem> exportitems = GetItemstoExport();

            SaveFileDialog savedialog = (SaveFileDialog)sender;

            if (savedialog.FileName != null && savedialog.FileName.Trim() != "")
            {
                string filepath = savedialog.FileName;
                // The comparison ignores case: "report" becomes "report.xml", "report.XML" stays
                // as it is, and "report.txt" becomes "report.txt.xml".
                if (Path.GetExtension(filepath).ToUpper() != ".XML") filepath += ".xml";

                if (SerialiseandSave(filepath, exportitems))
                    MessageBox.Show(BriveTor.ASM.Properties.Resources.OpenQueryExport_savedialog_FileOk_Your_selected_Custom_Reports_were_successfully_saved_to_ + savedialog.FileName, BriveTor.ASM.Properties.Resources.OpenQueryExport_savedialog_FileOk_Export_Successful, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Closes the form whether or not saving succeeded; a failure has already been
                // shown by SerialiseandSave.
                this.Close();
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            List<ModuleItem> exportitems = GetItemstoExport();

            if (exportitems.Count == 0)
            {
                MessageBox.Show(BriveTor.ASM.Properties.Resources.OpenQueryExport_btnExport_Click_Please_select_some_rules_to_export_, BriveTor.ASM.Properties.Resources.OpenQueryExport_btnExport_Click_No_items_selected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // All of the writing happens in the FileOk handler attached here, not after ShowDialog
            // returns.
            SaveFileDialog savedialog = new SaveFileDialog();
            savedialog.FileOk += new CancelEventHandler(savedialog_FileOk);
            savedialog.Filter = BriveTor.ASM.Properties.Resources.OpenQueryExport_btnExport_Click_Custom_Report_Exports____xml____xml;
            savedialog.FileName = "CustomReportExport.xml";
            savedialog.ShowDialog(this);
        }

        private bool SerialiseandSave(string filepath, List<ModuleItem> exportitems)
        {
            try
            {
                // CreateNew throws when the file already exists, so any existing file is deleted
                // first.
                if (File.Exists(filepath)) File.Delete(filepath);

                var storeStream = System.IO.File.Open(filepath, FileMode.CreateNew);
                // XmlSerializer writes the public fields of the item classes, using their names as
                // element names.
                var serializer = new XmlSerializer(typeof(List<ModuleItem>));

                serializer.Serialize(storeStream, exportitems);

                storeStream.Close();

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(BriveTor.ASM.Properties.Resources.OpenQueryExport_SerialiseandSave_There_was_a_problem_exporting_the_custom_reports__ + ex.Message, BriveTor.ASM.Properties.Resources.OpenQueryExport_SerialiseandSave_Export_Problem, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }

    /// <summary>
    /// One exported rule; the action identifiers stay null when no action choice matches the rule.
    /// </summary>
    [Serializable]
    public class RuleItem
    {
        public string Identifier;
        public string ActionIdentifier;
        public string SubActionIdentifier;
        public string Name;
        public string Manifestation;
        public string Remediation;
        public string RAG;
        public string LinkedIdentifier;
        public string Algorithm;
    }

    [Serializable]
    public class GroupItem
    {
        public string Identifier;
        public string Name;
        public string Description;
        public string LinkedIdentifier;
        /// <summary>
        /// Created with the object so that Add always works and an empty group still writes an
        /// empty list.
        /// </summary>
        public List<RuleItem> Rules = new List<RuleItem>();
    }

    [Serializable]
    public class ModuleItem
    {
        public string Identifier;
        public string Name;
        public string Description;
        public string Product;
        public List<GroupItem> Groups = new List<GroupItem>();
    }


    
}
