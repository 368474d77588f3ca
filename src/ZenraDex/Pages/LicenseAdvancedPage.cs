/*
 * Shows a wizard page that connects to a license server, lists the licenses installed there and
 * shows the client id and description for the wizard's selected database. Activate prepares the
 * database configuration and fills the server name and port from saved settings or from a database
 * product setting. The Connect button runs LicenseManager.Connect on a background worker. The
 * completion handler then enables the page, saves the server details, reads the client id and
 * loads the license list. Later actions from the combo box, such as viewing a license or
 * refreshing the list, reuse the connected _client and _db_cfg, so Activate and a successful
 * connect must come first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Controls;
using ZenraDex.DataClasses;
using ZenraDex.Properties;
using ASM_TestLicenseGui;
using BriveTor.ASM.Licensing.Server;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace ZenraDex.Pages
{
	public class LicenseAdvancedPage : WizardPageBase<ConfigurationData>
	{
		/// <summary>
		/// Built from the wizard's database in Activate. Every ServiceHelper on this page opens its
		/// transaction against it.
		/// </summary>
		private DBConfiguration _db_cfg;
		/// <summary>
		/// Assigned on the background worker thread by backgroundWorker_DoWork. While it is null
		/// the completion handler leaves the page disabled.
		/// </summary>
		private LicenseManagerClient _client;
		private List<ActionComboItem> _action_items = new List<ActionComboItem>();

		/// <summary>
		/// Together with _last_db, this flag makes Activate re-initialise only when the wizard's
		/// database identifier has changed since the last initialisation.
		/// </summary>
		private bool _initialised = false;
		private string _last_db = null;
		/// <summary>
		/// Filled by Categorise from the page's direct child controls and re-enabled on activation
		/// and after a successful connect.
		/// </summary>
		private List<Control> _server_controls = new List<Control>();
		private List<Control> _client_descriptor_controls = new List<Control>();

		private System.ComponentModel.IContainer components = null;
		private Label lblActionDescription;
		private Label lblConnecting;
		private ComboBox cboAction;
		private Button btnPerform;
		private ProgressBar progressConnecting;
		private ListView lvLicenses;
		private ColumnHeader colLicenseId;
		private ColumnHeader colClientDescription;
		private ColumnHeader colClientId;
		private ColumnHeader colStatus;
		private Button btnConnect;
		private Label label1;
		private TextBox txtServerMachineName;
		private Label label4;
		private TextBox txtMachineId;
		private Label label2;
		private Button btnClientDescription;
		private OpenFileDialog openFileDialog1;
		private TextBox txtClientDescription;
		private TextBox txtClientId;
		private TextBox txtServerTcpPort;
		private Label label3;
		private Label lblServerMachineID;
		private Label lblError;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private Panel panel1;
		private Panel panel2;
		private WebBrowser webBrowser1;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private TableLayoutPanel tableLayoutPanel3;
		private TableLayoutPanel tableLayoutPanel4;
		private TableLayoutPanel tableLayoutPanel5;

		/// <summary>
		/// Categorise runs after InitializeComponent and iterates only the page's direct children,
		/// not the controls nested inside the panels and table layouts.
		/// </summary>
		public LicenseAdvancedPage()
			: base("Advanced licensing", "View the state of a License Server", "Need help?", BriveTor.ASM.Common.UIHelper.HelpMapping.AdvancedLicensing)
		{
			InitializeComponent();

			foreach (Control c in Controls)
			{
				Categorise(c);
			}

		}

		/// <summary>
		/// Rebuilds the list from _client.Licenses, one row per license. The row Tag holds the
		/// LicenseId that the view and export actions read back. The ServiceHelper is used only
		/// when a client id is shown, to look it up and mark that client's rows as current or
		/// previous.
		/// </summary>
		private void LoadLicenses(ServiceHelper sh)
		{
			lvLicenses.Items.Clear();
			foreach (ILicenseInfo info in _client.Licenses)
			{
				// Empty placeholders create all four sub-items up front, so the
				// SubItems[column.Index] lookups below always find a slot.
				ListViewItem item = new ListViewItem(new string[] { info.ID.Identifier, "", "", "" });
				item.Tag = info.ID;
				if (info.ClientId == null)
				{
					item.SubItems[colClientId.Index].Text = "<unassigned>";
				}
				else
				{
					item.SubItems[colClientId.Index].Text = info.ClientId.Value.Identifier;
					if (info.ClientId != null)
					{
						ClientDescriptor? desc = _client.GetClientDescriptor(info.ClientId.Value);
						if (desc != null)
						{
							// The description is fetched from the server per row. A missing
							// descriptor leaves the column empty.
							item.SubItems[colClientDescription.Index] = new ListViewItem.ListViewSubItem(item, desc.Value.Description ?? "");
						}
					}
				}
				lvLicenses.Items.Add(item);
			}

			if (lvLicenses.Items.Count > 0)
			{
				// Pre-selecting the first row means View License and Export have a target without
				// a click.
				lvLicenses.Items[0].Selected = true;
			}
			
			if( !string.IsNullOrEmpty(txtClientId.Text) )
			{
				ClientId? client_id = LicenseManager.GetClientId(_client , sh, false) ;
				ILicenseInfo available_license = _client.GetClientLicense(client_id.Value);
				foreach (ListViewItem item in lvLicenses.Items)
				{
					if (item.SubItems[colClientId.Index].Text == client_id.Value.Identifier)
					{
						// A row is "current" only when its license id equals the one the server
						// returns for this client. For example, with rows L1 and L2 for client C
						// and GetClientLicense returning L2, L2 shows "current" and L1 shows
						// "previous". If no license is returned, both rows show "previous".
						item.SubItems[colStatus.Index] = new ListViewItem.ListViewSubItem(item, available_license == null ? "previous" : item.Text == available_license.ID.Identifier ? "current" : "previous");
					}
				}
			}

			lvLicenses.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
		}
		/// <summary>
		/// Returns null when the user cancels. Otherwise the raw file bytes go to the server, and
		/// read or add failures propagate to the caller.
		/// </summary>
		private LicenseId? AddLicense(LicenseManagerClient client)
		{
			OpenFileDialog open = new OpenFileDialog();
			open.Filter = "License Files (*.clf)|*.clf|All Files(*.*)|*";
			open.Multiselect = false;
			open.ShowReadOnly = false;
			open.CheckFileExists = true;
			open.FileName = "";
			if (open.ShowDialog() == DialogResult.OK)
			{
				byte[] b = System.IO.File.ReadAllBytes(open.FileName);
				return client.AddLicense(b);
			}
			return null;
		}

		/// <summary>
		/// Reached through btnPerform with null arguments. Any exception is shown in an ErrorForm
		/// with the full exception text as technical detail.
		/// </summary>
		private void btnShowLicenseInfo_Click(object sender, EventArgs e)
		{
            try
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
                LicenseId lic_id = (LicenseId)lvLicenses.SelectedItems[0].Tag;
                ILicenseInfo[] lics = _client.Licenses;
                // The Tag holds only the id, so the full license info is looked up again by
                // identifier in a fresh list from the server. If the license is no longer there,
                // nothing is shown.
                ILicenseInfo lic = lics.FirstOrDefault(delegate(ILicenseInfo l) { return l.ID.Identifier == lic_id.Identifier; });

                if (lic == null)
                {
                    return;
                }

                InspectLicenseImpl i = new InspectLicenseImpl(lic);
                i.Dock = DockStyle.Fill;

                DialogForm f = new DialogForm();
                f.Text = "Inspect License";
                f.btnCancel.Visible = false;
                // Sizes the dialog so panel1 exactly fits the inspector. For example, an inspector
                // of 400x300, a client area of 500x380 and a panel1 of 450x320 give 450x360.
                f.ClientSize = new System.Drawing.Size(i.Width + f.ClientSize.Width - f.panel1.Width, i.Height + f.ClientSize.Height - f.panel1.Height);
                f.panel1.Controls.Add(i);
                // Moves OK into the hidden Cancel button's place.
                f.btnOK.Left = f.btnCancel.Left;
                f.ShowDialog();
            }
            catch(Exception ex)
            {
                ErrorForm er = new ErrorForm() { Message = ex.Message, Technical = ex.ToString() };
                er.ShowDialog(this);
            }
		}

		/// <summary>
		/// Runs on the UI thread after the worker finishes. ShowProgress(false) first re-enables
		/// the server fields and Connect, so if _client is still null the user can edit them and
		/// retry.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ShowProgress(false);
			if (_client != null)
			{
				EnableControls(true);
				this.txtMachineId.Text = _client.MachineId;
				// Once connected, the server name, port and Connect stay disabled until
				// ShowProgress runs again.
				txtServerMachineName.Enabled = false;
				txtServerTcpPort.Enabled = false;
				btnConnect.Enabled = false;
				this.lblError.Visible = false;
				foreach (Control c in _server_controls)
				{
					c.Enabled = true;
				}
				// The server name and port are persisted only after a connection has produced a
				// client.
				Settings.Default.LicenseServer = txtServerMachineName.Text;
				Settings.Default.LicenseServerPort = txtServerTcpPort.Text;
				Settings.Default.Save();
				try
				{
					// The client id and the license list use separate transactions. A failure
					// reading the client id therefore still lets the licenses load, with the
					// client-related status column left blank.
					using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
					{
						sh.BeginTran(TransactionLengthEnum.Short );
						ClientId client_id = LicenseManager.GetClientId(_client, sh, false);
						SetClientIdInfo(client_id);
						sh.CommitTran();
					}
				}
				catch (CryptographicException)
				{
					// GetClientId signals a database tied to another license server with a
					// CryptographicException, which this message reports.
					MessageBox.Show(this, string.Format("The database '{0}' on '{1}' has already been assigned to a different license server.", _db_cfg.ASMDatabase, _db_cfg.ServerInstance), "Database already assigned to a license server");
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Failed to retrieve the client id.");
				}
                try
                {
                    using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
                    {
                        sh.BeginTran(TransactionLengthEnum.Short );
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

		/// <summary>
		/// Export is blocked when the page shows a client id and the selected row belongs to a
		/// different client. With no client id shown, any selected license can be exported.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			if (lvLicenses.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "No license is selected", "");
				return;
			}
			if (lvLicenses.SelectedItems[0].SubItems[colClientId.Index].Text != txtClientId.Text &&
				!string.IsNullOrEmpty(txtClientId.Text))
			{
				MessageBox.Show(this, "Only the license for the current database can be transferred.", "Invalid license.");
				return;
			}
			LicenseId lic_id = (LicenseId)lvLicenses.SelectedItems[0].Tag;

			SaveFileDialog saver = new SaveFileDialog();

			saver.OverwritePrompt = true;
			saver.CheckFileExists = false;
			saver.CheckPathExists = false;
			saver.SupportMultiDottedExtensions = true;
			saver.FileName = _db_cfg.ASMDatabase + "_lanronia_export_license.xfr";
			saver.Filter = "Transfer files (*.xfr)|*.xfr|All Files|*.*";
			if (saver.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// Passed by ref to ExportLicenseFile, which may replace it. Its final value prefixes
			// the error message on failure.
			string tech = "Failed to export the license due to error: ";
			try
			{
				LicenseManager.ExportLicenseFile(_client, ref lic_id, saver.FileName, ref tech);

			}
			catch (Exception ex)
			{
				MessageBox.Show(this, tech + ex.Message, "Transfer failed");
			}
		}

		private void lvLicenses_SelectedIndexChanged(object sender, EventArgs e)
		{
            _ = lvLicenses.SelectedItems.Count;
		}

		/// <summary>
		/// The action string is updated before each step so the error message names the step that
		/// threw.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			string action = "";
			try
			{
				action = "Getting the client id from the database: " + _db_cfg.ServerInstance;
				LicenseManager.GetClientId(_client, false, "LicenseServer");
				openFileDialog1.ValidateNames = true;
				openFileDialog1.Multiselect = false;
				openFileDialog1.Filter = "License Files (*.clf)|*.clf|All Files(*.*)|*";
				openFileDialog1.CheckFileExists = true;
				openFileDialog1.CheckPathExists = true;
				openFileDialog1.FileName = "";

				if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					action = "Reading from file " + openFileDialog1.FileName;
					byte[] b = System.IO.File.ReadAllBytes(openFileDialog1.FileName);
					action = "Importing the license at the server failed";
					LicenseManager.ImportLicenseFile(_client, b);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, action + " failed due to error:\r\n" + ex.Message, "Failed to import");
			}
		}

		private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			string desc = string.Empty;
			if (cboAction.SelectedItem != null)
			{
				ActionComboItem item = (ActionComboItem)cboAction.SelectedItem;
				desc = item.Description;
			}
			lblActionDescription.Text = desc;
		}

		/// <summary>
		/// Dispatches to the button handlers with null sender and args. Add and Assign do nothing
		/// here, and Save and UpgradeMaxServerVersion have no case, so they are ignored too.
		/// </summary>
		private void btnPerform_Click(object sender, EventArgs e)
		{
			if (cboAction.SelectedItem != null)
			{
				ActionComboItem item = (ActionComboItem)cboAction.SelectedItem;
				switch (item.Action)
				{
					case ActionsEnum.Add:
					case ActionsEnum.Assign:
						// not used on this page
						break;
					case ActionsEnum.Export:
						btnExport_Click(null, null);
						break;
					case ActionsEnum.Import:
						btnImport_Click(null, null);
						break;
					case ActionsEnum.Install:
						btnInstall_Click(null, null);
						break;
					case ActionsEnum.Refresh:
						btnRetrieveLicenses_Click(null, null);
						break;
					case ActionsEnum.ViewInfo:
						btnShowLicenseInfo_Click(null, null);
						break;
				}
			}
		}

		/// <summary>
		/// Adding the license and assigning it are handled separately. A failed add stops here,
		/// while a failed or completed assignment falls through to refresh the list.
		/// </summary>
		private void btnInstall_Click(object sender, EventArgs e)
		{
			LicenseId? lic_id;
			try
			{
				lic_id = AddLicense(_client);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Failed to add the license");
				return;
			}
			try
			{
				if (lic_id != null)
				{
					using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
					{
                        sh.BeginTran(TransactionLengthEnum.Short );
						ClientId client_id;
						try
						{
							client_id = LicenseManager.GetClientId(_client, sh, false);
							SetClientIdInfo(client_id);
						}
						catch (CryptographicException)
						{
							// Rethrown as a WarningException so the outer handler reports it with
							// its assignment-failure prefix.
							throw new System.ComponentModel.WarningException(string.Format("The database '{0}' on '{1}' has already been assigned to a different license server.",
								_db_cfg.ASMDatabase, _db_cfg.ServerInstance), "Database already assigned to a license server");
						}
						if (MessageBox.Show(this, "Once assigned to the client, the license cannot be used again for any other client.\r\n" +
							"Are you sure you want to continue?", "Confirm license assignment",
							MessageBoxButtons.YesNo) == DialogResult.No)
						{
							// Returning inside the using disposes the helper without CommitTran
							// and skips the list refresh below.
							return;
						}



						LicenseManager.AssignLicense(lic_id.Value, _client, sh, client_id, txtServerMachineName.Text, txtServerTcpPort.Text);
						sh.CommitTran();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, string.Format("Failed to assign the license to the client due to error:\r\n{0}", ex.Message));
			}
			btnRetrieveLicenses_Click(null, null);

		}

		/// <summary>
		/// The client id is read in a short transaction, and the description is then set on the
		/// server outside it. Matching rows are updated in place instead of reloading the list.
		/// </summary>
		private void btnClientDescription_Click(object sender, EventArgs e)
		{
			try
			{
				ClientId client_id;
				using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
				{
                    sh.BeginTran(TransactionLengthEnum.Short );
					client_id = LicenseManager.GetClientId(_client, sh, false);
					sh.CommitTran();
				}
				_client.SetClientDescription(client_id, txtClientDescription.Text);

				foreach (ListViewItem item in lvLicenses.Items)
				{
					if (item.SubItems[colClientId.Index].Text == client_id.Identifier)
					{
						item.SubItems[colClientDescription.Index].Text = txtClientDescription.Text;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Failed to set the client description");
			}
		}

		/// <summary>
		/// Toggles only the connection inputs and progress indicator. The license area is handled
		/// separately by EnableControls.
		/// </summary>
		private void ShowProgress(bool bVisible)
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
		/// Enables the fields that need a connected client. Activate disables them, and they are
		/// enabled after a successful connect.
		/// </summary>
		private void EnableControls(bool bEnabled)
		{
			lblServerMachineID.Enabled = bEnabled;
			txtMachineId.Enabled = bEnabled;
			label3.Enabled = bEnabled;
			this.txtClientId.Enabled = bEnabled;
			label4.Enabled = bEnabled;
			txtClientDescription.Enabled = bEnabled;
			btnClientDescription.Enabled = bEnabled;
			lvLicenses.Enabled = bEnabled;
			cboAction.Enabled = bEnabled;
			btnPerform.Enabled = bEnabled;
			lblActionDescription.Visible = bEnabled;
		}

		/// <summary>
		/// Runs on the worker thread. The result goes to _client, which the completion handler
		/// reads.
		/// </summary>
		private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			_client = LicenseManager.Connect(_db_cfg, this, txtServerMachineName.Text, txtServerTcpPort.Text, "/advanced", null, false);
		}

		private void btnRetrieveLicenses_Click(object sender, EventArgs e)
		{
			try
			{
				using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
				{
                    sh.BeginTran(TransactionLengthEnum.Short );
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
		/// Only View License and Refresh are offered. Binding _action_items and DisplayMember shows
		/// each item's DisplayName.
		/// </summary>
		private void ManageLicenseServer_Load(object sender, EventArgs e)
		{
			// Collapses the panel holding the web browser.
			this.panel1.Size = new System.Drawing.Size(0, 0);


			_action_items.Clear();
			_action_items.Add(new ActionComboItem() { Action = ActionsEnum.ViewInfo, DisplayName = "View License", Description = "Shows the details of the currently selected license." });
			_action_items.Add(new ActionComboItem() { Action = ActionsEnum.Refresh, DisplayName = "Refresh", Description = "Retrieves a fresh list of all licenses installed to the license server." });

			cboAction.DataSource = _action_items;
			cboAction.DisplayMember = "DisplayName";
			
		}

		/// <summary>
		/// Clears the description first, so a failed descriptor lookup leaves an empty field
		/// instead of text from an earlier client. Lookup errors are swallowed, and
		/// btnClientDescription is enabled only when the lookup succeeds.
		/// </summary>
		private void SetClientIdInfo(ClientId client_id)
		{
			txtClientId.Text = client_id.Identifier;
			txtClientDescription.Text = "";
			foreach (Control c in _client_descriptor_controls)
			{
				c.Enabled = true;
			}
			// we're in the GUI thread
			try
			{
				ClientDescriptor? desc = _client.GetClientDescriptor(client_id);
				if (desc != null)
				{
					txtClientDescription.Text = desc.Value.Description ?? "";
				}
				btnClientDescription.Enabled = true;
			}
			catch
			{
				// ignore errors
			}
		}

		/// <summary>
		/// Controls in the descriptor pair go only to _client_descriptor_controls. Anything except
		/// Connect, the server name and the port goes to _server_controls.
		/// </summary>
		private void Categorise(Control c)
		{
			// sort the controls into 2 groups
			if (c == this.btnClientDescription || c == txtClientDescription)
			{
				_client_descriptor_controls.Add(c);
			}
			if (c != btnConnect && c != txtServerMachineName && c != txtServerTcpPort && !_client_descriptor_controls.Contains(c))
			{
				_server_controls.Add(c);
			}
		}

		/// <summary>
		/// Shows the progress indicator and starts the connection on the background worker. The
		/// completion handler finishes the work.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			this.Visible = true;
			ShowProgress(true);
			backgroundWorker.RunWorkerAsync();

		}
		/// <summary>
		/// Runs on each visit but re-initialises only when the database changed or no visit has
		/// initialised yet. It loads server defaults, then lets the database's product setting
		/// override them.
		/// </summary>
		public override void Activate()
		{
			base.Activate();
			Host.SetButtonStates(ButtonConfiguration.Back);

			if (_last_db != Data.Database.Identifier)
			{
				_initialised = false;
			}
			if (_initialised)
			{
				return;
			}
			LicenseDataDoer.InitDB();

			_db_cfg = new DBConfiguration(Data.Database);
			foreach (Control c in _server_controls)
			{
				c.Enabled = true;
			}
			this.lblError.Visible = false;

            Settings _settings = Settings.Default;
            this.txtServerMachineName.Text = _settings.LicenseServer;
            // Falls back to "localhost" and port "8079" when no server or port has been saved.
            if (string.IsNullOrEmpty(this.txtServerMachineName.Text))
                this.txtServerMachineName.Text = "localhost";

            this.txtServerTcpPort.Text = _settings.LicenseServerPort;
            if (string.IsNullOrEmpty(txtServerTcpPort.Text))
                this.txtServerTcpPort.Text = "8079";

            string url = _settings.LicenseSite;
            this.webBrowser1.Url = new Uri(url);
            
            try
            {
                using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, "LicenseServer"))
                {
                    sh.BeginTran(TransactionLengthEnum.Short );
                    string setting_value = ProductSetting.Read(sh.Transaction, "LicenseServerRemotingXml");
                    if (!string.IsNullOrEmpty(setting_value))
                    {
                        Regex re = new Regex(@"tcp\://([^\:]*):(\d*)");
                        Match m = re.Match(setting_value);
                        if (m.Success)
                        {
                            txtServerMachineName.Text = m.Groups[1].Value;
                            txtServerTcpPort.Text = m.Groups[2].Value;
                        }
                    }
                    sh.CommitTran();
                }
            }
            catch
            {
                // some client databases do not have the product setting table or records in the table.
            }

            // The license area stays disabled until a connection succeeds, and the state is
            // recorded only after everything above has run.
            EnableControls(false);
            _last_db = Data.Database.Identifier;
            _initialised = true;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. Connection fields and actions sit in table layouts inside panel2, and
		/// the web browser sits in panel1. The Load, click, selection and worker events are wired
		/// here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseAdvancedPage));
			this.lblActionDescription = new System.Windows.Forms.Label();
			this.lblConnecting = new System.Windows.Forms.Label();
			this.cboAction = new System.Windows.Forms.ComboBox();
			this.btnPerform = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.txtServerTcpPort = new System.Windows.Forms.TextBox();
			this.progressConnecting = new System.Windows.Forms.ProgressBar();
			this.label2 = new System.Windows.Forms.Label();
			this.lblServerMachineID = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lvLicenses = new System.Windows.Forms.ListView();
			this.colLicenseId = new System.Windows.Forms.ColumnHeader();
			this.colClientDescription = new System.Windows.Forms.ColumnHeader();
			this.colClientId = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.label4 = new System.Windows.Forms.Label();
			this.txtMachineId = new System.Windows.Forms.TextBox();
			this.txtClientId = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.txtClientDescription = new System.Windows.Forms.TextBox();
			this.btnClientDescription = new System.Windows.Forms.Button();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.txtServerMachineName = new System.Windows.Forms.TextBox();
			this.btnConnect = new System.Windows.Forms.Button();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.lblError = new System.Windows.Forms.Label();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblActionDescription
			// 
			resources.ApplyResources(this.lblActionDescription, "lblActionDescription");
			this.tableLayoutPanel1.SetColumnSpan(this.lblActionDescription, 3);
			this.lblActionDescription.Name = "lblActionDescription";
			// 
			// lblConnecting
			// 
			resources.ApplyResources(this.lblConnecting, "lblConnecting");
			this.lblConnecting.Name = "lblConnecting";
			// 
			// cboAction
			// 
			resources.ApplyResources(this.cboAction, "cboAction");
			this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAction.FormattingEnabled = true;
			this.cboAction.Name = "cboAction";
			this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
			// 
			// btnPerform
			// 
			resources.ApplyResources(this.btnPerform, "btnPerform");
			this.btnPerform.BackColor = System.Drawing.SystemColors.Control;
			this.btnPerform.FlatAppearance.BorderColor = System.Drawing.Color.Red;
			this.btnPerform.Name = "btnPerform";
			this.btnPerform.UseVisualStyleBackColor = false;
			this.btnPerform.Click += new System.EventHandler(this.btnPerform_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.webBrowser1);
			this.panel1.Name = "panel1";
			// 
			// webBrowser1
			// 
			resources.ApplyResources(this.webBrowser1, "webBrowser1");
			this.webBrowser1.Name = "webBrowser1";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.tableLayoutPanel1);
			this.panel2.Name = "panel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblActionDescription, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblServerMachineID, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lvLicenses, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.txtMachineId, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.txtClientId, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 6);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
			this.tableLayoutPanel2.Controls.Add(this.txtServerTcpPort, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.progressConnecting, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.lblConnecting, 1, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// txtServerTcpPort
			// 
			resources.ApplyResources(this.txtServerTcpPort, "txtServerTcpPort");
			this.txtServerTcpPort.Name = "txtServerTcpPort";
			// 
			// progressConnecting
			// 
			resources.ApplyResources(this.progressConnecting, "progressConnecting");
			this.progressConnecting.MarqueeAnimationSpeed = 20;
			this.progressConnecting.Name = "progressConnecting";
			this.progressConnecting.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblServerMachineID
			// 
			resources.ApplyResources(this.lblServerMachineID, "lblServerMachineID");
			this.lblServerMachineID.Name = "lblServerMachineID";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lvLicenses
			// 
			resources.ApplyResources(this.lvLicenses, "lvLicenses");
			this.lvLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colLicenseId,
			this.colClientDescription,
			this.colClientId,
			this.colStatus});
			this.tableLayoutPanel1.SetColumnSpan(this.lvLicenses, 3);
			this.lvLicenses.HideSelection = false;
			this.lvLicenses.MultiSelect = false;
			this.lvLicenses.Name = "lvLicenses";
			this.lvLicenses.UseCompatibleStateImageBehavior = false;
			this.lvLicenses.View = System.Windows.Forms.View.Details;
			this.lvLicenses.SelectedIndexChanged += new System.EventHandler(this.lvLicenses_SelectedIndexChanged);
			// 
			// colLicenseId
			// 
			resources.ApplyResources(this.colLicenseId, "colLicenseId");
			// 
			// colClientDescription
			// 
			resources.ApplyResources(this.colClientDescription, "colClientDescription");
			// 
			// colClientId
			// 
			resources.ApplyResources(this.colClientId, "colClientId");
			// 
			// colStatus
			// 
			resources.ApplyResources(this.colStatus, "colStatus");
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// txtMachineId
			// 
			resources.ApplyResources(this.txtMachineId, "txtMachineId");
			this.tableLayoutPanel1.SetColumnSpan(this.txtMachineId, 2);
			this.txtMachineId.Name = "txtMachineId";
			this.txtMachineId.ReadOnly = true;
			// 
			// txtClientId
			// 
			resources.ApplyResources(this.txtClientId, "txtClientId");
			this.tableLayoutPanel1.SetColumnSpan(this.txtClientId, 2);
			this.txtClientId.Name = "txtClientId";
			this.txtClientId.ReadOnly = true;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 2);
			this.tableLayoutPanel3.Controls.Add(this.txtClientDescription, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.btnClientDescription, 1, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// txtClientDescription
			// 
			resources.ApplyResources(this.txtClientDescription, "txtClientDescription");
			this.txtClientDescription.Name = "txtClientDescription";
			// 
			// btnClientDescription
			// 
			resources.ApplyResources(this.btnClientDescription, "btnClientDescription");
			this.btnClientDescription.BackColor = System.Drawing.SystemColors.Control;
			this.btnClientDescription.Name = "btnClientDescription";
			this.btnClientDescription.UseVisualStyleBackColor = false;
			this.btnClientDescription.Click += new System.EventHandler(this.btnClientDescription_Click);
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel4, 2);
			this.tableLayoutPanel4.Controls.Add(this.txtServerMachineName, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.btnConnect, 1, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// txtServerMachineName
			// 
			resources.ApplyResources(this.txtServerMachineName, "txtServerMachineName");
			this.txtServerMachineName.Name = "txtServerMachineName";
			// 
			// btnConnect
			// 
			resources.ApplyResources(this.btnConnect, "btnConnect");
			this.btnConnect.BackColor = System.Drawing.SystemColors.Control;
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.UseVisualStyleBackColor = false;
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel5, 3);
			this.tableLayoutPanel5.Controls.Add(this.btnPerform, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.cboAction, 0, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// openFileDialog1
			// 
			resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
			// 
			// lblError
			// 
			resources.ApplyResources(this.lblError, "lblError");
			this.lblError.ForeColor = System.Drawing.Color.Red;
			this.lblError.Name = "lblError";
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// LicenseAdvancedPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lblError);
			this.Name = "LicenseAdvancedPage";
			this.Load += new System.EventHandler(this.ManageLicenseServer_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanel5.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Combo box entry pairing an action with the name shown in the list and the text placed in
		/// lblActionDescription when it is selected.
		/// </summary>
		private class ActionComboItem
		{
			public ActionsEnum Action { get; set; }
			public string DisplayName { get; set; }
			public string Description { get; set; }
		}

		public enum ActionsEnum
		{
			Refresh = 0,
			Install = 1,
			Add = 2,
			ViewInfo = 3,
			Assign = 4,
			Export = 5,
			Import = 6,
			Save = 7,
			UpgradeMaxServerVersion = 8,
		}

		private delegate void Del(Control c);
    }
}
