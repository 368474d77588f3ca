using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// The name and description of a new custom report (a name none of the existing ones has), or
    /// of an existing one (EditMode) whose name stays as it is when ReadOnly
    /// </summary>
    public class NewModuleForm : Form
    {
        public delegate void ModuleDetailsProvided(string modulename, string moduledescription);
        public delegate void ModuleDetailsUpdated(int module_id, string modulename, string moduledescription);

        public event ModuleDetailsProvided OnModuleDetailsProvided;
        public event ModuleDetailsUpdated OnModuleDetailsUpdated;

        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox();

        /// <summary>
        /// Starts empty, so unless the caller fills it no name is refused as taken.
        /// </summary>
        public NewModuleForm()
        {
            Text = "New Custom Report";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 200);
            ExistingModuleNames = new List<string>();

            var lblName = new Label { Text = "Name:", Location = new Point(8, 10), Size = new Size(404, 16) };
            txtName.Location = new Point(8, 28);
            txtName.Size = new Size(404, 20);
            var lblDescription = new Label { Text = "Description:", Location = new Point(8, 56), Size = new Size(404, 16) };
            txtDescription.Location = new Point(8, 74);
            txtDescription.Size = new Size(404, 84);
            txtDescription.Multiline = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            var btnOk = new Button { Text = "OK", Location = new Point(256, 168), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(337, 168), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblName, txtName, lblDescription, txtDescription, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The names of the custom reports there are (a new one may not take them)
        /// </summary>
        public List<string> ExistingModuleNames { get; set; }

        public int ModuleID { get; set; }

        /// <summary>
        /// EditMode skips the taken-name check and raises OnModuleDetailsUpdated with ModuleID
        /// instead of OnModuleDetailsProvided. It doesn't lock the name; ReadOnly does that
        /// separately.
        /// </summary>
        public bool EditMode { get; set; }

        /// <summary>
        /// The name can't be changed
        /// </summary>
        public bool ReadOnly
        {
            get { return txtName.ReadOnly; }
            set { txtName.ReadOnly = value; }
        }

        public string ModuleName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        public string ModuleDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// The name is trimmed before both checks, so whitespace alone is refused; the description
        /// isn't checked or trimmed.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ModuleName.Length == 0)
            {
                MessageBox.Show(this, "Please enter a name for the Custom Report.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The match ignores case and culture, so "Sales" clashes with "SALES". The stored
            // names aren't trimmed, so " Sales" in the list doesn't clash with a typed "Sales".
            if (!EditMode && ExistingModuleNames.Any(name => string.Equals(name, ModuleName, StringComparison.InvariantCultureIgnoreCase)))
            {
                MessageBox.Show(this, "You already have a Custom Report named '" + ModuleName + "'. Please use a different name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Closed before the event, as in NewGroupForm; the values are read from the boxes
            // after Close.
            DialogResult = DialogResult.OK;
            Close();
            if (EditMode)
            {
                if (OnModuleDetailsUpdated != null)
                {
                    OnModuleDetailsUpdated(ModuleID, ModuleName, ModuleDescription);
                }
            }
            else if (OnModuleDetailsProvided != null)
            {
                OnModuleDetailsProvided(ModuleName, ModuleDescription);
            }
        }
    }
}
