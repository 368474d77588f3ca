using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// The name and description of a new Forward Path scenario script, or of the current one (EditMode)
    /// </summary>
    public class NewScriptDialog : Form
    {
        /// <summary>
        /// Editmode passes EditMode on, so a handler can tell an edit of the current script from a
        /// new one.
        /// </summary>
        public delegate void ScriptNameProvided(string ScriptName, string Description, bool Editmode);

        public event ScriptNameProvided OnScriptNameProvided;

        protected readonly Label lblName = new Label();
        protected readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox();
        private readonly Button btnOk = new Button();

        public NewScriptDialog()
        {
            Text = "Forward Path Scenario";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 200);

            lblName.Text = "Name:";
            lblName.Location = new Point(8, 10);
            lblName.Size = new Size(404, 16);
            txtName.Location = new Point(8, 28);
            txtName.Size = new Size(404, 20);
            var lblDescription = new Label { Text = "Description:", Location = new Point(8, 56), Size = new Size(404, 16) };
            txtDescription.Location = new Point(8, 74);
            txtDescription.Size = new Size(404, 84);
            txtDescription.Multiline = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            btnOk.Text = "OK";
            btnOk.Location = new Point(256, 168);
            btnOk.Size = new Size(75, 23);
            btnOk.Click += btnOk_Click;
            // Cancel closes through its DialogResult and never raises OnScriptNameProvided.
            var btnCancel = new Button { Text = "Cancel", Location = new Point(337, 168), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblName, txtName, lblDescription, txtDescription, btnOk, btnCancel });
            // Enter goes through btnOk_Click and its name check; Escape cancels.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public bool EditMode { get; set; }

        public virtual string ScriptName
        {
            // Virtual so a subclass can take the name from another control; the base check applies
            // to the trimmed value.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        public string ScriptDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only name keeps the dialog open and raises no event.
            if (string.IsNullOrEmpty(ScriptName))
            {
                MessageBox.Show(this, "Please give the script a name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // DialogResult is OK before handlers run, and they run after Close has been called.
            DialogResult = DialogResult.OK;
            Close();
            if (OnScriptNameProvided != null)
            {
                OnScriptNameProvided(ScriptName, ScriptDescription, EditMode);
            }
        }
    }
}
