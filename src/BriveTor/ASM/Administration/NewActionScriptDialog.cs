using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// A task script is named after the Forward Path outcome it runs for: the outcome is picked from the
    /// outcomes the scenario scripts give (OutcomeList), or from all the outcomes they name (ExtensiveOutcomeList)
    /// </summary>
    public class NewActionScriptDialog : NewScriptDialog
    {
        private readonly ComboBox cmbOutcome = new ComboBox();
        private readonly CheckBox chkAllOutcomes = new CheckBox();

        public NewActionScriptDialog()
        {
            Text = "Forward Path Task Script";
            OutcomeList = new List<string>();
            ExtensiveOutcomeList = new List<string>();

            // The outcome box takes the name box's place, and ScriptName reads the outcome
            // instead.
            txtName.Visible = false;
            lblName.Text = "Outcome:";
            cmbOutcome.Location = new Point(8, 28);
            cmbOutcome.Size = new Size(260, 21);
            chkAllOutcomes.Text = "Show all outcomes";
            chkAllOutcomes.Location = new Point(280, 28);
            chkAllOutcomes.Size = new Size(132, 20);
            chkAllOutcomes.CheckedChanged += (sender, e) => FillOutcomes();
            Controls.Add(cmbOutcome);
            Controls.Add(chkAllOutcomes);
            // Filled on Load, so lists assigned after construction but before the dialog is shown
            // are included.
            Load += (sender, e) => FillOutcomes();
        }

        /// <summary>
        /// The outcomes the scenario scripts give
        /// </summary>
        public List<string> OutcomeList { get; set; }

        /// <summary>
        /// Every outcome the scenario scripts name
        /// </summary>
        public List<string> ExtensiveOutcomeList { get; set; }

        public override string ScriptName
        {
            get { return cmbOutcome.Text.Trim(); }
            set { cmbOutcome.Text = value; }
        }

        private void FillOutcomes()
        {
            // The current text is kept across refills, so it can be an outcome that is not in the
            // list.
            string outcome = cmbOutcome.Text;
            cmbOutcome.Items.Clear();
            IEnumerable<string> outcomes = chkAllOutcomes.Checked ? OutcomeList.Concat(ExtensiveOutcomeList) : OutcomeList;
            // Duplicates across both lists appear once, in the default string order.
            cmbOutcome.Items.AddRange(outcomes.Distinct().OrderBy(o => o).Cast<object>().ToArray());
            cmbOutcome.Text = outcome;
        }
    }
}
