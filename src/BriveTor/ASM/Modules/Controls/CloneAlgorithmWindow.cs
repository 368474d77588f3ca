using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Copies a custom report algorithm: the copy's name, identifier and group (of any custom report)
    /// are chosen, and its action as on the new rule wizard's action page (the original's action to begin with)
    /// </summary>
    public class CloneAlgorithmWindow : Form
    {
        /// <summary>
        /// The action identifiers are those chosen on the embedded action page when OK is pressed.
        /// </summary>
        public delegate void ClonedRuleProvided(Rule newrule, string actionidentifier, string subactionidentifier);

        public event ClonedRuleProvided OnClonedRuleProvided;

        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtIdentifier = new TextBox();
        private readonly ComboBox cmbGroup = new ComboBox();
        private readonly Panel pnlAction = new Panel();
        private NewAlgorithmPage5 _actionPage;
        private Rule _rule;

        public CloneAlgorithmWindow()
        {
            Text = "Copy Algorithm";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(533, 480);

            var lblName = new Label { Text = "Name of the copy:", Location = new Point(8, 10), Size = new Size(517, 16) };
            txtName.Location = new Point(8, 28);
            txtName.Size = new Size(517, 20);
            var lblIdentifier = new Label { Text = "Identifier of the copy:", Location = new Point(8, 56), Size = new Size(517, 16) };
            txtIdentifier.Location = new Point(8, 74);
            txtIdentifier.Size = new Size(200, 20);
            var lblGroup = new Label { Text = "Copy into the group:", Location = new Point(8, 102), Size = new Size(517, 16) };
            cmbGroup.Location = new Point(8, 120);
            cmbGroup.Size = new Size(517, 21);
            cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            pnlAction.Location = new Point(8, 148);
            pnlAction.Size = new Size(517, 290);
            var btnOk = new Button { Text = "OK", Location = new Point(369, 448), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(450, 448), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblName, txtName, lblIdentifier, txtIdentifier, lblGroup, cmbGroup, pnlAction, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Lists the groups of the custom reports to copy into (the original's group chosen), and shows the original's action
        /// </summary>
        public void Initialise(RuleModule[] modules, RuleGroup[] groups, string name, string identifier, string moduleidentifier, string ruleidentifier, Rule rule)
        {
            // Rule must not be null, because its group is compared below and its texts are copied
            // on OK.
            _rule = rule;
            txtName.Text = name;
            txtIdentifier.Text = identifier;

            // Cleared so that calling this again does not list the groups twice.
            cmbGroup.Items.Clear();
            // Only custom report modules (OpenQuery) are offered, and each group is matched to its
            // module by ModuleId. If the original's group is not among them, nothing is selected
            // and OK refuses until a group is chosen.
            foreach (RuleModule module in modules.Where(m => m.OpenQuery))
            {
                foreach (RuleGroup group in groups.Where(g => g.ModuleId == module.Id))
                {
                    int index = cmbGroup.Items.Add(new GroupChoice(module, group));
                    if (group.Id == rule.RuleGroupID)
                    {
                        cmbGroup.SelectedIndex = index;
                    }
                }
            }

            // The page starts on the action of the existing rule, so the original's action is the
            // default.
            _actionPage = new NewAlgorithmPage5(moduleidentifier) { Dock = DockStyle.Fill, ExistingRuleIdentifier = ruleidentifier };
            pnlAction.Controls.Add(_actionPage);
        }

        /// <summary>
        /// The RAG the server takes for a custom report algorithm, from the rule's RAG value (0, 5 or 10)
        /// </summary>
        public static RuleRag OpenQueryRAG(int rag)
        {
            // Thresholds: 10 and above is Red, 5 to 9 is Amber, anything lower (negative values
            // too) is Green. For example, 7 gives Amber.
            return rag >= 10 ? RuleRag.Red : rag >= 5 ? RuleRag.Amber : RuleRag.Green;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var choice = cmbGroup.SelectedItem as GroupChoice;
            // Blank or whitespace-only entries are refused and the window stays open.
            if (txtName.Text.Trim().Length == 0 || txtIdentifier.Text.Trim().Length == 0 || choice == null)
            {
                MessageBox.Show(this, "Please enter a name and an identifier, and choose a group.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Only the name, identifier and group come from this window. The other texts are
            // copied from the original, and OpenQuery is forced on so the copy is always a custom
            // report.
            var copy = new Rule
            {
                Name = txtName.Text.Trim(),
                Identifier = txtIdentifier.Text.Trim(),
                RuleGroupID = choice.Group.Id,
                Description = _rule.Description,
                Manifestation = _rule.Manifestation,
                Remediation = _rule.Remediation,
                TestPlan = _rule.TestPlan,
                Algorithm = _rule.Algorithm,
                LinkedIdentifier = _rule.LinkedIdentifier,
                RAG = _rule.RAG,
                OpenQueryRAG = OpenQueryRAG(_rule.RAG),
                OpenQuery = true
            };

            // The result is set before the event is raised, so handlers run with the dialog
            // already marked OK. With no subscriber, the copy is dropped.
            DialogResult = DialogResult.OK;
            Close();
            if (OnClonedRuleProvided != null)
            {
                OnClonedRuleProvided(copy, _actionPage.SelectedActionIdentifier, _actionPage.SelectedSubActionIdentifier);
            }
        }

        /// <summary>
        /// Pairs a group with its module so the list can show "Module : Group".
        /// </summary>
        private class GroupChoice
        {
            public GroupChoice(RuleModule module, RuleGroup group)
            {
                Module = module;
                Group = group;
            }

            public RuleModule Module { get; private set; }
            public RuleGroup Group { get; private set; }

            public override string ToString()
            {
                return Module.Name + " : " + Group.Name;
            }
        }
    }
}
