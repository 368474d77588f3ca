using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Settings.Application_Attributes
{
    /// <summary>
    /// Edits an application attribute of the settings: its name (not of a system or locked attribute) and
    /// where it is shown. OK keeps the changes in the attribute; the settings save it.
    /// </summary>
    public class AttributeEdit : Form
    {
        private readonly SingleAttribute _attribute;

        public AttributeEdit(SingleAttribute attribute)
        {
            InitializeComponent();
            _attribute = attribute;
            tbName.Text = attribute.Name;
            // A system or locked attribute keeps its name. The box is disabled, and OK writes back
            // the same text, trimmed.
            tbName.Enabled = !attribute.IsSystem && !attribute.Locked;
            cbApplicationList.Checked = attribute.ShowInApplist;
            cbOverview.Checked = attribute.ShowInOverview;
            // A report-dependent (ModuleDependant) attribute is never shown in the application
            // list or overview, so those boxes are locked.
            cbApplicationList.Enabled = cbOverview.Enabled = !attribute.ModuleDependant;
            cbIssuesActions.Checked = attribute.ShowInIssuesActions;
            cbRemediation.Checked = attribute.ShowInRemediation;
        }

        /// <summary>
        /// The attribute edited
        /// </summary>
        public SingleAttribute Attribute
        {
            get { return _attribute; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A blank name keeps the dialog open. Nothing is written to the attribute before this
            // check passes.
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                MessageBox.Show(this, "Enter the name of the attribute.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _attribute.Name = tbName.Text.Trim();
            // ModuleDependant overrides the boxes and forces both flags false.
            _attribute.ShowInApplist = !_attribute.ModuleDependant && cbApplicationList.Checked;
            _attribute.ShowInOverview = !_attribute.ModuleDependant && cbOverview.Checked;
            _attribute.ShowInIssuesActions = cbIssuesActions.Checked;
            _attribute.ShowInRemediation = cbRemediation.Checked;
            // The changes are already in the attribute passed in. A later Cancel does not undo
            // them.
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private Label lblName;
        private TextBox tbName;
        private CheckBox cbApplicationList;
        private CheckBox cbOverview;
        private CheckBox cbIssuesActions;
        private CheckBox cbRemediation;
        private Button btnOK;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.tbName = new TextBox();
            this.cbApplicationList = new CheckBox();
            this.cbOverview = new CheckBox();
            this.cbIssuesActions = new CheckBox();
            this.cbRemediation = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name";
            // 
            // tbName
            // 
            this.tbName.Location = new Point(80, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new Size(300, 20);
            // 
            // cbApplicationList
            // 
            this.cbApplicationList.AutoSize = true;
            this.cbApplicationList.Location = new Point(12, 44);
            this.cbApplicationList.Name = "cbApplicationList";
            this.cbApplicationList.Text = "Application selection screen";
            // 
            // cbOverview
            // 
            this.cbOverview.AutoSize = true;
            this.cbOverview.Location = new Point(12, 67);
            this.cbOverview.Name = "cbOverview";
            this.cbOverview.Text = "Report: Overview Summary";
            // 
            // cbIssuesActions
            // 
            this.cbIssuesActions.AutoSize = true;
            this.cbIssuesActions.Location = new Point(12, 90);
            this.cbIssuesActions.Name = "cbIssuesActions";
            this.cbIssuesActions.Text = "Reports: Application Actions and Issues";
            // 
            // cbRemediation
            // 
            this.cbRemediation.AutoSize = true;
            this.cbRemediation.Location = new Point(12, 113);
            this.cbRemediation.Name = "cbRemediation";
            this.cbRemediation.Text = "Reports: Remediation Actions and Remediation Issues";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(224, 146);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(305, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // AttributeEdit
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(394, 181);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.cbApplicationList);
            this.Controls.Add(this.cbOverview);
            this.Controls.Add(this.cbIssuesActions);
            this.Controls.Add(this.cbRemediation);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AttributeEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit attribute";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
