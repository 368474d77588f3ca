using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// The identifier, name and description of a new group of a custom report, or of an existing
    /// group (EditMode), whose identifier then stays as it is
    /// </summary>
    public class NewGroupForm : Form
    {
        public delegate void GroupDetailsProvided(int module_id, string identifier, string name, string description);
        /// <summary>
        /// rule_group_id is passed only for an existing group, taken from RuleGroupID.
        /// </summary>
        public delegate void GroupDetailsUpdated(int rule_group_id, int module_id, string identifier, string name, string description);

        public event GroupDetailsProvided OnGroupDetailsProvided;
        public event GroupDetailsUpdated OnGroupDetailsUpdated;

        private readonly int _moduleId;
        private bool _editMode;
        private readonly TextBox txtIdentifier = new TextBox();
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox();

        public NewGroupForm(int module_id)
        {
            _moduleId = module_id;

            Text = "New Group";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 246);

            var lblIdentifier = new Label { Text = "Identifier:", Location = new Point(8, 10), Size = new Size(404, 16) };
            txtIdentifier.Location = new Point(8, 28);
            txtIdentifier.Size = new Size(200, 20);
            var lblName = new Label { Text = "Name:", Location = new Point(8, 56), Size = new Size(404, 16) };
            txtName.Location = new Point(8, 74);
            txtName.Size = new Size(404, 20);
            var lblDescription = new Label { Text = "Description:", Location = new Point(8, 102), Size = new Size(404, 16) };
            txtDescription.Location = new Point(8, 120);
            txtDescription.Size = new Size(404, 84);
            txtDescription.Multiline = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            var btnOk = new Button { Text = "OK", Location = new Point(256, 214), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(337, 214), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblIdentifier, txtIdentifier, lblName, txtName, lblDescription, txtDescription, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Only the identifier is locked; name and description stay editable. GroupIdentifier's
        /// setter still writes the box, so the caller can fill it before or after.
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                _editMode = value;
                txtIdentifier.ReadOnly = value;
            }
        }

        /// <summary>
        /// Read only in EditMode, when it goes out with OnGroupDetailsUpdated; a new group never
        /// uses it.
        /// </summary>
        public int RuleGroupID { get; set; }

        public string GroupIdentifier
        {
            get { return txtIdentifier.Text.Trim(); }
            set { txtIdentifier.Text = value; }
        }

        public string GroupName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        public string GroupDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// Identifier and name are trimmed before the empty check, so whitespace alone is refused.
        /// The description isn't checked and goes on untrimmed.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (GroupIdentifier.Length == 0 || GroupName.Length == 0)
            {
                MessageBox.Show(this, "Please enter an identifier and a name for the group.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The dialog is closed before the event is raised, so a handler never finds it still
            // open; the values are read from the text boxes after Close.
            DialogResult = DialogResult.OK;
            Close();
            // Exactly one of the two events is raised, chosen by EditMode, and none if no handler
            // is attached.
            if (EditMode)
            {
                if (OnGroupDetailsUpdated != null)
                {
                    OnGroupDetailsUpdated(RuleGroupID, _moduleId, GroupIdentifier, GroupName, GroupDescription);
                }
            }
            else if (OnGroupDetailsProvided != null)
            {
                OnGroupDetailsProvided(_moduleId, GroupIdentifier, GroupName, GroupDescription);
            }
        }
    }
}
