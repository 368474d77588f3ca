/*
 * Wizard page that collects the transfer token file to import and the address of the new license
 * server. The constructor adds a LicenseServerAddress control bound to _address, and every edit
 * there or to the path box reruns CheckValidFields, which sets the buttons. On activation, the
 * path is filled once per database with a default under the user's Personal folder. OnNext checks
 * that the file exists and that a LicenseManagerClient can be built for the address, then stores
 * server, port and file name in Data.License.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.DataLayer;
using BriveTor.ASM.DataLayer.Common;
using Environment = System.Environment;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;
using ZenraDex.Classes;

namespace ZenraDex.Pages
{
    /// <summary>
    /// The LicenseTransferDetailsPage collects information on the token import
    /// path
    /// </summary>
    public class LicenseTransferImportDetailsPage : WizardPageBase<ConfigurationData>
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtImportPath;
        private System.Windows.Forms.Button btnExportBrowse;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Editor control bound to _address; SyncWithAddress_ThrowsOnInvalidFields moves its field
        /// values into _address.
        /// </summary>
        private Controls.LicenseServerAddress _address_control;
        private Controls.LicenseServerAddress.Address _address = new Controls.LicenseServerAddress.Address();
        /// <summary>
        /// True once the default path has been filled for the database recorded in _last_db.
        /// </summary>
        private bool _initialised;
        private string _last_db;

        public LicenseTransferImportDetailsPage()
            : base("Import transfer token to unlock database",
                    "Specify exported transfer token file and new license server details",
                    "Need help?",
                    BriveTor.ASM.Common.UIHelper.HelpMapping.DeactivateImportRequestLocation)
        {
            InitializeComponent();

            _address_control = new Controls.LicenseServerAddress(_address);
            // Each change in the address control rechecks which buttons to offer.
            _address_control.PropertyChanged += new PropertyChangedEventHandler(_address_control_PropertyChanged);
            _address_control.Margin = new System.Windows.Forms.Padding(10);
            _address_control.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Controls.Add(_address_control);
        }

        private void _address_control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckValidFields();
        }

        public override void Activate()
        {
            base.Activate();

            CheckValidFields();

            // A change of database identifier forces the default path to be rebuilt for the new
            // database.
            if (_last_db != this.Data.Database.Identifier)
            {
                _initialised = false;
            }

            if (_initialised)
            {
                return;
            }

            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The default file is the database name plus ".lic_xfr" in the Personal folder, e.g.
            // ASMDatabase "Main" gives Personal\Main.lic_xfr.
            path = System.IO.Path.Combine(path, this.Data.Database.ASMDatabase + ".lic_xfr");

            txtImportPath.Text = path;

            _last_db = this.Data.Database.Identifier;
            _initialised = true;

            CheckValidFields();
        }

        public override bool OnNext()
        {
            // This call is not caught here, so any exception it throws leaves OnNext. It also
            // refreshes _address before the client is built below.
            _address_control.SyncWithAddress_ThrowsOnInvalidFields();
           

            try
            {
                // A missing file shows a message and returns false instead of storing the path.
                if (!System.IO.File.Exists(txtImportPath.Text))
                {
                    this.Host.ShowMessage(txtImportPath.Text + " does not exist.");
                    return false;
                }
            }
            catch (Exception x)
            {
                this.Host.ShowMessage("Cannot read " + txtImportPath.Text + "\n\nError: " + x.Message);
                return false;
            }

            try
            {
                // Building the client is the connection check; any exception is reported and
                // blocks the move to the next page.
                BriveTor.ASM.Common.BusinessLogic.LicenseManagerClient client = new BriveTor.ASM.Common.BusinessLogic.LicenseManagerClient(_address.Machine, _address.Port.ToString());
            }
            catch (Exception x)
            {
                this.Host.ShowMessage("Failed to connect to the specified license server.\n\nError: " + x.Message);
                return false;
            }
            // The license settings are written only after both checks have passed.
            Data.License.LicenseServerName = _address.Machine;
            Data.License.LicenseServerPort = _address.Port;
            Data.License.LicenseFilename = txtImportPath.Text;
            return true;

        }

        private void btnExportBrowse_Click(object sender, EventArgs e)
        {
            BrowseForImport();
        }

        /// <summary>
        /// Allows the user to select the token file to import.
        /// </summary>
        private void BrowseForImport()
        {
            OpenFileDialog air = new OpenFileDialog();
            air.ValidateNames = true;
            air.CheckFileExists = true;
            air.CheckPathExists = true;
            air.Multiselect = false;
            air.DefaultExt = ".lic_xfr";
            air.Filter = "License transfer file|*.lic_xfr|All files|*";

            // An existing file is preselected in the dialog.
            if (System.IO.File.Exists(txtImportPath.Text))
            {
                air.FileName = txtImportPath.Text;
            }
            else
            {
                string dir = txtImportPath.Text;
                string name = null;
                // Exceptions from splitting an invalid path are ignored, and the dialog then opens
                // with its own defaults.
                try {
                    dir = System.IO.Path.GetDirectoryName(dir);
                    name = System.IO.Path.GetFileName(txtImportPath.Text);
                } catch {
                }

                // The dialog starts in the typed folder only when that folder exists, with the
                // typed file name prefilled.
                if (System.IO.Directory.Exists(dir)) {
                    air.InitialDirectory = dir;
                    air.FileName = name;
                }
            }
            
            // Cancel leaves the current path unchanged.
            if (air.ShowDialog(this) == DialogResult.Cancel)
                return;

            txtImportPath.Text = air.FileName;
        }

        /// <summary>
        /// Enables Next when a valid file has been selected.
        /// </summary>
        private void txtExportPath_TextChanged(object sender, EventArgs e) {
            CheckValidFields();
        }

        /// <summary>
        /// Sets the buttons to Back, Exit and Help when the address control fails to sync or the
        /// path is empty; otherwise restores InitialButtonConfiguration from the base class.
        /// </summary>
        private void CheckValidFields() {
            List<Control> valid_controls = new List<Control>();
            valid_controls.Add(txtImportPath);

            try {
                _address_control.SyncWithAddress_ThrowsOnInvalidFields();
            } catch {
                Host.SetButtonStates(ButtonConfiguration.Back | ButtonConfiguration.Exit | ButtonConfiguration.Help);
                return;
            }

            if (String.IsNullOrEmpty(txtImportPath.Text)) {
                Host.SetButtonStates(ButtonConfiguration.Back | ButtonConfiguration.Exit | ButtonConfiguration.Help);
                return;
            }

            Host.SetButtonStates(this.InitialButtonConfiguration);
        }

        /// <summary>
        /// The components container is disposed only when disposing and non-null; base disposal
        /// always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseTransferImportDetailsPage));
            this.label1 = new System.Windows.Forms.Label();
            this.btnExportBrowse = new System.Windows.Forms.Button();
            this.txtImportPath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnExportBrowse
            // 
            resources.ApplyResources(this.btnExportBrowse, "btnExportBrowse");
            this.btnExportBrowse.Name = "btnExportBrowse";
            this.btnExportBrowse.UseVisualStyleBackColor = true;
            this.btnExportBrowse.Click += new System.EventHandler(this.btnExportBrowse_Click);
            // 
            // txtImportPath
            // 
            resources.ApplyResources(this.txtImportPath, "txtImportPath");
            this.txtImportPath.Name = "txtImportPath";
            this.txtImportPath.TextChanged += new System.EventHandler(this.txtExportPath_TextChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox1, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnExportBrowse, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtImportPath, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // LicenseTransferImportDetailsPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicenseTransferImportDetailsPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
