using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Edits the SQL of a custom report algorithm, and hands it on with the algorithm's identifier when saved
    /// </summary>
    public class RuleSQLEditor : Form
    {
        /// <summary>
        /// Handlers receive the editor text as it was when Save was pressed, together with whatever
        /// RuleIdentifier the caller set before showing the form.
        /// </summary>
        public delegate void RuleImplementationProvided(string sqlscript, string ruleidentifier);

        public event RuleImplementationProvided OnRuleImplementationProvided;

        private readonly ScintillaNet.Scintilla sciSQL = new ScintillaNet.Scintilla();

        public RuleSQLEditor()
        {
            Text = "Algorithm Implementation";
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(760, 520);

            sciSQL.ConfigurationManager.Language = "mssql";
            sciSQL.Styles.Default.FontName = "Courier New";
            // Margin 0 is 30 pixels wide so line numbers are visible.
            sciSQL.NativeInterface.SetMarginWidthN(0, 30);
            sciSQL.Location = new Point(8, 8);
            sciSQL.Size = new Size(744, 472);
            sciSQL.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            var btnSave = new Button { Text = "Save", Location = new Point(596, 489), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnSave.Click += btnSave_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(677, 489), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { sciSQL, btnSave, btnCancel });
            // CancelButton lets Esc close the form with DialogResult.Cancel, and the provided
            // event is not raised.
            CancelButton = btnCancel;
        }

        public string SQLScript
        {
            get { return sciSQL.Text; }
            set { sciSQL.Text = value; }
        }

        /// <summary>
        /// The algorithm whose SQL this is
        /// </summary>
        public string RuleIdentifier { get; set; }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so ShowDialog returns OK. The event is raised only
            // from this handler, never on Cancel, and after the form has closed.
            DialogResult = DialogResult.OK;
            Close();
            if (OnRuleImplementationProvided != null)
            {
                OnRuleImplementationProvided(SQLScript, RuleIdentifier);
            }
        }
    }
}
