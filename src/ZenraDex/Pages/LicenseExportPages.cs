using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Common.BusinessLogic;
using Environment = System.Environment;
using ZenraDex.DataClasses;
using System.IO;
using BriveTor.ASM.Licensing.Client;
using System.Linq;
using LicenseManager = ASM_TestLicenseGui.LicenseManager;

namespace ZenraDex.Pages
{
    /// <summary>
    /// This page allows the user to import a database license for use by a different
    /// license server.
    /// </summary>
    public class LicenseImportPage : WizardPageBase<ConfigurationData>, ZenraDex.Interfaces.IOption
    {
        /// <summary>
        /// Set by the license import on the worker thread and used afterwards to look up the
        /// imported client license.
        /// </summary>
        private ClientId _client_id;
        /// <summary>
        /// This stores whether Activation is allowed.
        /// </summary>
        private bool _allow_activation;

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar proProgress;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Creates a new instance of the license import wizard page.
        /// </summary>
        public LicenseImportPage()
            : base("Import license", "Imports a database license for use by a different license server.", "Need help?", UIHelper.HelpMapping.ASM_CONFIG_WIZARD_LICENSE_SHARE_EXPORT)
        {
            InitializeComponent();
        }


        /// <summary>
        /// The import starts on every activation of the page. A second activation while the worker
        /// is busy only shows a message.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            ImportLicense();
        }

        private void ImportLicense()
        {
            // Check that the background worker is not doing anything before starting. If so, block.
            if (backgroundWorker1.IsBusy == true)
            {
                Host.ShowMessage(Properties.Resources.strLicenseImportPageAlreadyImport);
                return;
            }

            // All wizard buttons that could leave or finish the page are masked out while the
            // worker runs. backgroundWorker1_RunWorkerCompleted restores Cancel, and Next only
            // when activation is allowed.
            Host.SetButtonStates(ButtonConfiguration.All & (~(ButtonConfiguration.Back | ButtonConfiguration.Next | ButtonConfiguration.Finish | ButtonConfiguration.Cancel)));

            // First set _allow_activation to false, in case it is true from a previous run.
            _allow_activation = false;

            // Now run the background worker
            backgroundWorker1.RunWorkerAsync();
            // The page returns immediately; the result is handled in
            // backgroundWorker1_RunWorkerCompleted.
            return;
        }

        /// <summary>
        /// When the background worker runs, it will import the license file into the license server
        /// used by the database.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            string licenseFile = Data.License.LicenseFilename;

            // Update the progress bar
            backgroundWorker1.ReportProgress(0, new ProgressState(Properties.Resources.strLicenseImportPageImportLicenseStep1Info, Properties.Resources.strLicenseImportPageImportLicenseStep1));

            // Now create a database object with the values entered on the first page
            LicenseDataDoer.InitDB();

            // Update the progress bar
            backgroundWorker1.ReportProgress(25, new ProgressState(Properties.Resources.strLicenseImportPageImportLicenseStep2Info, Properties.Resources.strLicenseImportPageImportLicenseStep2));

            DBConfiguration asmDBConnection = new DBConfiguration(Data.Database);
            using (ServiceHelper serviceHelper = new ServiceHelper(asmDBConnection))
            {
                // CommitTran is reached only when the import did not throw. On failure the
                // exception leaves the using block without a commit.
                serviceHelper.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                // We need to connect to the license server so we can pass it as an argument to ImportLicenseFile.
                var license_manager = LicenseManager.Connect(new DBConfiguration(Data.Database), Data.License.LicenseServerName, Data.License.LicenseServerPort.ToString());
                // Update the progress bar
                backgroundWorker1.ReportProgress(75, new ProgressState(Properties.Resources.strLicenseImportPageImportLicenseStep3Info, Properties.Resources.strLicenseImportPageImportLicenseStep3));

                // Now that we are connected to the license server, we can import the license file.
                string resultInfo = string.Empty;
                try
                {
                    // _client_id is written here on the worker thread and read in
                    // backgroundWorker1_RunWorkerCompleted on the UI thread. This is only valid
                    // because the completed handler runs after DoWork has returned.
                    LicenseManager.ImportLicenseFile2(license_manager, File.ReadAllBytes(licenseFile), out this._client_id);
                }
                catch (Exception ex)
                {
                    // The license server procedure has failed. Prefix any result information to the error message.
                    throw new Exception(resultInfo + ex.Message);
                }
                
                serviceHelper.CommitTran();
            }
            
            backgroundWorker1.ReportProgress(100, new ProgressState(String.Format(Properties.Resources.strLicenseImportPageImportLicenseSuccess, licenseFile), ""));
        }

        /// <summary>
        /// This updates the progress bar, the status label, and the progress label sent from the background
        /// worker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call in DoWork passes a ProgressState. Any other UserState,
            // including null, makes this unboxing cast throw.
            ProgressState userState = (ProgressState)e.UserState;
            lblStatus.Text = userState.status;
            lblStep.Text = userState.step;
            // The reported percentages 0, 25, 75 and 100 must lie within the bar's
            // Minimum..Maximum, or the Value setter throws ArgumentOutOfRangeException.
            proProgress.Value = e.ProgressPercentage;

            return;
        }

        /// <summary>
        /// If the backgorund worker fails to complete the import, an error dialogues will pop up indicating this.
        /// Otherwise, we get the imported client license from the license server and check whether it can be activated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only Cancel is enabled after a run, whether it succeeded or failed. Back stays
            // disabled, and Next is added further down only when the license holds files.
            Host.SetButtonStates(ButtonConfiguration.Cancel);

            // Check for an error
            if (e.Error != null)
            {
                // On this error path _allow_activation keeps the false value set in ImportLicense,
                // so Option yields LICENCE_TOOL_CONFIG_LC_SE.
                Host.ShowMessage(e.Error.Message);
                lblStatus.Text = e.Error.Message;
                return;
            }
            else
            {
                // Canel button is enough now. If we managed to import the new license we cannot go back.

                // The import is complete. Therefore, check the license. If it holds license files, then allow
                // access to the Activation wizard page.
                try
                {
                    // This connection and the license lookup run on the UI thread and block it
                    // until the license server answers.
                    var license_manager = LicenseManager.Connect(new DBConfiguration(Data.Database), Data.License.LicenseServerName, Data.License.LicenseServerPort.ToString());
                    var client_license = license_manager.GetClientLicense(this._client_id);
                    if (client_license == null)
                    {
                        throw new Exception(Properties.Resources.strLicenseImportPageImportFailUnknow);
                    }
                    else
                    {
                        // Only ILicenseInfo4 exposes ObrotroLicenseFiles; other license types are
                        // reported as unsupported.
                        var license = client_license as ILicenseInfo4;
                        if (license == null)
                        {
                            throw new Exception(Properties.Resources.strLicenseImportPageDoNotSupport);
                        }
                        
                        // If the license file array has entries in it, enable the Next button for this wizard.
                        _allow_activation = license.ObrotroLicenseFiles.Any();
                        // An empty file list leaves only Cancel enabled, so the wizard cannot move
                        // on to activation.
                        if (_allow_activation)
                        {
                            Host.SetButtonStates(ButtonConfiguration.Next);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Communication with license server failed. Display error message and exit.
                    Host.ShowMessage(ex.Message);
                    lblStatus.Text = ex.Message;
                }
            }

            return;
        }

        #region IOption

        /// <summary>
        /// The wizard reads this to choose the following path. The value depends on the last
        /// completed import, since ImportLicense resets _allow_activation to false at the start of
        /// each run.
        /// </summary>
        public BriveTor.ASM.Common.CONFIG_WIZARD_OPTION Option
        {
            get
            {
                // If activation is not allowed, do not activate the license in the activation wizard.
                return _allow_activation ? CONFIG_WIZARD_OPTION.NORMAL_CONFIG_ACTIVATE_LICENSE : CONFIG_WIZARD_OPTION.LICENCE_TOOL_CONFIG_LC_SE;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseImportPage));
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lblStatus = new System.Windows.Forms.Label();
            this.proProgress = new System.Windows.Forms.ProgressBar();
            this.lblStep = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // proProgress
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.proProgress, 2);
            resources.ApplyResources(this.proProgress, "proProgress");
            this.proProgress.Name = "proProgress";
            // 
            // lblStep
            // 
            resources.ApplyResources(this.lblStep, "lblStep");
            this.lblStep.Name = "lblStep";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.proProgress, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblStatus, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblStep, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LicenseImportPage
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicenseImportPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Carries the status and step texts from the worker to the UI thread through
        /// ReportProgress.
        /// </summary>
        private struct ProgressState
        {
            public string status;
            public string step;

            public ProgressState(string status, string step)
            {
                this.status = status;
                this.step = step;
            }
        }
    }



    /// <summary>
    /// This page of the License export wizard asks for the location to save the transfer token
    /// and the machine name of the target license server.
    /// </summary>
    public class LicenseTransferDetailsPage : WizardPageBase<ConfigurationData>
    {
        /// <summary>
        /// Whether the UI has been initialised
        /// </summary>
        private bool _initialised;
        /// <summary>
        /// The identifier of the last database that was operated on.
        /// </summary>
        private string _last_db;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtExportPath;
        private System.Windows.Forms.Button btnExportBrowse;
        private System.Windows.Forms.Label lblTargetMachine;
        private System.Windows.Forms.TextBox txtExportTarget;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;


        /// <summary>
        /// Creates a new instance of the license transfer details wizard page.
        /// </summary>
        public LicenseTransferDetailsPage() : base("Export transfer token", "Specify the location to save the transfer token, and the target license server machine name", "Need help?", UIHelper.HelpMapping.LicenceTransferExportWizard)
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();
            // The fields are validated before the early return, so the buttons match the current
            // text on every activation, even when initialisation is skipped.
            CheckValidFields();

            // Reintialise when the database changes
            if (_last_db != Data.Database.Identifier)
                _initialised = false;

            // Only initialise once
            if (_initialised == true)
                return;

            // Set the default path
            string myDocuments = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The default file is named after the database in the Personal folder. For example,
            // ASMDatabase "Sales" gives "<Personal>\Sales.lic_xfr".
            string licPath = Path.Combine(myDocuments, Data.Database.ASMDatabase + ".lic_xfr");
            txtExportPath.Text = licPath;

            // Recording the identifier means the default path is reset only when the database
            // changes. Otherwise a path the user typed survives going Back and Next.
            _last_db = Data.Database.Identifier;

            _initialised = true;

            CheckValidFields();     // Revalidate after setting default value.
        }

        
        /// <summary>
        /// Validates the export path and target machine, confirms the export with the user and
        /// stores the values for the following pages.
        /// </summary>
        public override bool OnNext()
        {
            // Returning false keeps the wizard on this page. The empty checks come first, then the
            // user confirmations, and only then the file system changes.
            if (String.IsNullOrEmpty(txtExportPath.Text))
            {
                Host.ShowMessage("Please specify a file path for the exported license.");
                return false;
            }

            // Confirm overwrite
            if (File.Exists(txtExportPath.Text))
            {
                // The overwrite prompt lives here because the save dialog has OverwritePrompt
                // turned off.
                if (MessageBox.Show(this, String.Format("The file {0} already exists.\n\nDo you wish to overwrite?", txtExportPath.Text), "Overwrite?",
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    //Has to be modal
                    return false;
                }
            }

            if (string.IsNullOrEmpty(txtExportTarget.Text))
            {
                Host.ShowMessage("Please specify the name of the target license server's machine.");
                return false;
            }

            // Confirm the export
            DialogResult result = MessageBox.Show(this, String.Format("Please check that you have entered the correct machine name for the new license server: {0}\n\nIf it is wrong, you will not be able to import the license back into the database.", txtExportTarget.Text), "Target Machine Name Check",
                                                MessageBoxButtons.OKCancel);
            // Cancel this page if the user doesn't hit the OK button.
            if (result == DialogResult.Cancel)
            {
                return false;
            }

            result = MessageBox.Show(this, String.Format("Exporting the license will make the database unusable in BriveTor until you reimport the license using the license server on '{0}'.\n\nAre you sure you wish to continue?", txtExportTarget.Text), "Disable this database during the transfer?",
                                                MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
            {
                return false;
            }

            // Create the export directory if it doesn't exist
            string exportPath = Path.GetDirectoryName(txtExportPath.Text);
            // GetDirectoryName returns an empty string for a bare file name and null for a root
            // path. In both cases no directory is created and the file path is used as typed.
            if (!String.IsNullOrEmpty(exportPath))
            {
                try
                {
                    // CreateDirectory does nothing if the directory already exists.
                    Directory.CreateDirectory(exportPath);
                }
                catch (Exception ex)
                {
                    Host.ShowMessage(String.Format("Could not create directory {0}.\n\nError: {1}", exportPath, ex.Message));
                    return false;
                }
            }

            // Check writing permissions
            try
            {
                // File.Create truncates a file that already exists at this path, and DeleteOnClose
                // removes it when the probe stream closes, so any existing file is gone after this
                // check. That is why the overwrite confirmation has to come first.
                FileStream fs = File.Create(txtExportPath.Text, 1024, FileOptions.DeleteOnClose);
                fs.Close();
            }
            catch (Exception ex)
            {
                Host.ShowMessage(String.Format("Cannot not write to {0}.\n\nError: {1}", txtExportPath.Text, ex.Message));
                return false;
            }

            // Save this back into the data so we can access it from the export page
            Data.License.LicenseFilename = txtExportPath.Text;
            Data.License.TargetLicenseServerName = txtExportTarget.Text;
            return true;
        } //method OnNext()


        private void btnExportBrowse_Click(object sender, EventArgs e)
        {
            // Show the save file dialog
            SaveFileDialog fd = new SaveFileDialog();
            fd.OverwritePrompt = false; // We'll handle this later
            fd.ValidateNames = true;
            fd.CheckPathExists = false; // We may need to create the directory later
            fd.DefaultExt = ".lic_xfr";
            fd.Filter = "License transfer file|*.lic_xfr|All files|*";


            // Check whether the textbox is already pointing at a file
            if (File.Exists(txtExportPath.Text))
            {
                fd.FileName = txtExportPath.Text;
            }
            else
            {
                // Try the directory stuff
                string directory = txtExportPath.Text;
                string filename = null;
                // GetDirectoryName and GetFileName can throw on malformed paths. The failure is
                // ignored, the raw text then fails Directory.Exists, and the dialog opens without
                // an initial location.
                try
                {
                    directory = Path.GetDirectoryName(directory);
                    filename = Path.GetFileName(txtExportPath.Text);
                }
                catch
                {
                }
                if (Directory.Exists(directory))
                {
                    fd.InitialDirectory = directory;
                    fd.FileName = filename;
                }
            }

            // A cancelled dialog leaves the textbox unchanged.
            if (fd.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // Setting Text raises TextChanged, which revalidates the fields.
            txtExportPath.Text = fd.FileName;
        }

        private void txtExportPath_TextChanged(object sender, EventArgs e)
        {
            CheckValidFields();
        }

        private void txtExportTarget_TextChanged(object sender, EventArgs e)
        {
            CheckValidFields();
        }


        /// <summary>
        /// Verify user editable field is not empty
        /// </summary>
        private void CheckValidFields()
        {
            List<Control> controlsToVerify = new List<Control>() { txtExportPath, txtExportTarget };
            // Only empty text counts as missing; whitespace is accepted here. Any empty field
            // leaves only Back enabled.
            bool hasEmptyFields = controlsToVerify.Any(ctrl => string.IsNullOrEmpty(ctrl.Text));

            if (hasEmptyFields)
                Host.SetButtonStates(ButtonConfiguration.Back);
            else
                Host.SetButtonStates(this.InitialButtonConfiguration);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseTransferDetailsPage));
            this.label1 = new System.Windows.Forms.Label();
            this.txtExportTarget = new System.Windows.Forms.TextBox();
            this.lblTargetMachine = new System.Windows.Forms.Label();
            this.btnExportBrowse = new System.Windows.Forms.Button();
            this.txtExportPath = new System.Windows.Forms.TextBox();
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
            // txtExportTarget
            // 
            resources.ApplyResources(this.txtExportTarget, "txtExportTarget");
            this.tableLayoutPanel1.SetColumnSpan(this.txtExportTarget, 2);
            this.txtExportTarget.Name = "txtExportTarget";
            this.txtExportTarget.TextChanged += new System.EventHandler(this.txtExportTarget_TextChanged);
            // 
            // lblTargetMachine
            // 
            resources.ApplyResources(this.lblTargetMachine, "lblTargetMachine");
            this.lblTargetMachine.Name = "lblTargetMachine";
            // 
            // btnExportBrowse
            // 
            resources.ApplyResources(this.btnExportBrowse, "btnExportBrowse");
            this.btnExportBrowse.Name = "btnExportBrowse";
            this.btnExportBrowse.UseVisualStyleBackColor = true;
            this.btnExportBrowse.Click += new System.EventHandler(this.btnExportBrowse_Click);
            // 
            // txtExportPath
            // 
            resources.ApplyResources(this.txtExportPath, "txtExportPath");
            this.txtExportPath.Name = "txtExportPath";
            this.txtExportPath.TextChanged += new System.EventHandler(this.txtExportPath_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtExportTarget, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTargetMachine, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnExportBrowse, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtExportPath, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // LicenseTransferDetailsPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicenseTransferDetailsPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
    } //class LicenseTransferDetailsPage


    /// <summary>
    /// This represents the sixth page of the License export wizard. This is the page that will list details about the license exporting process, 
    /// current step and action taken or being taken, so it is easier for user to track the exporting process. 
    /// </summary>
    public class LicenseExportPage : WizardPageBase<ConfigurationData>
    {
        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar proProgress;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Creates a new instance of the license export wizard page.
        /// </summary>
        public LicenseExportPage() : base("Export license", "Exports a database license for use by a different license server", "Need help?", UIHelper.HelpMapping.ASM_CONFIG_WIZARD_LICENSE_SHARE_EXPORT)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The export starts on every activation of this page.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            ExportLicense();
        }

        private void ExportLicense()
        {
            // Check that the background worker is not doing anything before starting. If so, block.
            if (backgroundWorker1.IsBusy == true)
            {
                Host.ShowMessage(Properties.Resources.strLicenseExportPageAlreadyExport);
                return;
            }

            // Unlike the import page, Cancel and Finish are not masked out while the export runs.
            Host.SetButtonStates(ButtonConfiguration.All & (~(ButtonConfiguration.Back | ButtonConfiguration.Next)));

            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// This raises the OnFinished event, signalling that the wizard is finished.
        /// </summary>
        public override bool OnNext()
        {
            // Next on this page ends the wizard instead of moving to another page.
            Host.RaiseOnFinished();
            return true;
        }

        /// <summary>
        /// When the background worker runs, it will export the license of the database. First,
        /// it determines the license server and client id used by the database. Then it reads the
        /// client license from that license server. Finally, it exports the license into the transfer file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            string licenseFile = Data.License.LicenseFilename;

            // Update the progress bar
            backgroundWorker1.ReportProgress(0, new ProgressState(Properties.Resources.strLicenseExportPageFindDatabaseStep1Info, Properties.Resources.strLicenseExportPageFindDatabaseStep1));
            string server;
            string clientId;
            // Both values must be non-empty, otherwise the worker fails with the matching message
            // before anything is changed.
            LicenseDataDoer.GetDBLicensingInfo(Data.Database, out server, out clientId);
            if (String.IsNullOrEmpty(server))
            {
                //No license server address
                throw new Exception(Properties.Resources.strLicenseExportPageNoLicenseSrvAddr);
            }

            if (String.IsNullOrEmpty(clientId))
            {
                //Attempt to export the license for a database with no license
                throw new Exception(Properties.Resources.strLicenseExportPageDatabaseNoLicense);
            }

            // The stored client id can only be resolved with a LicenseClient, which is first
            // obtained inside the transaction below.
            var clientIdWrapper = new ReadOnlyClientId(clientId);

            // Now create a database object with the values entered on the first page
            LicenseDataDoer.InitDB();
            
            backgroundWorker1.ReportProgress(25, new ProgressState(Properties.Resources.strLicenseExportPageFindDatabaseStep2Info, Properties.Resources.strLicenseExportPageFindDatabaseStep2));
            

            DBConfiguration asmDBConnection = new DBConfiguration(Data.Database);
            using (ServiceHelper serviceHelper = new ServiceHelper(asmDBConnection))
            {
                serviceHelper.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                LicenseClientFactory factory = new LicenseClientFactory();
                LicenseClient lc = factory.GetLicenseClient(serviceHelper.Transaction);
                // The connection uses the machine and port held by the license client from the
                // transaction.
                var license_manager = LicenseManager.Connect(new DBConfiguration(Data.Database), lc.LicenseServerMachine, lc.LicenseServerPort.ToString());
                
                var id = clientIdWrapper.Read(lc);
                var clientLicense = license_manager.GetClientLicense(id);
                // A null client license throws here. The exception ends the worker and is shown by
                // backgroundWorker1_RunWorkerCompleted.
                LicenseId licenseId = clientLicense.ID;

                backgroundWorker1.ReportProgress(75, new ProgressState(Properties.Resources.strLicenseExportPageFindDatabaseStep3Info, Properties.Resources.strLicenseExportPageFindDatabaseStep3));
                // Now that we have obtained the license id from the license server,
                // we can call ExportLicenseFile now.
                string resultInfo = string.Empty;
                try
                {
                    // resultInfo is passed by ref, so whatever it holds when the call throws is
                    // prefixed to the error message.
                    LicenseManager.ExportLicenseFile2(license_manager, ref licenseId, licenseFile, ref resultInfo, Data.License.TargetLicenseServerName);
                }
                catch (Exception ex)
                {
                    // The license server procedure has failed. Prefix any result information to the error message.
                    throw new Exception(resultInfo + ex.Message);
                }
                // CommitTran is reached only when the export did not throw.
                serviceHelper.CommitTran();
            }
            
            backgroundWorker1.ReportProgress(100, new ProgressState(Properties.Resources.strLicenseExportPageExportLicSuccess, ""));
        }

        /// <summary>
        /// This updates the progress bar, the status label, and the progress label sent from the background
        /// worker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressState userState = (ProgressState)e.UserState;
            lblStatus.Text = userState.status;
            lblStep.Text = userState.step;
            proProgress.Value = e.ProgressPercentage;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Host.ShowMessage(e.Error.Message);
            }

            // Finish is enabled after both success and failure; an error is shown in a message
            // only, and the labels keep the last reported step.
            Host.SetButtonStates(ButtonConfiguration.Finish);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseExportPage));
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lblStatus = new System.Windows.Forms.Label();
            this.proProgress = new System.Windows.Forms.ProgressBar();
            this.lblStep = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // proProgress
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.proProgress, 2);
            resources.ApplyResources(this.proProgress, "proProgress");
            this.proProgress.Name = "proProgress";
            // 
            // lblStep
            // 
            resources.ApplyResources(this.lblStep, "lblStep");
            this.lblStep.Name = "lblStep";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.proProgress, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblStatus, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblStep, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LicenseExportPage
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LicenseExportPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Carries the status and step texts from the worker to the UI thread through
        /// ReportProgress.
        /// </summary>
        private struct ProgressState
        {
            public string status;
            public string step;

            public ProgressState(string status, string step)
            {
                this.status = status;
                this.step = step;
            }
        }
    } //class LicenseExportPage
}
