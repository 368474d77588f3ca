/*
 * Shows a license-inspection control for the database chosen earlier in the wizard. Activate reads
 * two licensing settings from that database and uses them to build a license client and a manager
 * client. It then docks a new InspectLicenseImpl so that it fills the page. The control is rebuilt
 * only when the database identifier differs from the one last inspected. Any exception is shown in
 * an ErrorForm instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using System.Data.SqlClient;
using ASM_TestLicenseGui;
using BriveTor.ASM.Licensing.Client;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Controls;

namespace ZenraDex.Pages
{
    public partial class LicenseInspectPage : WizardPageBase
    {
        public LicenseInspectPage()
            : base("Inspect license", "Inspect the license for BriveTor", "Need help?", UIHelper.HelpMapping.wh_ch_Indexpage)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The wizard must supply ConfigurationData here, otherwise the cast throws.
        /// </summary>
        ConfigurationData Data
        {
            get
            {
                return (ConfigurationData)base.Data;
            }
        }

        private InspectLicenseImpl _license_ctrl;
        private bool _initialised;
        /// <summary>
        /// Identifier of the database whose license is on display. It is set only after the new
        /// control is added, so an unlicensed or failed load leaves it unchanged and the next
        /// activation tries again.
        /// </summary>
        private string _last_db;

        /// <summary>
        /// The page starts with only the Cancel button offered.
        /// </summary>
        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.Cancel; }
        }

        public override void Activate()
        {
            try
            {
                base.Activate();
                if (_last_db != Data.Database.Identifier)
                {
                    _initialised = false;
                }
                if (_initialised)
                {
                    return;
                }

                // Remove existing control.
                if (_license_ctrl != null && this.Controls.Contains(_license_ctrl))
                {
                    // The old control is removed before loading, so an unlicensed or failing
                    // database leaves the page empty rather than showing the previous license.
                    this.Controls.Remove(_license_ctrl);
                }

                // Inspect the license in the chosen database.
                SqlConnectionStringBuilder builder = Data.Database.GetSQLConnectionStringBuilder();
                // The using block closes the connection on the early returns and when an exception
                // is thrown.
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    SqlCommand command = connection.CreateCommand();
                    // Looks up a setting's value by joining setting names to product values.
                    // ExecuteScalar gives the first column of the first row, or null when no row
                    // matches, and the as-cast also gives null for a non-string value.
                    command.CommandText = @"select value from prod_product_setting pps
    inner join prod_setting ps on pps.setting_id = ps.setting_id
    where setting = N'LicenseServerRemotingXml'";
                    string licensing_params = command.ExecuteScalar() as string;
                    // A missing or empty remoting setting is treated as an unlicensed database;
                    // the method returns without adding a control.
                    if (string.IsNullOrEmpty(licensing_params))
                    {
                        MessageBox.Show(this, "This database is not licensed", "No license");
                        return;
                    }

                    command.CommandText = @"select value from prod_product_setting pps
    inner join prod_setting ps on pps.setting_id = ps.setting_id
    where setting = N'LicenseServerClientId'";
                    string client_id = command.ExecuteScalar() as string;
                    if (string.IsNullOrEmpty(client_id))
                    {
                        MessageBox.Show(this, "This database is not licensed", "No license");
                        return;
                    }
                    // The stored client id is read through the license client. The license client
                    // also reports the server machine and port, which the manager client needs;
                    // the port is passed as a string.
                    ReadOnlyClientId client = new ReadOnlyClientId(client_id);
                    LicenseClient license_client = new LicenseClient(licensing_params, client, false);
                    ClientId licensed_client = client.Read(license_client);
                    LicenseManagerClient manager = new LicenseManagerClient(license_client.LicenseServerMachine, license_client.LicenseServerPort.ToString());
                    _license_ctrl = new ASM_TestLicenseGui.InspectLicenseImpl(manager, licensed_client);
                    _license_ctrl.Dock = DockStyle.Fill;
                    this.Controls.Add(_license_ctrl);
                    _last_db = Data.Database.Identifier;
                }
            }
            catch (Exception ex)
            {
                // The short message goes in the main text and the full exception text, including
                // the stack trace, in the technical detail.
                ErrorForm dlg = new ErrorForm() { Message = ex.Message, Technical = ex.ToString() };
                dlg.ShowDialog(this);
            }
        }
    }
}
