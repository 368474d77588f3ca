using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// Asks the name of a copy of a Forward Path script: one no existing script has
    /// </summary>
    public class DuplicateScenarioWindow : Form
    {
        /// <summary>
        /// Raised with the trimmed name, and only after the name has passed the check in
        /// btnOk_Click.
        /// </summary>
        public delegate void DuplicateNameProvided(string newname);

        public event DuplicateNameProvided OnDuplicateNameProvided;

        private readonly TextBox txtName = new TextBox();

        public DuplicateScenarioWindow()
        {
            Text = "Duplicate Script";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 96);
            // Starts empty, so the OK check still works when the caller never sets the list.
            ExistingItems = new List<ForwardPathItem>();

            var lblName = new Label { Text = "Name of the copy:", Location = new Point(8, 10), Size = new Size(404, 16) };
            txtName.Location = new Point(8, 30);
            txtName.Size = new Size(404, 20);
            var btnOk = new Button { Text = "OK", Location = new Point(256, 64), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(337, 64), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblName, txtName, btnOk, btnCancel });
            // Enter clicks OK, which validates first. Esc closes with DialogResult.Cancel and
            // raises no event.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public string DuplicateName
        {
            // Outer spaces are trimmed, so "  Main " is checked and passed on as "Main".
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// The scripts there are (the copy may not take their names)
        /// </summary>
        public List<ForwardPathItem> ExistingItems { get; set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // An empty name, or one an existing script has in any letter case, is refused and the
            // dialog stays open.
            if (DuplicateName.Length == 0 || ExistingItems.Any(item => string.Equals(item.Name, DuplicateName, StringComparison.InvariantCultureIgnoreCase)))
            {
                MessageBox.Show(this, "Please give the copy a name no other script has.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
            if (OnDuplicateNameProvided != null)
            {
                OnDuplicateNameProvided(DuplicateName);
            }
        }
    }
}
