/*
 * Shows a form where the user picks an outcome from a drop-down and enters a description, then
 * passes both, with the edit-mode flag, to subscribers of OnScriptNameProvided. Setting
 * OutcomeList fills the drop-down. Checking the not-listed box switches the drop-down to
 * ExtensiveOutcomeList, and clearing the box switches it back. OK, or Enter in the description,
 * raises the event and then closes the form. Cancel closes it without raising the event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using System.Collections.Generic;

namespace BriveTor.ASM.Administration.Controls
{
    public class NewActionScriptDialog : System.Windows.Forms.Form
	{
        public delegate void ScriptNameProvided(string ScriptName, string Description, bool Editmode);
        /// <summary>
        /// Backing delegate for the event. It stays null until a handler is added, which is why
        /// every call site checks it before invoking.
        /// </summary>
        private ScriptNameProvided wb;
        public event ScriptNameProvided OnScriptNameProvided
        {
            add { wb += value; }
            remove { wb -= value; }
        }

        #region Local Variables

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button tbtnClose;
        private System.Windows.Forms.Label lblScriptname;
		private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbOutcomes;
        private CheckBox chkOutcomenotlisted;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Passed unchanged as the third event argument and not read anywhere else in the dialog.
        /// </summary>
        private bool _editmode = false;
        private List<string> _outcomelist = new List<string>();
        private List<string> _extensiveoutcomelist = new List<string>();

        #endregion

        #region Properties

        public bool EditMode
        {
            get { return _editmode; }
            set { _editmode = value; }
        }

        public string ScriptDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        public List<string> OutcomeList
        {
            get { return _outcomelist; }
            set
            {
                // Replacing the list rebuilds the drop-down at once and selects its first entry.
                _outcomelist = value;
                PopulateCombo(false);
            }
        }

        public List<string> ExtensiveOutcomeList
        {
            get { return _extensiveoutcomelist; }
            set
            {
                // Only stored here. The drop-down shows it once the not-listed box is checked.
                _extensiveoutcomelist = value;
            }
        }

        #endregion

        #region Constructor

        public NewActionScriptDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            cmbOutcomes.Focus();
			txtDescription.KeyPress +=new KeyPressEventHandler(txtDescription_KeyPress);
		}
        #endregion

        #region Methods

        /// <summary>
        /// Clearing first keeps the two lists from mixing. With an empty list the drop-down ends up
        /// with no items and no selection.
        /// </summary>
        private void PopulateCombo(bool useextensiveoutcomelist)
        {
            cmbOutcomes.Items.Clear();
            if (useextensiveoutcomelist)
            {
                foreach (string outcome in _extensiveoutcomelist)
                    cmbOutcomes.Items.Add(outcome);

                if (cmbOutcomes.Items.Count > 0)
                    cmbOutcomes.SelectedIndex = 0;
            }
            else
            {
                foreach (string outcome in _outcomelist)
                    cmbOutcomes.Items.Add(outcome);

                if (cmbOutcomes.Items.Count > 0)
                    cmbOutcomes.SelectedIndex = 0;
            }
        }

        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by Enter. It raises the event with the
			// current values and closes the form, the same as OK.
			if (e.KeyChar == (char)13)
			{
				txtDescription.Focus();
                if (wb != null)
                    wb(cmbOutcomes.Text, txtDescription.Text, _editmode);

                Close();
			}
		}

        public string ScriptName
        {
            get { return cmbOutcomes.Text; }
            set { cmbOutcomes.Text = value; }
        }


		private void tbtnClose_Click(object sender, System.EventArgs e)
		{
            // Cancel raises no event and clears the drop-down text before closing.
            cmbOutcomes.Text = "";
			Close();
		}

        private void btnOk_Click(object sender, EventArgs e)
        {
            // An exception thrown by a subscriber is caught and shown in a themed message box.
            // Close is skipped in that case, so the dialog stays open.
            try
            {
                if (wb != null)
                    wb(cmbOutcomes.Text, txtDescription.Text, _editmode);

                Close();
            }
            catch (Exception error)
            {
                string strMethodName = new System.Diagnostics.StackFrame(0).GetMethod().Name;
                ThemedMessageBox thmes = new ThemedMessageBox("Error", strMethodName + " failed due to error:", error.Message);
                thmes.ShowDialog(this);
            }
        }

        /// <summary>
        /// Moves focus back to the outcome drop-down each time the form is activated.
        /// </summary>
        private void NewScriptDialog_Activated(object sender, EventArgs e)
        {
            cmbOutcomes.Focus();
        }

        private void chkOutcomenotlisted_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box loads the extensive list and tells the user. Unchecking it restores
            // the standard list. Either way the selection resets to the first entry.
            if (chkOutcomenotlisted.Checked)
            {
                this.PopulateCombo(true);
                MessageBox.Show("The list of associated outcomes has been refreshed. Your outcome should now be listed.", "Associated Outcomes Refreshed.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                this.PopulateCombo(false);
        }

        #endregion Methods

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// The component container is disposed only on an explicit Dispose, not when called
			// with disposing false.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblScriptname = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbtnClose = new System.Windows.Forms.Button();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbOutcomes = new System.Windows.Forms.ComboBox();
            this.chkOutcomenotlisted = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblScriptname
            // 
            this.lblScriptname.AutoSize = true;
            this.lblScriptname.ForeColor = System.Drawing.Color.Black;
            this.lblScriptname.Location = new System.Drawing.Point(9, 9);
            this.lblScriptname.Name = "lblScriptname";
            this.lblScriptname.Size = new System.Drawing.Size(105, 13);
            this.lblScriptname.TabIndex = 185;
            this.lblScriptname.Text = "Associated Outcome";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.Location = new System.Drawing.Point(168, 187);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // tbtnClose
            // 
            this.tbtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbtnClose.BackColor = System.Drawing.Color.Transparent;
            this.tbtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.tbtnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.tbtnClose.FlatAppearance.BorderSize = 0;
            this.tbtnClose.Location = new System.Drawing.Point(256, 187);
            this.tbtnClose.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.tbtnClose.Name = "tbtnClose";
            this.tbtnClose.Size = new System.Drawing.Size(75, 23);
            this.tbtnClose.TabIndex = 4;
            this.tbtnClose.Text = "Cancel";
            this.tbtnClose.UseVisualStyleBackColor = false;
            this.tbtnClose.Click += new System.EventHandler(this.tbtnClose_Click);
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.Location = new System.Drawing.Point(12, 109);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(316, 61);
            this.txtDescription.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(9, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 187;
            this.label1.Text = "Description";
            // 
            // cmbOutcomes
            // 
            this.cmbOutcomes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutcomes.FormattingEnabled = true;
            this.cmbOutcomes.Location = new System.Drawing.Point(12, 25);
            this.cmbOutcomes.Name = "cmbOutcomes";
            this.cmbOutcomes.Size = new System.Drawing.Size(316, 21);
            this.cmbOutcomes.TabIndex = 188;
            // 
            // chkOutcomenotlisted
            // 
            this.chkOutcomenotlisted.AutoSize = true;
            this.chkOutcomenotlisted.Location = new System.Drawing.Point(12, 62);
            this.chkOutcomenotlisted.Name = "chkOutcomenotlisted";
            this.chkOutcomenotlisted.Size = new System.Drawing.Size(153, 17);
            this.chkOutcomenotlisted.TabIndex = 189;
            this.chkOutcomenotlisted.Text = "My Outcome was not listed";
            this.chkOutcomenotlisted.UseVisualStyleBackColor = true;
            this.chkOutcomenotlisted.CheckedChanged += new System.EventHandler(this.chkOutcomenotlisted_CheckedChanged);
            // 
            // NewActionScriptDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(340, 221);
            this.Controls.Add(this.tbtnClose);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkOutcomenotlisted);
            this.Controls.Add(this.cmbOutcomes);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblScriptname);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewActionScriptDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Forward Path Task Script";
            this.Activated += new System.EventHandler(this.NewScriptDialog_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	}
}
