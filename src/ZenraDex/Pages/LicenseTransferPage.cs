/*
 * Provides a wizard page where the user picks a database and chooses whether to export or import
 * its license. On first activation the page fills a drop-down with the known databases. On Next,
 * the chosen entry's connection details are copied into the shared wizard data and checked for a
 * working connection and valid credentials. A link opens a dialog for a database that is not
 * listed; its details are checked as the dialog closes and, if they pass, are added to the
 * drop-down and selected.
 */
namespace ZenraDex.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.WizardFramework.Classes;
    using BriveTor.ASM.SystemCheck;
    using ZenraDex;
    using ZenraDex.DataClasses;
    using ZenraDex.Interfaces;
    using ZenraDex.Pages.Controls;
    using BriveTor.ASM.Common.Controls;
    using System.Drawing;

    public class LicenseTransferPage :
        WizardPageBase<ConfigurationData>, IOption
    {
        /// <summary>
        /// Guards Activate so the list is loaded only once, which keeps the user's selection and
        /// any manually added databases when they return to this page.
        /// </summary>
        private bool _initialised = false;
        private List<DBConfig> _dbs = new List<DBConfig>();
        /// <summary>
        /// Reset on each link click; the DbAddress control writes the dialog's fields into this
        /// config, which form_FormClosing then checks and adds.
        /// </summary>
        private DatabaseConfig _config;
        private DbAddress _ctrl;

        public LicenseTransferPage() :
            base("Transfer license", "Transfers a database license to a different license server", "Need help?",UIHelper.HelpMapping.LicenseTransferWizardPage) {
            InitializeComponent();
        }

        public override void Activate() {
            base.Activate();

            if (_initialised) {
                return;
            }

            _dbs = Database.GetDatabases();

            cboDatabase.DataSource = _dbs;
            cboDatabase.DisplayMember = "Identifier";
            // A ComboBox throws when SelectedIndex is set to 0 while it has no items, so an empty
            // list is left with no selection.
            if (_dbs.Count > 0) {
                cboDatabase.SelectedIndex = 0;
            }
            rbExport.Checked = true;

            _initialised = true;
        }

        public override bool OnNext() {
            // This is null when the list is empty or nothing is selected, which the check below
            // reports instead of advancing.
            var info = (DBConfig)cboDatabase.SelectedItem;
            if (info == null) {
                base.Host.ShowMessage("Please select a database.");
                return false;
            }
            // Copies the fields into the existing shared config rather than replacing it, so every
            // page reading Data.Database sees the chosen values.
            base.Data.Database.ServerInstance = info.ServerInstance;
            base.Data.Database.ASMDatabase = info.ASMDatabase;
            base.Data.Database.SQLUser = info.SQLUser;
            base.Data.Database.SQLPassword = info.SQLPassword;

            return CheckDatabase(base.Data.Database);
        }

        /// <summary>
        /// Tests the connection first, then the credentials; the first failure shows its message
        /// and returns false. OnNext and the add-database dialog both use it.
        /// </summary>
        private bool CheckDatabase(DatabaseConfig config) {
            string msg;
            bool ok = Database.TestDatabaseConnection(config.ASMDatabase, config, out msg, Database.TestConnectionNoise.Prompt);
            if (!ok) {
                base.Host.ShowMessage("Could not access the specified database: " + msg);
                return false;
            }

            if (!Database.AreValidCredentials(config, out msg)) {
                base.Host.ShowMessage("You have not provided valid credentials to connect to the database.\nPlease try again. Error: " + msg);
                return false;
            }
            return true;
        }

        public CONFIG_WIZARD_OPTION Option {
            // Import is reported whenever the export button is unchecked.
            get { return this.rbExport.Checked ? CONFIG_WIZARD_OPTION.TransferLicenseExport : CONFIG_WIZARD_OPTION.TransferLicenseImport; }
        }

        private List<Control> _export_controls = new List<Control>();
        private List<Control> _import_controls = new List<Control>();

        #region Events

        private void linkLabelDBNotInList_Click(object sender, EventArgs e) {
            _config = new DatabaseConfig();
            _ctrl = new DbAddress(_config);

            DialogForm form = new DialogForm();
            form.Text = "Enter database details";
            // Grows the form by the gap between the control and panel1. For example, with a
            // 300-wide control, a 400-wide client area and a 350-wide panel, the width becomes 300
            // + 400 - 350 = 350.
            form.ClientSize = new System.Drawing.Size(_ctrl.Width + form.ClientSize.Width - form.panel1.Width,
                                                      _ctrl.Height + form.ClientSize.Height - form.panel1.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.panel1.Controls.Add(_ctrl);
            form.StartPosition = FormStartPosition.CenterParent;
            // Checking while the form closes lets a failed check cancel the close, so the user can
            // correct the entries.
            form.FormClosing += new FormClosingEventHandler(form_FormClosing);
            form.ShowDialog();
        }

        void form_FormClosing(object sender, FormClosingEventArgs e) {

            var form = (DialogForm)sender;
            // Only OK is checked; any other result closes the dialog without adding anything.
            if (form.DialogResult == System.Windows.Forms.DialogResult.OK) {

                try {
                    _ctrl.SyncWithConfig_ThrowsOnEmptyFields();
                }
                catch (Exception x) {
                    base.Host.ShowMessage(x.Message);
                    // Both steps are needed to keep the dialog open after the error.
                    form.DialogResult = System.Windows.Forms.DialogResult.None;
                    e.Cancel = true;
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                if (CheckDatabase(_config)) {
                    _dbs.Add(_config);
                    // List<T> raises no change events, so the source is cleared and set again to
                    // make the combo show the new entry; DisplayMember is set again after the
                    // rebind.
                    cboDatabase.DataSource = null;
                    cboDatabase.DataSource = _dbs;
                    cboDatabase.DisplayMember = "Identifier";
                    cboDatabase.SelectedItem = _config;
                }
                else {
                    form.DialogResult = DialogResult.None;
                    e.Cancel = true;
                }
                this.Cursor = Cursors.Default;
            }
        }
        
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbExport;
        private System.Windows.Forms.RadioButton rbImport;
        private System.Windows.Forms.ComboBox cboDatabase;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkLabelDBNotInList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the resource file; the only event hooked up here is the link's
        /// Click.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseTransferPage));
            this.label1 = new System.Windows.Forms.Label();
            this.rbExport = new System.Windows.Forms.RadioButton();
            this.rbImport = new System.Windows.Forms.RadioButton();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabelDBNotInList = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 3);
            this.label1.Name = "label1";
            // 
            // rbExport
            // 
            resources.ApplyResources(this.rbExport, "rbExport");
            this.rbExport.Name = "rbExport";
            this.rbExport.TabStop = true;
            this.rbExport.UseVisualStyleBackColor = true;
            // 
            // rbImport
            // 
            resources.ApplyResources(this.rbImport, "rbImport");
            this.rbImport.Name = "rbImport";
            this.rbImport.TabStop = true;
            this.rbImport.UseVisualStyleBackColor = true;
            // 
            // cboDatabase
            // 
            resources.ApplyResources(this.cboDatabase, "cboDatabase");
            this.tableLayoutPanel1.SetColumnSpan(this.cboDatabase, 2);
            this.cboDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatabase.FormattingEnabled = true;
            this.cboDatabase.Name = "cboDatabase";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // linkLabelDBNotInList
            // 
            resources.ApplyResources(this.linkLabelDBNotInList, "linkLabelDBNotInList");
            this.tableLayoutPanel1.SetColumnSpan(this.linkLabelDBNotInList, 2);
            this.linkLabelDBNotInList.Name = "linkLabelDBNotInList";
            this.linkLabelDBNotInList.TabStop = true;
            this.linkLabelDBNotInList.Click += new System.EventHandler(this.linkLabelDBNotInList_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbImport, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.linkLabelDBNotInList, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.rbExport, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cboDatabase, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LicenseTransferPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicenseTransferPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
