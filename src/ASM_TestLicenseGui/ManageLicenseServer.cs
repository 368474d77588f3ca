/*
 * A license-wizard step that connects to a license server, shows the current database's
 * installation and client ids, lists the server's licenses and runs license actions on them. The
 * constructor fills the server name and port from user settings, lets a remoting URL stored in the
 * database override them, and disables the license area. Connect runs LicenseManager.Connect on
 * the BackgroundWorker; its completion handler keeps the result in _client, saves the settings,
 * reads the client id and fills the list. The Perform button dispatches the chosen combo action to
 * one handler, and most handlers open their own short ServiceHelper transaction. _client,
 * txtClientId's text, each row's Tag and the Status column are the state these handlers and
 * Summary share.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace ASM_TestLicenseGui
{
    public partial class ManageLicenseServer : UserControl
    {
        public void TriggerPrevious()
        {
            // Reuses the Previous click handler so the host wizard can step back the same way a
            // click would; the handler ignores both arguments.
            btnPrevious_Click(null, null);
        }
        public void TriggerNext()
        {
            // Moving forward from this step ends the wizard; the host is told it finished rather
            // than being given a next control.
            _hostcontrol.TriggerLicenseWizardFinished();
        }
        /// <summary>
        /// What the license steps left: the license server connected to, the database's client id and its license.
        /// </summary>
        public String Summary
        {
            get
            {
                // Checks run from least to most connected. For example, with no connection the
                // text ends "was not licensed: no license server was connected to.", and with a
                // client id but no row marked "current" it ends "holds no license of the license
                // server host:port.".
                String database = String.Format("The database '{0}' on '{1}'", _hostcontrol.DBConfiguration.ASMDatabase, _hostcontrol.DBConfiguration.ServerInstance);
                if (_client == null)
                    return database + " was not licensed: no license server was connected to.";
                String server = String.Format("the license server {0}:{1}", _client.LicenseServerMachine, _client.LicenseServerPort);
                if (String.IsNullOrEmpty(txtClientId.Text))
                    return database + " was not licensed: its client id could not be read. Connected to " + server + ".";
                foreach (ListViewItem lvi in lvLicenses.Items)
                {
                    // The Status column is filled only by LoadLicenses when a client id is known,
                    // so a "current" row exists only after a successful load for a known client.
                    if (lvi.SubItems[colStatus.Index].Text == "current")
                        return String.Format("{0} (client {1}) holds the license {2} of {3}.", database, txtClientId.Text, lvi.Text, server);
                }
                return String.Format("{0} (client {1}) holds no license of {2}.", database, txtClientId.Text, server);
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // Hands the host, this step and the previous step to WizardComplete first, then makes
            // the previous step the host's current control.
            WizardComplete.SetWizardControl(_hostcontrol, this, _previous);
            _hostcontrol.SetCurrentWizardControl(_previous);
        }
        /// <summary>
        /// Controls the constructor enables; everything except the connection inputs and the
        /// client-description pair.
        /// </summary>
        List<Control> _server_controls = new List<Control>();
        /// <summary>
        /// The client-description text box and its Change button, enabled by SetClientIdInfo once a
        /// client id is known.
        /// </summary>
        List<Control> _client_descriptor_controls = new List<Control>();
        UserControl _previous;
        /// <summary>
        /// Supplies DBConfiguration, the database every ServiceHelper here opens, and the wizard
        /// navigation calls.
        /// </summary>
        LicenseConfigControl _hostcontrol;

        /// <summary>
        /// Null until a connection succeeds; the action handlers and UpgradeMaxServerVersion
        /// dereference it, so they are reachable only after Connect enables the license area.
        /// </summary>
        BriveTor.ASM.Common.BusinessLogic.LicenseManagerClient _client;

        /// <summary>
        /// Delegate type for the local classifier lambda in the constructor.
        /// </summary>
        delegate void Del(Control c);

        public ManageLicenseServer(LicenseConfigControl hostcontrol, UserControl previous)
        {
            InitializeComponent();
            this._hostcontrol = hostcontrol;
            this._previous = previous;

            // Sorts one control into the description list or the server list; the description
            // check runs first so the Contains test can keep those two out of the server list.
            Del InspectControl = (Control control) =>
            {
                if (control == btnClientDescription || control == txtClientDescription)
                    _client_descriptor_controls.Add(control);
                if (control != btnConnect && control != txtServerMachineName && control != txtServerTcpPort && !_client_descriptor_controls.Contains(control))
                    _server_controls.Add(control);
            };

            // Only the direct children of this control are inspected, not the controls nested in
            // the panels and group boxes.
            foreach (Control c in Controls)
            {
                InspectControl(c);
            }

            foreach (Control c in _server_controls)
            {
                c.Enabled = true;
            }

            lblError.Visible = false;

            // Falls back to "localhost" and "8079" when the saved settings are empty, matching the
            // designer defaults.
            var props = ASM_TestLicenseGui.Properties.Settings.Default;
            txtServerMachineName.Text = props.LicenseServer;
            if (String.IsNullOrEmpty(txtServerMachineName.Text))
                txtServerMachineName.Text = "localhost";
            txtServerTcpPort.Text = props.LicenseServerPort;
            if (String.IsNullOrEmpty(txtServerTcpPort.Text))
                txtServerTcpPort.Text = "8079";

            String site = props.LicenseSite;
            // The license site comes from settings; panel1, which holds the browser, is shrunk to
            // zero size on Load.
            webBrowser1.Url = new Uri(site);

            try
            {
                // The database's own record of its license server wins over the saved settings, so
                // a database already licensed elsewhere shows that server first.
                using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                {
                    sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                    String server = BriveTor.ASM.BusinessLogic.ProductSetting.Read(sh.Transaction, "LicenseServerRemotingXml");
                    if (!String.IsNullOrEmpty(server))
                    {
                        const String SERVER_PATTERN = @"tcp\://([^\:]*):(\d*)";
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(SERVER_PATTERN);
                        System.Text.RegularExpressions.Match m = r.Match(server);
                        if (m.Success)
                        {
                            txtServerMachineName.Text = m.Groups[1].Value;
                            txtServerTcpPort.Text = m.Groups[2].Value;
                        }
                    }
                    sh.CommitTran();
                }
                
            }
            catch { }

            // The client and license area stays disabled until a connection succeeds in
            // backgroundWorker_RunWorkerCompleted.
            EnableControls(false);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.Visible = true;
            // Disables the connection inputs and shows the marquee before the connect runs off the
            // UI thread, so a second click cannot start the worker again while it is busy.
            ShowProgress(true);
            backgroundWorker.RunWorkerAsync();
        }
        /// <summary>
        /// Shows the database's client id and then tries to fetch its stored description from the
        /// server.
        /// </summary>
        private void SetClientIdInfo(BriveTor.ASM.Licensing.Server.ClientId client_id)
        {
            txtClientId.Text = client_id.Identifier;
            // Cleared first so a failed descriptor lookup does not leave a description belonging
            // to an earlier client.
            txtClientDescription.Text = "";
            foreach (Control c in _client_descriptor_controls)
                c.Enabled = true;
            try
            {
                var cd = _client.GetClientDescriptor(client_id);
                if (cd != null)
                {
                    txtClientDescription.Text = cd.Value.Description ?? "";
                }
                // Reached only when the descriptor call does not throw; on a failure the Change
                // button keeps whatever state it had.
                btnClientDescription.Enabled = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Rebuilds the license list from _client.Licenses; the ServiceHelper is used only to read
        /// the database's client id for the Status column.
        /// </summary>
        void LoadLicenses(BriveTor.ASM.BusinessLogic.ServiceHelper sh)
        {
            {
                lvLicenses.Items.Clear();
                foreach (var license in _client.Licenses)
                {
                    {
                        // Five cells, one per column in designer order, so the SubItems[col.Index]
                        // lookups below address the right cell.
                        ListViewItem lvi = new ListViewItem(new string[] { license.ID.Identifier, "", "", "", "" });
                        // The Tag holds the LicenseId that Assign, Export and View read back from
                        // the selected row.
                        lvi.Tag = license.ID;
                        // Licenses that do not expose ILicenseInfo3 are shown with the fixed
                        // version "5.2".
                        String server_version = "5.2";
                        var license3 = license as BriveTor.ASM.Licensing.Server.ILicenseInfo3;
                        if (license3 != null)
                            server_version = license3.MaxServerVersion;
                        lvi.SubItems[colServerVersion.Index].Text = server_version;
                        lvi.SubItems[colClientId.Index].Text =
                            license.ClientId == null
                            ? "<unassigned>"
                            : license.ClientId.Value.Identifier;
                        if (license.ClientId != null)
                        {
                            var cd = _client.GetClientDescriptor(license.ClientId.Value);
                            if (cd != null)
                            {
                                // The description cell is replaced with a new subitem rather than
                                // having its text set; either way it is the third cell of the row.
                                lvi.SubItems[colClientDescription.Index] = new ListViewItem.ListViewSubItem(lvi, cd.Value.Description ?? "");
                            }
                        }
                        lvLicenses.Items.Add(lvi);
                    }
                }
                // Selects the first row so single-license actions have a target without a click.
                if (lvLicenses.Items.Count > 0)
                    lvLicenses.Items[0].Selected = true;
                // Status is only worked out when the database's client id was read. Each row of
                // that client gets "current" if it is the license the server reports for the
                // client, otherwise "previous"; for client C1 holding L2, rows L1 and L2 of C1
                // become "previous" and "current".
                if (!String.IsNullOrEmpty(txtClientId.Text))
                {
                    var client_id = LicenseManager.GetClientId(_client, sh, false);
                    var license = _client.GetClientLicense(client_id);
                    foreach (ListViewItem lvi in lvLicenses.Items)
                    {
                        if (lvi.SubItems[colClientId.Index].Text == client_id.Identifier)
                        {
                            lvi.SubItems[colStatus.Index] = new ListViewItem.ListViewSubItem(lvi, license == null
                                ? "previous"
                                : lvi.Text == license.ID.Identifier
                                    ? "current"
                                    : "previous");
                        }
                    }
                }
                // Column widths follow the new cell text after every reload.
                lvLicenses.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// Lets the user pick a license file and uploads its bytes to the server; returns null if
        /// the dialog is cancelled, and read or upload exceptions reach the caller.
        /// </summary>
        BriveTor.ASM.Licensing.Server.LicenseId? AddLicense(BriveTor.ASM.Common.BusinessLogic.LicenseManagerClient client)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "License Files (*.clf)|*.clf|All Files(*.*)|*";
            ofd.Multiselect = false;
            ofd.ShowReadOnly = false;
            ofd.CheckFileExists = true;
            ofd.FileName = "";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                var license = System.IO.File.ReadAllBytes(ofd.FileName);
                return client.AddLicense(license);
            }
            return null;
        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The new license id is not needed here because the whole list is reloaded
                // afterwards.
                AddLicense(_client);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Failed to add the license");
                // Returning skips the reload, so a failed add leaves the list as it was.
                return;
            }
            try
            {
                using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, null))
                {
                    sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                    LoadLicenses(sh);
                    sh.CommitTran();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Failed to retrieve the available licenses");
            }
        }

        /// <summary>
        /// Builds the action list once the control loads; the list order is the order shown in the
        /// combo.
        /// </summary>
        private void ManageLicenseServer_Load(object sender, EventArgs e)
        {
            panel1.Size = new System.Drawing.Size(0,0);
            _action_items.Clear();
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Add, DisplayName = "Add license", Description = "Add a new license to the license server. Does not affect the licensing of the current database." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Assign, DisplayName = "Assign license", Description = "Assign a license that is already in the license server to the currently selected database." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.UpgradeMaxServerVersion, DisplayName = "Upgrade Max Server Version", Description = "When upgrading the installed version of BriveTor, the license may need to be upgraded to allow use with that version of BriveTor." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Export, DisplayName = "Transfer out", Description = "Use this to move a license to a different license server. Exports the license from this database and license server, disabling the current database." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Import, DisplayName = "Transfer in", Description = "Allows an import license, which has been downloaded from the the BriveTor portal after submitting an exported license, to be assigned to this license server and database. Re-enables the database." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Install, DisplayName = "Install license", Description = "Performs an Add and Assign in one step. Use this to assign a license that has been freshly downloaded from the BriveTor portal to the current dataabase." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.Refresh, DisplayName = "Refresh", Description = "Retrieves a fresh list of all licenses instaleld to the license server." });
            _action_items.Add(new ActionComboItem { Action = ManageLicenseServer.ActionsEnum.ViewInfo, DisplayName = "View License", Description = "Shows the details of the currently selected license." });
            // Binding the list raises SelectedIndexChanged, which fills lblActionDescription for
            // the initially selected action.
            cboAction.DataSource = _action_items;
            cboAction.DisplayMember = "DisplayName";
      }
        /// <summary>
        /// Assigns the selected license to this database's client id inside one transaction, then
        /// reloads the list in the same transaction.
        /// </summary>
        private void btnAssignLicense_Click(object sender, EventArgs e)
        {
            if (lvLicenses.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "You must select a license");
                return;
            }
            if (lvLicenses.SelectedItems.Count > 1)
            {
                MessageBox.Show(this, "Only one license can be selected");
                return;
            }
            try
            {
                using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                {
                    sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                    BriveTor.ASM.Licensing.Server.ClientId client_id;
                    try
                    {
                        // A CryptographicException here is taken to mean the database's client id
                        // belongs to another license server, and is turned into a WarningException
                        // so the outer catch shows that message.
                        client_id = LicenseManager.GetClientId(_client, sh, false);
                        SetClientIdInfo(client_id);
                    }
                    catch (System.Security.Cryptography.CryptographicException)
                    {
                        throw new System.ComponentModel.WarningException(
                            String.Format("The database '{0}' on '{1}' has already been assigned to a different license server.", _hostcontrol.DBConfiguration.ASMDatabase, _hostcontrol.DBConfiguration.ServerInstance),
                            "Database already assigned to a license server");
                    }

                    // Declining returns before AssignLicense and before CommitTran is reached.
                    if (DialogResult.No == MessageBox.Show(this, "Once assigned to the client, the license cannot be used again for any other client.\r\nAre you sure you want to continue?",
                        "Confirm license assignment", MessageBoxButtons.YesNo))
                    {
                        return;
                    }

                    // The server name and port typed in the connection box are handed on with the
                    // assignment.
                    LicenseManager.AssignLicense((BriveTor.ASM.Licensing.Server.LicenseId)lvLicenses.SelectedItems[0].Tag, _client, sh, client_id, txtServerMachineName.Text, txtServerTcpPort.Text);
                    try
                    {
                        var clientDescriptor = _client.GetClientDescriptor(client_id);
                        // Gives the client a default description of the SQL Server instance name
                        // only when it has none; any failure here is ignored because the license
                        // is already assigned.
                        if (String.IsNullOrEmpty(clientDescriptor.Value.Description))
                            _client.SetClientDescription(client_id, _hostcontrol.DBConfiguration.ServerInstance);
                    }
                    catch
                    {
                        // not a big deal, ignore it.
                    }
                    try
                    {
                        LoadLicenses(sh);
                    }
                    catch (Exception ex)
                    {
                        // A reload failure is rethrown so the outer catch reports it and
                        // CommitTran is skipped.
                        throw new System.ComponentModel.WarningException(ex.Message, "Failed to retrieve the available licenses");
                    }
                    sh.CommitTran();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, String.Format("Failed to assign the license to the client due to error:\r\n{0}", ex.Message));
            }
        }

        private void btnShowLicenseInfo_Click(object sender, EventArgs e)
        {
            if (lvLicenses.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "You must select a license");
                return;
            }
            if (lvLicenses.SelectedItems.Count > 1)
            {
                MessageBox.Show(this, "Only one license can be selected");
                return;
            }
            // Matches by identifier string against the live license collection rather than reusing
            // the row, so the dialog gets the full license object.
            var licenseid = (BriveTor.ASM.Licensing.Server.LicenseId)lvLicenses.SelectedItems[0].Tag;
            foreach (var lic in _client.Licenses)
            {
                {
                    if (lic.ID.Identifier == licenseid.Identifier)
                    {
                        LicenseInfoDlg licinfodlg = new LicenseInfoDlg(lic);
                        licinfodlg.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the list from the server; also reached through the Refresh action and at the end
        /// of Install.
        /// </summary>
        private void btnRetrieveLicenses_Click(object sender, EventArgs e)
        {
            try
            {
                using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                {
                    sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                    LoadLicenses(sh);
                    sh.CommitTran();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Failed to retrieve the available licenses");
            }
        }

        /// <summary>
        /// Add followed by Assign: the file is uploaded first, and the returned id is then assigned
        /// to this database's client.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            BriveTor.ASM.Licensing.Server.LicenseId? license = null;
            try
            {
                license = AddLicense(_client);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Failed to add the license");
                return;
            }

            try
            {
                // A cancelled file dialog gives null, so nothing is assigned and only the final
                // refresh runs.
                if (license != null)
                {
                    using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                    {
                        sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                        BriveTor.ASM.Licensing.Server.ClientId client_id;
                        try
                        {
                            client_id = LicenseManager.GetClientId(_client, sh, false);
                            SetClientIdInfo(client_id);
                        }
                        catch (System.Security.Cryptography.CryptographicException)
                        {
                            throw new System.ComponentModel.WarningException(
                                String.Format("The database '{0}' on '{1}' has already been assigned to a different license server.", _hostcontrol.DBConfiguration.ASMDatabase, _hostcontrol.DBConfiguration.ServerInstance),
                                "Database already assigned to a license server");
                        }


                        // The license was already added, so answering No leaves it on the server
                        // unassigned; the return also skips the final refresh.
                        if (DialogResult.No == MessageBox.Show(this, "Once assigned to the client, the license cannot be used again for any other client.\r\nAre you sure you want to continue?",
                            "Confirm license assignment", MessageBoxButtons.YesNo))
                        {
                            return;
                        }

                        LicenseManager.AssignLicense(license.Value, _client, sh, client_id, txtServerMachineName.Text, txtServerTcpPort.Text);
                        sh.CommitTran();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, String.Format("Failed to assign the license to the client due to error:\r\n{0}", ex.Message));
            }
            // Runs after a successful assignment and after an assignment error, so the list shows
            // whatever state the server reached.
            btnRetrieveLicenses_Click(null, null);
        }
        private void ManageLicenseServer_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the typed description for this database's client and updates the matching rows in
        /// place without a reload.
        /// </summary>
        private void btnClientDescription_Click(object sender, EventArgs e)
        {
            try
            {
                BriveTor.ASM.Licensing.Server.ClientId client_id;
                using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                {
                    sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                    client_id = LicenseManager.GetClientId(_client, sh, false);
                    // The transaction only reads the client id and is committed before the remote
                    // description call.
                    sh.CommitTran();
                }
                _client.SetClientDescription(client_id, txtClientDescription.Text);
                foreach (ListViewItem lvi in lvLicenses.Items)
                {
                    if (lvi.SubItems[colClientId.Index].Text == client_id.Identifier)
                    {
                        lvi.SubItems[colClientDescription.Index].Text = txtClientDescription.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Failed to set the client description");
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The connection inputs are enabled exactly when the progress label and marquee are
        /// hidden.
        /// </summary>
        void ShowProgress(Boolean bVisible)
        {
            txtServerTcpPort.Enabled = !bVisible;
            label1.Enabled = !bVisible;
            label2.Enabled = !bVisible;
            txtServerMachineName.Enabled = !bVisible;
            btnConnect.Enabled = !bVisible;

            lblConnecting.Visible = bVisible;
            progressConnecting.Visible = bVisible;
        }
        /// <summary>
        /// Switches the client and license area as one group; the action description label is
        /// hidden rather than disabled.
        /// </summary>
        void EnableControls(Boolean bEnabled)
        {
            lblServerMachineID.Enabled = bEnabled;
            txtMachineId.Enabled = bEnabled;
            label3.Enabled = bEnabled;
            txtClientId.Enabled = bEnabled;
            label4.Enabled = bEnabled;
            txtClientDescription.Enabled = bEnabled;
            btnClientDescription.Enabled = bEnabled;
            lvLicenses.Enabled = bEnabled;
            cboAction.Enabled = bEnabled;
            btnPerform.Enabled = bEnabled;
            lblActionDescription.Visible = bEnabled;
        }
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread; success is judged only by whether _client ends up set.
            _client = LicenseManager.Connect(_hostcontrol.DBConfiguration, this, txtServerMachineName.Text, txtServerTcpPort.Text, "/advanced", null, false);
        }

        /// <summary>
        /// Runs after the worker ends. On a failed connect only the progress is hidden and the
        /// inputs are re-enabled; on success the connection inputs stay disabled.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ShowProgress(false);
            if (_client != null)
            {
                EnableControls(true);
                txtMachineId.Text = _client.MachineId;
                txtServerMachineName.Enabled = false;
                txtServerTcpPort.Enabled = false;
                btnConnect.Enabled = false;
                lblError.Visible = false;
                foreach (Control c in _server_controls)
                {
                    c.Enabled = true;
                }
                // Settings are saved only after a successful connection, so a failed attempt never
                // replaces a working server address.
                var props = ASM_TestLicenseGui.Properties.Settings.Default;
                props.LicenseServer = txtServerMachineName.Text;
                props.LicenseServerPort = txtServerTcpPort.Text;
                props.Save();
                // Client id and license list are read in separate transactions, so a database
                // already tied to another server still shows the server's licenses.
                try
                {
                    using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                    {
                        sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                        BriveTor.ASM.Licensing.Server.ClientId client_id = LicenseManager.GetClientId(_client, sh, false);
                        SetClientIdInfo(client_id);
                        sh.CommitTran();
                    }
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    MessageBox.Show(this, String.Format("The database '{0}' on '{1}' has already been assigned to a different license server.", _hostcontrol.DBConfiguration.ASMDatabase, _hostcontrol.DBConfiguration.ServerInstance),
                        "Database already assigned to a license server");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Failed to retrieve the client id.");
                }
                try
                {
                    using (BriveTor.ASM.BusinessLogic.ServiceHelper sh = new BriveTor.ASM.BusinessLogic.ServiceHelper(_hostcontrol.DBConfiguration, false, "LicenseServer"))
                    {
                        sh.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                        LoadLicenses(sh);
                        sh.CommitTran();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Failed to retrieve the available licenses");
                }
                lvLicenses.Focus();
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (lvLicenses.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "No license is selected","");
                return;
            }
            // A license can be exported only if it belongs to this database's client; when no
            // client id is known any row is accepted. With client "C1", a row showing
            // "<unassigned>" is refused.
            if (lvLicenses.SelectedItems[0].SubItems[colClientId.Index].Text != txtClientId.Text && !String.IsNullOrEmpty(txtClientId.Text))
            {
                MessageBox.Show(this, "Only the license for the current database can be transferred.","Invalid license.");
                return;
            }
            var licenseid = (BriveTor.ASM.Licensing.Server.LicenseId)lvLicenses.SelectedItems[0].Tag;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = false;
            sfd.SupportMultiDottedExtensions = true;
            // The default file name starts with the database name so exports from several
            // databases do not collide.
            sfd.FileName = _hostcontrol.DBConfiguration.ASMDatabase + "_lanronia_export_license.xfr";
            sfd.Filter = "Transfer files (*.xfr)|*.xfr|All Files|*.*";
            if (sfd.ShowDialog(this) != DialogResult.OK)
                return;
            // Passed by ref, so ExportLicenseFile can change the prefix that is shown if it
            // throws.
            String msg = "Failed to export the license due to error: ";
            try
            {
                LicenseManager.ExportLicenseFile(_client, ref licenseid, sfd.FileName, ref msg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, msg + ex.Message, "Transfer failed");
                return;
            }
        }

        private void lvLicenses_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Holds the step that was running so the error box can say where the import stopped.
            String currStep = "";
            try
            {
                currStep = "Getting the client id from the database: " + _hostcontrol.DBConfiguration.ServerInstance;
                // The result is not used; an exception here stops the import before any file is
                // chosen.
                LicenseManager.GetClientId(_client, false, "LicenseServer");
                openFileDialog1.ValidateNames = true;
                openFileDialog1.Multiselect = false;
                openFileDialog1.Filter = "License Files (*.clf)|*.clf|All Files(*.*)|*";
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.CheckPathExists = true;
                openFileDialog1.FileName = "";
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    currStep = "Reading from file " + openFileDialog1.FileName;
                    byte[] license = System.IO.File.ReadAllBytes(openFileDialog1.FileName);
                    currStep = "Importing the license at the server failed";
                    LicenseManager.ImportLicenseFile(_client, license);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(this, currStep + " failed due to error:\r\n" + ex.Message, "Failed to import");
            }
        }
        public enum ActionsEnum { Refresh, Install, Add, ViewInfo, Assign, Export, Import, Save, UpgradeMaxServerVersion }
        /// <summary>
        /// One combo entry: DisplayName is the text shown through DisplayMember, Description fills
        /// the label under the list, Action selects the handler in btnPerform_Click.
        /// </summary>
        class ActionComboItem
        {
            public ActionsEnum Action { get; set; }
            public String DisplayName { get; set; }
            public String Description { get; set; }
        }
        List<ActionComboItem> _action_items = new List<ActionComboItem>();
        /// <summary>
        /// A null selection, such as while the data source is being set, clears the description.
        /// </summary>
        private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {

            String text = String.Empty;
            if (cboAction.SelectedItem != null)
            {
                ActionComboItem ac = (ActionComboItem)cboAction.SelectedItem;
                text = ac.Description;
            }
            lblActionDescription.Text = text;
        }

        /// <summary>
        /// Calls the matching handler with null arguments; none of those handlers reads sender or
        /// e.
        /// </summary>
        private void btnPerform_Click(object sender, EventArgs e)
        {
            if(cboAction.SelectedItem != null)
            {
                ActionComboItem ac = (ActionComboItem)cboAction.SelectedItem;
                switch ( ac.Action )
                {
                    case ManageLicenseServer.ActionsEnum.Add:
                        btnAdd_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.Assign:
                        btnAssignLicense_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.Export:
                        btnExport_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.Import:
                        btnImport_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.Install:
                        btnInstall_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.Refresh:
                        btnRetrieveLicenses_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.ViewInfo:
                        btnShowLicenseInfo_Click(null, null);
                        break;
                    case ManageLicenseServer.ActionsEnum.UpgradeMaxServerVersion:
                        UpgradeMaxServerVersion();
                        break;
                }

            }
        }

        /// <summary>
        /// Shows the license upgrade dialog for every license on the connected server, grouped
        /// under a single server key.
        /// </summary>
        private void UpgradeMaxServerVersion()
        {
            var dict = new Dictionary<LicenseServerLocator, List<BriveTor.ASM.Licensing.Server.ILicenseInfo>>();
            var id = new LicenseServerLocator();
            id.machine = _client.LicenseServerMachine;
            id.tcp_port = _client.LicenseServerPort;
            dict[id] = new List<BriveTor.ASM.Licensing.Server.ILicenseInfo>();
            foreach ( var x in _client.Licenses )
            {
                dict[id].Add(x);
            }
            LicenseUpgradeModel model = new LicenseUpgradeModel(dict);
            LicenseUpgradeControl control = new LicenseUpgradeControl(model);
            control.Dock = DockStyle.Fill;
            BriveTor.ASM.Common.Controls.DialogForm form = new BriveTor.ASM.Common.Controls.DialogForm();
            form.Text = "Upgrade Licenses' Max Server Version";
            form.btnCancel.Visible = false;
            // Keeps the form's margin around panel1 while making panel1 the control's size. For a
            // 400x300 control, a 500x400 client area and a 480x350 panel, the new client area is
            // 420x350.
            form.ClientSize = new System.Drawing.Size(control.Width + form.ClientSize.Width - form.panel1.Width,
                control.Height + form.ClientSize.Height - form.panel1.Height);
            form.panel1.Controls.Add(control);
            // With Cancel hidden, OK takes Cancel's place.
            form.btnOK.Left = form.btnCancel.Left;
            form.ShowDialog();
        }
    }
}
