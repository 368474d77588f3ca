/*
 * A WinForms user control that shows one license on two tabs: a Details tab with a property/value
 * grid and an entitlements grid, and a License Files tab that lists attached files and shows the
 * text of the selected one. Both constructors first build the controls in InitializeComponent and
 * then pass the license to Init, which fills both grids and binds the file list. The server-based
 * constructor fetches the license first, and if it gets none it leaves the control unfilled.
 * Choosing a file in the list decodes its bytes as UTF-8 into the read-only text box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Common.Exceptions;

namespace ASM_TestLicenseGui
{
    /// <summary>
    /// UI component to display license details.
    /// </summary>
    public class InspectLicenseImpl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView lvProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.DataGridView lvEntitlements;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.RichTextBox rtbObrotroLicenseFile;
        private System.Windows.Forms.ListBox lbObrotroFiles;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.DataGridViewTextBoxColumn cProperty;
        private System.Windows.Forms.DataGridViewTextBoxColumn cValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn cModule;
        private System.Windows.Forms.DataGridViewTextBoxColumn cLimit;
        private System.Windows.Forms.DataGridViewTextBoxColumn cAvailable;
        private System.Windows.Forms.DataGridViewTextBoxColumn cExpires;

        /// <summary>
        /// License details component.
        /// </summary>
        /// <param name="server">The LMgr client proxy that will
        /// be used to query the license.</param>
        /// <param name="client_id">The client ID to query the
        /// license for.</param>
        public InspectLicenseImpl(LicenseManagerClient server,
                                  ClientId client_id)
        {
            // This must run before Init, because Init writes rows into grids and binds a list box
            // that are only created here.
            InitializeComponent();

            ILicenseInfo lic_info = null;
            try
            {
                // Any failure from the proxy is rethrown as a plain Exception with the original
                // kept as the inner exception, so construction of the control fails.
                lic_info = server.GetClientLicense(client_id);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to retrieve the client license",
                                    ex);
            }

            // With no license, Init is skipped: both grids stay empty and the License Files tab is
            // not removed.
            if (lic_info == null)
            {
                return;
            }

            Init(lic_info);
        }

        /// <summary>
        /// License info component.
        /// </summary>
        /// <param name="lic_info">The license info instance to display.</param>
        public InspectLicenseImpl(ILicenseInfo lic_info)
        {
            InitializeComponent();
            Init(lic_info);
        }

        /// <summary>
        /// The ILicenseInfo5 check comes before any control is touched, so an older license type
        /// throws ASMException and leaves the control empty. After that check, the general
        /// properties are gathered into a list and written to the grid at the end, so Production
        /// Manager lands in the last row.
        /// </summary>
        private void Init(ILicenseInfo lic_info)
        {
            ILicenseInfo5 lc = lic_info as ILicenseInfo5;
            if (lc == null)
                throw new ASMException("The license server does not support " +
                                       "ILicenseInfo5 and needs upgrading.");

            //Populate general information
            List<KeyValuePair<string, string>> list =
                new List<KeyValuePair<string, string>>();

            //Add license stuff
            list.Add(new KeyValuePair<string, string>(
                         "License ID",
                         lic_info.ID.Identifier));
            //Add client stuff
            list.Add(new KeyValuePair<string, string>(
                         "Client ID",
                         lic_info.ClientId.HasValue ?
                            lic_info.ClientId.Value.Identifier:"<unassigned>"));
            //Add installation stuff
            list.Add(new KeyValuePair<string, string>(
                         "Installation ID",
                         lic_info.InstallID));
            // SADate is a nullable DateTime, so these two checks test the same thing.
            // DateTime.MinValue is treated as "no date", and then no Subscription Advantage row is
            // added.
            if (lc.SADate != null)
            {
                if (lc.SADate.HasValue)
                {
                    if (lc.SADate.Value != DateTime.MinValue)
                    {
                        // The date is compared with UtcNow, so it is taken to be UTC. It is shown
                        // as a local short date, prefixed with "Expired " if it is past and
                        // "Expires " otherwise.
                        string saDate = (lc.SADate.Value < DateTime.UtcNow) ?
                            "Expired " :
                            "Expires ";

                        list.Add(new KeyValuePair<string, string>(
                            "Subscription Advantage",
                            (saDate +
                             lc.SADate.Value.ToLocalTime().
                                   ToShortDateString())));
                    }
                }
            }

            // This stays "Unlicensed" unless a visible Production Manager entitlement exists. If
            // there are several, the last one wins. Entitlements whose module contains "(HIDDEN)",
            // in any case, are left out of both grids.
            string licensedVal = "Unlicensed";
            //Production manager.
            foreach (LicenseEntitlement2 entitlement in
                    from ent in lc.Entitlements
                    where ent.Module.ToUpperInvariant().Contains("(HIDDEN)") == false
                    select ent)
            {
                // The match ignores case. This entitlement only feeds the Production Manager
                // property row and never gets a row in the entitlements grid.
                if (string.Compare(entitlement.Module,
                                   "Production Manager", true) == 0)
                {
                    // Equal start and end dates mean the entitlement does not expire, so no date
                    // is shown.
                    if (entitlement.Start == entitlement.End)
                        licensedVal = "Licensed";
                    else if (entitlement.End < DateTime.UtcNow)
                        licensedVal = "Expired " +
                            entitlement.End.ToLocalTime().ToShortDateString();
                    else
                        licensedVal = "Expires " +
                            entitlement.End.ToLocalTime().ToShortDateString();
                }
                else
                {
                    // Over-use is clamped to zero. For example, a limit of 5 with current usage of
                    // 7 gives Math.Max(-2, 0) = 0.
                    int available = Math.Max((entitlement.UsageLimit -
                                               entitlement.CurrentUsage), 0);

                    //Retrieve expiration date. If the end date is set to
                    //the start date, we know the entitlement is either perpetual
                    //or a subscription, thus we display a different format
                    //in this case.
                    //We check for license impl. that express entitlements
                    //that never expire as a 0 duration time span or
                    //an end date that is the maximum assignable date in .NET.
                    string endDate =
                        (entitlement.End == entitlement.Start ||
                         entitlement.End == DateTime.MaxValue) ?
                        string.Empty :
                        entitlement.End.ToLocalTime().ToShortDateString();

                    string limit = entitlement.UsageLimit.ToString();
                    string availableVal = available.ToString();

                    // Any limit of 99999 or above is shown as "Unlimited" in both the Limit and
                    // Available columns. For example, a limit of 100000 with usage of 3 shows
                    // "Unlimited" twice, not 99997.
                    if (entitlement.UsageLimit >= 99999)
                    {
                        limit = "Unlimited";
                        availableVal = "Unlimited";
                    }

                    lvEntitlements.Rows.Add(new object[]
                                            {
                                                entitlement.Module,
                                                limit, availableVal, endDate
                                            });
                }
            }

            list.Add(new KeyValuePair<string, string>(
                     "Production Manager", licensedVal));

            foreach (KeyValuePair<string, string> item in list)
            {
                // The row values follow the column order cProperty, cValue.
                lvProperties.Rows.Add(new object[] {item.Key, item.Value});
            }

            //License Files
            if (lic_info is ILicenseInfo4)
            {
                ILicenseInfo4 li4 = (ILicenseInfo4)lic_info;
                if (li4.ObrotroLicenseFiles != null &&
                    li4.ObrotroLicenseFiles.Length > 0)
                {
                    //Init the tabpage
                    this.lbObrotroFiles.DisplayMember = "Name";
                    // DisplayMember and ValueMember are set before DataSource so the binding picks
                    // them up. After that, SelectedValue is the Data member, which the selection
                    // handler casts to byte[].
                    this.lbObrotroFiles.ValueMember = "Data";
                    this.lbObrotroFiles.DataSource = li4.ObrotroLicenseFiles;

                }
            }

            // DataSource stays null when the license is not ILicenseInfo4 or has no files. In that
            // case the License Files tab is removed rather than shown empty.
            if (this.lbObrotroFiles.DataSource == null)
                this.tabControl1.TabPages.Remove(this.tabPage2);
        }

        private void lbObrotroFiles_SelectedIndexChanged(object sender,
                                                        EventArgs e)
        {
            // An index of -1 means nothing is selected, so the text box is cleared instead of
            // casting a null value.
            if (this.lbObrotroFiles.SelectedIndex == -1)
            {
                this.rtbObrotroLicenseFile.Text = string.Empty;
                return;
            }

            byte[] data = (byte[])lbObrotroFiles.SelectedValue;
            string textData;
            try
            {
                // If decoding throws, for example on a null byte array, a fixed message is shown
                // instead of letting the exception escape the event handler.
                textData = System.Text.Encoding.UTF8.GetString(data);
            }
            catch
            {
                textData = "Error retrieving text";
            }

            this.rtbObrotroLicenseFile.Text = textData;
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, only the base class runs. The designer container is
            // disposed only on an explicit Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvProperties = new System.Windows.Forms.DataGridView();
            this.cProperty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lvEntitlements = new System.Windows.Forms.DataGridView();
            this.cModule = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cAvailable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cExpires = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.rtbObrotroLicenseFile = new System.Windows.Forms.RichTextBox();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.lbObrotroFiles = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.lvProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvEntitlements)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvProperties
            // 
            this.lvProperties.AllowUserToAddRows = false;
            this.lvProperties.AllowUserToDeleteRows = false;
            this.lvProperties.AllowUserToOrderColumns = true;
            this.lvProperties.AllowUserToResizeColumns = false;
            this.lvProperties.AllowUserToResizeRows = false;
            this.lvProperties.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lvProperties.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.lvProperties.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.lvProperties.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cProperty,
            this.cValue});
            this.lvProperties.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvProperties.GridColor = System.Drawing.SystemColors.ControlLight;
            this.lvProperties.Location = new System.Drawing.Point(3, 3);
            this.lvProperties.MultiSelect = false;
            this.lvProperties.Name = "lvProperties";
            this.lvProperties.ReadOnly = true;
            this.lvProperties.RowHeadersVisible = false;
            this.lvProperties.RowTemplate.Height = 20;
            this.lvProperties.RowTemplate.ReadOnly = true;
            this.lvProperties.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.lvProperties.Size = new System.Drawing.Size(546, 112);
            this.lvProperties.TabIndex = 3;
            // 
            // cProperty
            // 
            this.cProperty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cProperty.FillWeight = 40F;
            this.cProperty.HeaderText = "Property";
            this.cProperty.Name = "cProperty";
            this.cProperty.ReadOnly = true;
            // 
            // cValue
            // 
            this.cValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cValue.FillWeight = 60F;
            this.cValue.HeaderText = "Value";
            this.cValue.Name = "cValue";
            this.cValue.ReadOnly = true;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Property";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            // 
            // lvEntitlements
            // 
            this.lvEntitlements.AllowUserToAddRows = false;
            this.lvEntitlements.AllowUserToDeleteRows = false;
            this.lvEntitlements.AllowUserToResizeColumns = false;
            this.lvEntitlements.AllowUserToResizeRows = false;
            this.lvEntitlements.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.lvEntitlements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lvEntitlements.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.lvEntitlements.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.lvEntitlements.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cModule,
            this.cLimit,
            this.cAvailable,
            this.cExpires});
            this.lvEntitlements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEntitlements.GridColor = System.Drawing.SystemColors.ControlLight;
            this.lvEntitlements.Location = new System.Drawing.Point(3, 118);
            this.lvEntitlements.MultiSelect = false;
            this.lvEntitlements.Name = "lvEntitlements";
            this.lvEntitlements.ReadOnly = true;
            this.lvEntitlements.RowHeadersVisible = false;
            this.lvEntitlements.RowTemplate.Height = 20;
            this.lvEntitlements.RowTemplate.ReadOnly = true;
            this.lvEntitlements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.lvEntitlements.ShowCellErrors = false;
            this.lvEntitlements.ShowCellToolTips = false;
            this.lvEntitlements.ShowEditingIcon = false;
            this.lvEntitlements.ShowRowErrors = false;
            this.lvEntitlements.Size = new System.Drawing.Size(546, 196);
            this.lvEntitlements.TabIndex = 5;
            // 
            // cModule
            // 
            this.cModule.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cModule.FillWeight = 40F;
            this.cModule.HeaderText = "Module";
            this.cModule.Name = "cModule";
            this.cModule.ReadOnly = true;
            // 
            // cLimit
            // 
            this.cLimit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cLimit.FillWeight = 20F;
            this.cLimit.HeaderText = "Limit";
            this.cLimit.Name = "cLimit";
            this.cLimit.ReadOnly = true;
            // 
            // cAvailable
            // 
            this.cAvailable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cAvailable.FillWeight = 20F;
            this.cAvailable.HeaderText = "Available";
            this.cAvailable.Name = "cAvailable";
            this.cAvailable.ReadOnly = true;
            // 
            // cExpires
            // 
            this.cExpires.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cExpires.FillWeight = 20F;
            this.cExpires.HeaderText = "Expires";
            this.cExpires.Name = "cExpires";
            this.cExpires.ReadOnly = true;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Module";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Limit";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Available";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Start";
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "End";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(560, 343);
            this.tabControl1.TabIndex = 11;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvEntitlements);
            this.tabPage1.Controls.Add(this.splitter1);
            this.tabPage1.Controls.Add(this.lvProperties);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(552, 317);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Details";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(3, 115);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(546, 3);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.rtbObrotroLicenseFile);
            this.tabPage2.Controls.Add(this.splitter3);
            this.tabPage2.Controls.Add(this.lbObrotroFiles);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(552, 317);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "License Files";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // rtbObrotroLicenseFile
            // 
            this.rtbObrotroLicenseFile.DetectUrls = false;
            this.rtbObrotroLicenseFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbObrotroLicenseFile.Location = new System.Drawing.Point(3, 101);
            this.rtbObrotroLicenseFile.Name = "rtbObrotroLicenseFile";
            this.rtbObrotroLicenseFile.ReadOnly = true;
            this.rtbObrotroLicenseFile.Size = new System.Drawing.Size(546, 213);
            this.rtbObrotroLicenseFile.TabIndex = 3;
            this.rtbObrotroLicenseFile.Text = "";
            this.rtbObrotroLicenseFile.WordWrap = false;
            // 
            // splitter3
            // 
            this.splitter3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter3.Location = new System.Drawing.Point(3, 98);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(546, 3);
            this.splitter3.TabIndex = 4;
            this.splitter3.TabStop = false;
            // 
            // lbObrotroFiles
            // 
            this.lbObrotroFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbObrotroFiles.FormattingEnabled = true;
            this.lbObrotroFiles.Location = new System.Drawing.Point(3, 3);
            this.lbObrotroFiles.Name = "lbObrotroFiles";
            this.lbObrotroFiles.Size = new System.Drawing.Size(546, 95);
            this.lbObrotroFiles.TabIndex = 2;
            this.lbObrotroFiles.SelectedIndexChanged += new System.EventHandler(this.lbObrotroFiles_SelectedIndexChanged);
            // 
            // InspectLicenseImpl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "InspectLicenseImpl";
            this.Size = new System.Drawing.Size(560, 343);
            ((System.ComponentModel.ISupportInitialize)(this.lvProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvEntitlements)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
