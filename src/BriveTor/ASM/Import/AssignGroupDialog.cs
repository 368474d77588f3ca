using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Lets the user choose the application groups a file is put in when it is imported.
    /// </summary>
    internal class AssignGroupDialog : Form
    {
        private Label lblApplication;
        private GroupSelectionControl groupSelection;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Set to true once RefreshGroups has loaded the group list.
        /// </summary>
        private bool groupsLoaded;

        public AssignGroupDialog()
        {
            InitializeComponent();
        }

        public string ApplicationName
        {
            get { return lblApplication.Text; }
            set { lblApplication.Text = value; }
        }

        public string SelectedGroupText
        {
            get { return groupSelection.SelectedText; }
            set { groupSelection.SelectedText = value; }
        }

        public List<int> SelectedGroupIds
        {
            // Returns a copy, so callers cannot change the control's own list.
            get { return new List<int>(groupSelection.SelectedGroupIDs); }
            set
            {
                // Groups are loaded before the first id assignment. The selected text is saved and
                // restored around that reload.
                if (!groupsLoaded)
                {
                    string text = groupSelection.SelectedText;
                    RefreshGroups();
                    groupSelection.SelectedText = text;
                }
                // A null value clears the selection.
                groupSelection.SelectedGroupIDs = value ?? new List<int>();
            }
        }

        /// <summary>
        /// Loads the groups afresh (after groups were added or removed elsewhere).
        /// </summary>
        public void RefreshGroups()
        {
            groupSelection.PopulateAllGroups(false, false);
            groupsLoaded = true;
        }

        private void InitializeComponent()
        {
            this.lblApplication = new Label();
            this.groupSelection = new GroupSelectionControl(true, false);
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblApplication.AutoEllipsis = true;
            this.lblApplication.Location = new Point(12, 12);
            this.lblApplication.Size = new Size(360, 20);

            this.groupSelection.Location = new Point(12, 36);
            this.groupSelection.Size = new Size(360, 24);

            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(216, 72);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 72);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 106);
            this.Controls.Add(this.lblApplication);
            this.Controls.Add(this.groupSelection);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Assign Groups";
            this.ResumeLayout(false);
        }
    }
}
