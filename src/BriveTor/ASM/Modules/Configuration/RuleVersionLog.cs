using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Configuration
{
    /// <summary>
    /// Shows a rule's algorithm over its version log (the changes made to the rule, one row each)
    /// </summary>
    internal class RuleVersionLog : Form
    {
        private readonly TextBox txtAlgorithm = new TextBox();
        private readonly DataGridView gridLog = new DataGridView();

        public RuleVersionLog()
        {
            Text = "Rule Version Log";
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            txtAlgorithm.Multiline = true;
            txtAlgorithm.ReadOnly = true;
            txtAlgorithm.ScrollBars = ScrollBars.Both;
            txtAlgorithm.Dock = DockStyle.Top;
            txtAlgorithm.Height = 160;

            gridLog.Dock = DockStyle.Fill;
            gridLog.ReadOnly = true;
            gridLog.AllowUserToAddRows = false;
            gridLog.AllowUserToDeleteRows = false;
            gridLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            // Docking is laid out from the last control added, so the text box takes its 160
            // pixels at the top first and the grid fills what is left; adding them the other way
            // round lets the grid cover the whole form.
            Controls.Add(gridLog);
            Controls.Add(txtAlgorithm);
        }

        /// <summary>
        /// Shows the rule's algorithm and version log
        /// </summary>
        public DialogResult ShowDialog(string algorithm, DataTable log)
        {
            // Both values are set before the modal loop starts, because ShowDialog blocks until
            // the form closes.
            txtAlgorithm.Text = algorithm;
            gridLog.DataSource = log;
            return ShowDialog();
        }
    }
}
