/*
 * Drives the license step of a configuration wizard, where the user activates with a license file,
 * links to a remote license server, or picks evaluation mode. Activate first finds and connects to
 * a license server, starting a local service and retrying once if needed, and shows the choices
 * only after that succeeds. CheckValidInput keeps the wizard buttons in step with the inputs.
 * OnNext copies the inputs into the shared ConfigurationData and runs the check matching the
 * chosen mode on a BackgroundWorker. When that work completes without error, the page marks itself
 * validated and moves the wizard forward again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;

using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Licensing.Client;
using ZenraDex.Classes;
using BriveTor.ASM.Common.BusinessLogic;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common;
using ZenraDex.Pages.Controls;

namespace ZenraDex.Pages
{
    public partial class LicensePage : WizardPageBase
    {
        // flags for when the db changes
        bool _initialised;
        /// <summary>
        /// Database identifier from the last Activate; when it differs, _initialised is cleared so
        /// the connection is set up again for the new database.
        /// </summary>
        string _last_db;
        /// <summary>
        /// Set once the user picks a server through the Advanced dialog, so UseExistingConfig
        /// connects to that address instead of the one stored in the database.
        /// </summary>
        bool _override_existing;

        /// <summary>
        /// The current validation worker, or null when none is running; the completion handler
        /// ignores any worker that is no longer this one.
        /// </summary>
        BackgroundWorker _worker;
        /// <summary>
        /// Button states saved before validation starts, restored when it completes or is
        /// cancelled.
        /// </summary>
        ButtonConfiguration _btnState;
        
        // true if the next button has been "activated"
        bool _validated;

        #region Constructor to define properties
        public LicensePage()
            : base("License database", "Activate your license or choose evaluation mode", "Need help?", HelpMapping.ConfigWizardLicense)
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Gives the wizard's shared data as this page's ConfigurationData type; the cast throws if
        /// the host passed a different type.
        /// </summary>
        ConfigurationData Data { get { return (ConfigurationData)base.Data; } }

        public override void Activate()
        {
            _validated = false;
            base.Activate();
            // Called with null arguments only to sync the enabled state of the remote-server
            // inputs with their radio button, then refresh the buttons.
            rbActivatePlatinum_CheckedChanged(null, null);
            CheckValidInput();

            // A different database means any earlier connection no longer applies, so setup runs
            // again below.
            if (_last_db != Data.Database.Identifier)
            {
                _initialised = false;
                _last_db = Data.Database.Identifier;
            }

            if (_initialised)
                return;

            // hide all controls
            foreach (Control c in tableLayoutPanel1.Controls)
                if (c != btnAdvanced)
                    c.Visible = false;

            // The choices stay hidden until a server is reached, so the one visible button works
            // as a Connect action that opens the server dialog.
            btnAdvanced.Text = "C&onnect";

            // try to find the existing license server address and activate license
            for (int i = 2; i > 0; i--)
            {
                // At most two passes: i is 2, then 1. A connection failure on the first pass, with
                // the license service installed, starts the service, waits one second and retries;
                // any other error, or a failure on the second pass, is shown and ends the loop
                // with the choices still hidden.
                try
                {
                    Cursor = Cursors.WaitCursor;

                    UseExistingConfig();

                    _initialised = true;
                    _last_db = Data.Database.Identifier;
                    btnAdvanced.Text = "&Advanced";

                    // show all controls
                    foreach (Control c in tableLayoutPanel1.Controls)
                        c.Visible = true;

                    break;
                }
                catch (Exception ex)
                {
                    if (i > 1 && 
                        ex.Message.StartsWith("Failed to connect to license server:") &&
                        BriveTor.ASM.SystemCheck.Machine.IsServiceInstalled("BriveTor LicenseServer"))
                    {
                        BriveTor.ASM.SystemCheck.Machine.StartService("BriveTor LicenseServer");
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        Host.ShowMessage(ex.Message);
                        break;
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }

            // Runs again because showing or keeping hidden the controls changes which buttons
            // CheckValidInput allows.
            CheckValidInput();
        }

        void CheckValidInput()
        {
            // A hidden activate choice means no server has been reached, so only Previous is
            // offered.
            if (!rdoActivate.Visible)
            {
                Host.SetButtonStates(ButtonConfiguration.Previous);
                return;
            }

            if (rdoActivate.Checked && string.IsNullOrEmpty(txtLicFile.Text))
            {
                Host.SetButtonStates(ButtonConfiguration.Previous);
                return;
            }

            if (rbActivatePlatinum.Checked)
            {
                int port;
                // For the remote-server mode the name must be non-empty and the port a nonzero
                // integer; for example "0" or "abc" leaves only Previous.
                if (string.IsNullOrEmpty(txtPlatinumLicenseServerName.Text) ||
                    !int.TryParse(txtPlatinumLicenseServerPort.Text, out port) ||
                    port == 0)
                {
                    Host.SetButtonStates(ButtonConfiguration.Previous);
                    return;
                }
            }

            Host.SetButtonStates(InitialButtonConfiguration);
        }

        /// <summary>
        /// Fills txtHostname from a license manager connection and sets whether evaluation is
        /// offered. Connection errors propagate to the retry loop in Activate.
        /// </summary>
        void UseExistingConfig()
        {
            rdoEvaluate.Enabled = true;
            rbActivatePlatinum.Enabled = true;

            LicenseClient license = null;
            LicenseManagerClient client = null;

            // check for an existing db with licensing information
            if (!ConfigWizardHelper.IsDbCreation(Data.Options.Option, Data))
            {
                string license_server_address, client_id;
                LicenseDataDoer.GetDBLicensingInfo(Data.Database, out license_server_address, out client_id);

                // The gateway server or db server may not exist/be running.
                bool success = true;
                // Missing address or id falls back to the current host on port 8079, and the
                // database-specific connection below is skipped.
                if (string.IsNullOrEmpty(license_server_address) || string.IsNullOrEmpty(client_id))
                {
                    Data.License.LicenseServerName = "localhost";
                    Data.License.LicenseServerPort = 8079;
                    success = false;
                }

                if (success)
                {
                    ReadOnlyClientId id = new ReadOnlyClientId(client_id);

                    if (_override_existing) // user is overriding by manually input the server address
                    {
                        license = new LicenseClient(Data.License.LicenseServerName, Data.License.LicenseServerPort, id, false);
                    }
                    else if (!string.IsNullOrEmpty(license_server_address)) // use the db information to connect to license server
                    {
                        license = new LicenseClient(license_server_address, id, false);
                        Data.License.LicenseServerName = license.LicenseServerMachine;
                        Data.License.LicenseServerPort = license.LicenseServerPort;
                    }

                    // license is always assigned here, because success requires a non-empty
                    // address and one of the two branches above then runs.
                    id.Read(license);

                    // details on whether evaluation mode is possible depend on having an existing license
                    // gateway server for this db
                    rdoEvaluate.Enabled = !license.AllEntitlements().Any();

                    // db licenseserver info for db
                    client = ASM_TestLicenseGui.LicenseManager.Connect(null,
                                                 Data.License.LicenseServerName,
                                                 Data.License.LicenseServerPort.ToString());
                }
            }


            // Reached for a new database, when the stored info is missing, or when the connect
            // above gave no client; connects with whatever server name and port Data now holds.
            if (client == null)
            {
                // 2nd attempt, connect using the existing settings.
                client = ASM_TestLicenseGui.LicenseManager.Connect(null,
                                             Data.License.LicenseServerName,
                                             Data.License.LicenseServerPort.ToString());
            }

            txtHostname.Text = client.HostName;
        }

        /// <summary>
        /// Returns false while starting validation on a background thread; on success the
        /// completion handler calls the controller's OnNext again, and this call then returns true
        /// because _validated is set.
        /// </summary>
        public override bool OnNext()
        {
            if (_validated)
                return true;

            if (!rdoActivate.Visible)
                throw new Exception("Please connect to the license server first.");

            if (rdoActivate.Checked)
            {
                // Inputs are copied into Data here, on the UI thread, so the worker methods read
                // them from Data instead of from controls.
                Data.License.LicenseFilename = txtLicFile.Text;
            }
            else if (rbActivatePlatinum.Checked)
            {
                Data.License.PlatinumServerName = txtPlatinumLicenseServerName.Text;
                int port = 3555;
                int.TryParse(txtPlatinumLicenseServerPort.Text, out port);
                Data.License.PlatinumServerPort = port;
            }

            // Evaluation is enabled only when the database has no existing entitlements, so a
            // disabled evaluation choice means the database already holds license info.
            bool db_has_license_info = !rdoEvaluate.Enabled;
            DoWorkEventHandler do_work = null;
            if (rdoActivate.Checked)
                do_work = (s, e) => ValidateActivation(db_has_license_info);
            else if (rbActivatePlatinum.Checked)
                do_work = (s, e) => ValidatePlatinum(db_has_license_info);
            else if (rdoEvaluate.Checked)
                do_work = (s, e) => ValidateEvaluation();
            else
                return false;

            _worker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _worker.DoWork += do_work;
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
            _btnState = Host.GetButtonStates();
            Host.SetButtonStates(ButtonConfiguration.Cancel);
            // The page stays disabled while the worker runs so the inputs cannot change under it;
            // only Cancel is offered.
            base.Enabled = false;
            _worker.RunWorkerAsync();
            return false;
        }

        /// <summary>
        /// With a validation running, Cancel stops only that validation and keeps the wizard open.
        /// </summary>
        public override bool OnCancel()
        {
            if (_worker != null)
            {
                // Clearing _worker makes the completion handler drop this worker's result, even if
                // its work still runs to the end.
                _worker.CancelAsync();
                _worker = null;
                Host.SetButtonStates(_btnState);
                base.Enabled = true;
                return false;
            }
            return base.OnCancel();
        }

        void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            if (_worker != worker)
                return;

            _worker = null;
            base.Enabled = true;
            Host.SetButtonStates(_btnState);

            // An exception thrown in any Validate method arrives here as e.Error and is shown; the
            // page stays on this step.
            if (e.Error != null)
            {
                Host.ShowError("Failed to perform the licensing", e.Error.Message);
                return;
            }

            _validated = true;
            // Calls the controller's OnNext again, which re-enters this page's OnNext and passes
            // because _validated is now true.
            Host.WizardController.OnNext();
        }

        /// <summary>
        /// Runs on the worker thread: checks the chosen file exists and holds license text, records
        /// the add-file action, asks the server whether the file can be added, then checks the
        /// database date. Any failure throws.
        /// </summary>
        void ValidateActivation(bool db_has_license_info)
        {
            FileData lic = new FileData();

            if (!File.Exists(Data.License.LicenseFilename))
                throw new ApplicationException(string.Format("Cannot access the file {0} or it does not exist.", Data.License.LicenseFilename));
            lic.Data = File.ReadAllBytes(Data.License.LicenseFilename);

            // check that it has a license
            string content = Encoding.UTF8.GetString(lic.Data);
            // The file is decoded as UTF-8 and must contain INCREMENT followed later on the same
            // line by the second literal; '.' does not cross line breaks here.
            Regex re = new Regex(@"INCREMENT.*GALNORIO_");
            if (!re.Match(content).Success)
                throw new Exception("The license file does not have any BriveTor license information. Ensure it is an BriveTor license file downloaded from www.obrotro.com.");

            lic.Name = Path.GetFileName(Data.License.LicenseFilename);

            Data.License.Action = LicenseConfig.LicensingAction.AddLicenseFile;

            // check it is ok to add it
            LicenseManagerClient license_client;
            ClientId id;
            GetLicenseServer(db_has_license_info, out license_client, out id);

            license_client.VerifyCanAddFile(id, new FileData[] { lic }, false);

            // Failure is reported through the doer's Message, which is cleared before throwing so
            // a later check does not show it again.
            var doer = ((ConfigurationDataDoer)DataDoer).DatabaseDoer;
            if (!doer.ValidateNewDatabaseSADate())
            {
                var message = doer.Message;
                doer.Message = null;
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Runs on the worker thread: records the remote-server action, then asks the license
        /// server to activate against the server name and port entered by the user.
        /// </summary>
        void ValidatePlatinum(bool db_has_license_info)
        {
            Data.License.Action = LicenseConfig.LicensingAction.UseExistingPlatinum;
            LicenseManagerClient client;
            ClientId id;
            GetLicenseServer(db_has_license_info, out client, out id);

            client.TryActivateForPlatinumLicense(id, Data.License.PlatinumServerName, Data.License.PlatinumServerPort);

            var doer = ((ConfigurationDataDoer)DataDoer).DatabaseDoer;
            if (!doer.ValidateNewDatabaseSADate())
            {
                var message = doer.Message;
                doer.Message = null;
                throw new Exception(message);
            }
        }

        /// <summary>
        /// For a database that already holds license info, connects with that database's
        /// configuration and reads the client id from the database; otherwise returns a plain
        /// client for the current address and a new, empty ClientId.
        /// </summary>
        void GetLicenseServer(bool db_has_license_info, out LicenseManagerClient server, out ClientId client_id)
        {
            client_id = new BriveTor.ASM.Licensing.Server.ClientId();
            if (db_has_license_info)
            {
                server = ASM_TestLicenseGui.LicenseManager.Connect(new DBConfiguration(Data.Database), 
                                                Data.License.LicenseServerName, 
                                                Data.License.LicenseServerPort.ToString());

                string license_server_address, id;
                LicenseDataDoer.GetDBLicensingInfo(Data.Database, out license_server_address, out id);

                ReadOnlyClientId read_only_id = new ReadOnlyClientId(id);
                client_id = read_only_id.Read(new LicenseClient(Data.License.LicenseServerName, Data.License.LicenseServerPort, read_only_id, true));
            }
            else
            {
                server = new LicenseManagerClient(Data.License.LicenseServerName, Data.License.LicenseServerPort.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread with a new ClientId; the final argument to VerifyCanAddFile is
        /// true here but false in ValidateActivation.
        /// </summary>
        void ValidateEvaluation()
        {
            FileData lic = LicenseDataDoer.GetEvaluationLicense();
            Data.License.Action = LicenseConfig.LicensingAction.CreateEvaluation;
            LicenseManagerClient client;
            ClientId id;
            
            // gateway and lic server must be reachable
            id = new ClientId();
            client = new LicenseManagerClient(Data.License.LicenseServerName, Data.License.LicenseServerPort.ToString());

            client.VerifyCanAddFile(id, new FileData[] { lic }, true);

            var doer = ((ConfigurationDataDoer)DataDoer).DatabaseDoer;
            if (!doer.ValidateNewDatabaseSADate())
            {
                var message = doer.Message;
                doer.Message = null;
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Always allows going back, after clearing any licensing action chosen on this page.
        /// </summary>
        public override bool OnPrevious()
        {
            // reset lic info
            Data.License.Action = LicenseConfig.LicensingAction.None;

            return true;
        }

        #region events
        void lnkObrotro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string web_site = (string)lnkObrotro.Tag;
                // The address comes from the link's Tag; any failure to open it is ignored.
                Process.Start(web_site);
            }
            catch
            { // ignore it
            }
        }

        #region License Activation
        void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "License Files (*.lic)|*.lic|All Files(*.*)|*"; 
            fd.Multiselect = false;
            fd.ShowReadOnly = false;
            fd.CheckFileExists = true;


            // Starts the dialog at the current entry: the file itself if it exists, its folder if
            // the text names a folder, else the dialog default.
            if (File.Exists(txtLicFile.Text))
                fd.FileName = txtLicFile.Text;
            else if (Directory.Exists(txtLicFile.Text))
                fd.InitialDirectory = txtLicFile.Text;
            

            if (fd.ShowDialog() == DialogResult.OK)
            {
                txtLicFile.Text = fd.FileName;
            }
        }

        void LicensePage_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops show the copy cursor; anything else keeps the default effect, which
            // refuses the drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.Copy;
        }

        void LicensePage_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (data == null || !data.Any())
                return;

            // Only the first dropped path is used; checking the activate choice enables the file
            // controls and refreshes the buttons through its CheckedChanged handler.
            txtLicFile.Text = data[0];
            rdoActivate.Checked = true;
        }
        #endregion License Activation

        /// <summary>
        /// Lets the user choose a license server. The dialog reopens until a valid address connects
        /// or the user cancels; on success the page is set up again against that server.
        /// </summary>
        void btnAdvanced_Click(object sender, EventArgs e)
        {
            LicenseServerAddress.Address address = new LicenseServerAddress.Address();
            address.Machine = Data.License.LicenseServerName;
            address.Port = Data.License.LicenseServerPort;

            LicenseServerAddress control = new LicenseServerAddress(address);
            BriveTor.ASM.Common.Controls.DialogForm dialog = new BriveTor.ASM.Common.Controls.DialogForm();
            dialog.Text = "Choose an BriveTor License Server";
            // Sizes the dialog so panel1 fits the control exactly: for example a 400x200 control
            // in a 500x300 dialog whose panel is 450x250 gives 450x250.
            dialog.ClientSize = new Size(control.Width + dialog.ClientSize.Width - dialog.panel1.Width,
                                         control.Height + dialog.ClientSize.Height - dialog.panel1.Height);
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.panel1.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            dialog.StartPosition = FormStartPosition.CenterParent;
            while (dialog.ShowDialog() == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;

                try
                {
                    try
                    {
                        // Copies the dialog's fields into address, throwing on invalid input,
                        // before address is used for the connection below.
                        control.SyncWithAddress_ThrowsOnInvalidFields();

                        // check that the machine hosts the license server
                        LicenseManagerClient client = ASM_TestLicenseGui.LicenseManager.Connect(null,
                                                                             address.Machine,
                                                                             address.Port.ToString());
                        txtHostname.Text = client.HostName;
                    }
                    catch (Exception ex)
                    {
                        Host.ShowMessage(ex.Message);
                        // Any invalid field or failed connection shows a message and reopens the
                        // dialog with the same control.
                        continue;
                    }

                    // Data is updated only after the connection check above succeeds.
                    Data.License.LicenseServerName = address.Machine;
                    Data.License.LicenseServerPort = address.Port;

                    _initialised = false;
                    _override_existing = true;
                    // Forces setup to run again using the new address instead of the one stored in
                    // the database.
                    Activate();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
                break;
            }
        }

        #region Radio buttons
        /// <summary>
        /// Enables the file controls and the link only while file activation is chosen, then
        /// refreshes the buttons.
        /// </summary>
        void rdoActivate_CheckedChanged(object sender, EventArgs e)
        {
            Control[] controls = new Control[] 
            { 
                lblHostname, txtHostname, lblLicLocation, txtLicFile, btnCopyHostname, btnBrowse, lnkObrotro 
            };
            foreach (Control c in controls)
            {
                c.Enabled = rdoActivate.Checked;
            }
            CheckValidInput();
        }

        void txtLicFile_TextChanged(object sender, EventArgs e)
        {
            CheckValidInput();
        }

        void btnCopyHostname_Click(object sender, EventArgs e)
        {
            // The clipboard is left unchanged when no host name has been shown yet.
            if (!string.IsNullOrEmpty(txtHostname.Text))
                Clipboard.SetText(txtHostname.Text);
        }

        /// <summary>
        /// The group box is in the list as well as its children, so the whole remote-server group
        /// looks disabled when that choice is not selected.
        /// </summary>
        void rbActivatePlatinum_CheckedChanged(object sender, EventArgs e)
        {
            Control[] controls = new Control[]
            {
                lblPlatinumServerName, txtPlatinumLicenseServerName, gbPlatinum, lblPlatinumServerPort, txtPlatinumLicenseServerPort
            };
            foreach (Control c in controls)
            {
                c.Enabled = rbActivatePlatinum.Checked;
            }
            CheckValidInput();
        }

        void txtPlatinumLicenseServerName_TextChanged(object sender, EventArgs e)
        {
            CheckValidInput();
        }

        void txtPlatinumLicenseServerPort_TextChanged(object sender, EventArgs e)
        {
            CheckValidInput();
        }

        #endregion
        #endregion
    }
}
