/*
 * Lets the user pick a license server from the model and lists that server's licenses with their
 * max server version and client details. Selecting rows fills a read-only box with the chosen
 * license identifiers, one per line, which can be saved to a file or copied. An upgrade code is
 * then loaded from a file or pasted into a second box, and Upgrade hands it to the model for the
 * selected server. The list view is rebuilt after each upgrade. Each row's Tag holds its
 * ILicenseInfo, which RefreshLicenseView sets and LicensesToText reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Common.BusinessLogic;
using System.IO;

namespace ASM_TestLicenseGui
{
    public partial class LicenseUpgradeControl : UserControl
    {
        /// <summary>
        /// Shared source of the server list and per-server license lists, and the object that
        /// performs upgrades.
        /// </summary>
        private LicenseUpgradeModel _model;

        public LicenseUpgradeControl(LicenseUpgradeModel model)
        {
            _model = model;
            InitializeComponent();

            // This binding has to come after InitializeComponent, because the combo box is only
            // created there. It binds to a fresh copy of the model's server keys.
            cboLicenseServer.DataSource = _model.Servers;
        }

        private void cboLicenseServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshLicenseView();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to generate the license text for the selected licenses due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }

        /// <summary>
        /// Rebuilds the list for the selected server by looking up its licenses through the model
        /// indexer. A server missing from the model makes the indexer throw, and the calling
        /// handler reports that in a message box.
        /// </summary>
        private void RefreshLicenseView()
        {
            this.lvLicenses.Items.Clear();

            if (cboLicenseServer.SelectedItem != null)
            {
                LicenseServerLocator selected_server = (LicenseServerLocator)cboLicenseServer.SelectedItem;
                List<ILicenseInfo> pLicenses = _model[selected_server];
                foreach (ILicenseInfo lic_info in pLicenses)
                {
                    // Five cells are created up front, one for each designer column (LicenseId,
                    // Max Server Version, Client Description, ClientId, Status), so that SubItems
                    // can be indexed by column Index below.
                    ListViewItem lic_item = new ListViewItem(new string[] { lic_info.ID.Identifier, "", "", "", "" });
                    lic_item.Tag = lic_info;

                    // See what MaxServerVersion the license already has in it
                    string max_server_version = "5.2";
                    // Licenses that do not implement ILicenseInfo3 keep the "5.2" default.
                    ILicenseInfo3 lic_info3 = lic_info as ILicenseInfo3;
                    if (null != lic_info3)
                    {
                        max_server_version = lic_info3.MaxServerVersion;
                    }
                    lic_item.SubItems[colServerVersion.Index].Text = max_server_version;

                    if (lic_info.ClientId.HasValue)
                    {
                        lic_item.SubItems[colClientId.Index].Text = lic_info.ClientId.Value.Identifier;
                    }
                    else
                    {
                        lic_item.SubItems[colClientId.Index].Text = "<unassigned>";
                    }

                    // Assigned licenses need a server round trip to fetch the client description.
                    // A new LicenseManagerClient is created for each row, and if no descriptor
                    // comes back the cell stays empty.
                    if (lic_info.ClientId.HasValue)
                    {
                        LicenseManagerClient lic_client = new LicenseManagerClient(selected_server.machine, selected_server.tcp_port);
                        ClientDescriptor? client_desc = lic_client.GetClientDescriptor(lic_info.ClientId.Value);
                        if (client_desc.HasValue)
                        {
                            // A null description becomes an empty cell.
                            lic_item.SubItems[colClientDescription.Index] = new ListViewItem.ListViewSubItem(lic_item, client_desc.Value.Description ?? "");
                        }
                    }

                    this.lvLicenses.Items.Add(lic_item);
                }
            }
        }

        /// <summary>
        /// Joins the identifiers of the selected rows, putting a newline only between entries. For
        /// example, selecting A and B gives "A", newline, "B". An empty selection clears the box.
        /// </summary>
        private void LicensesToText()
        {
            StringBuilder license_list = new StringBuilder();
            foreach (ListViewItem item in this.lvLicenses.SelectedItems)
            {
                ILicenseInfo lic_info = (ILicenseInfo)item.Tag;
                if (license_list.Length != 0)
                {
                    license_list.Append(System.Environment.NewLine);
                }
                license_list.Append(lic_info.ID.Identifier);
            }

            this.rtbLicenseCodes.Text = license_list.ToString();
        }

        private void lvLicenses_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.LicensesToText();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to generate the license text for the selected licenses due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }

        /// <summary>
        /// Does nothing without a selected server. An empty upgrade box is rejected before the
        /// model is called.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(rtbUpgradeXml.Text))
                {
                    MessageBox.Show(this, "No upgrade code was specified", "No upgrade");
                    return;
                }

                if (cboLicenseServer.SelectedItem != null)
                {
                    LicenseServerLocator selected_server = (LicenseServerLocator)cboLicenseServer.SelectedItem;
                    _model.UpgradeLicenseServerVersion(selected_server, rtbUpgradeXml.Text);

                    // Refresh the view
                    RefreshLicenseView();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to upgrade with the specified license text due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }

        /// <summary>
        /// Saves the selected license identifiers, refusing when none are selected. The file is
        /// written as UTF-8.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.rtbLicenseCodes.Text))
                {
                    MessageBox.Show(this, "No text to save", "Error");
                    return;
                }

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.OverwritePrompt = true;
                dlg.FileName = "UpgradeLicenseList.txt";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    System.IO.File.WriteAllText(dlg.FileName, this.rtbLicenseCodes.Text, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to save the license list due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }

        /// <summary>
        /// Copies the selected identifiers as plain text.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.rtbLicenseCodes.Text))
            {
                MessageBox.Show(this, "No text to copy", "Error");
                return;
            }
            Clipboard.SetData(DataFormats.Text, rtbLicenseCodes.Text);
        }

        /// <summary>
        /// Replaces the upgrade box with the whole content of the chosen file. The file must exist,
        /// and the default name matches the one Save suggests.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = true;
                dlg.Multiselect = false;
                dlg.CheckFileExists = true;
                dlg.FileName = "UpgradeLicenseList.txt";

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.rtbUpgradeXml.Text = System.IO.File.ReadAllText(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to save the license list due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }

        /// <summary>
        /// Overwrites any text already in the upgrade box.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            try
            {
                this.rtbUpgradeXml.Text = Clipboard.GetText();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Failed to paste the clipboard contents due to error: {0}", ex.Message);
                MessageBox.Show(this, msg, "Error");
            }
        }
    }
}
