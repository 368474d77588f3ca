using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// The ConfigMgr server, site and credentials to collect from; the next page connects with them
    /// </summary>
    public class SCCMServerDetailsPage : WizardPageBase<IntegrationImportGlobalData>
    {
        /// <summary>
        /// The entered values live only in these boxes until OnNext copies them into Data.
        /// </summary>
        private readonly TextBox txtServer = new TextBox();
        private readonly TextBox txtSite = new TextBox();
        private readonly TextBox txtUsername = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };

        public SCCMServerDetailsPage()
            : base("ConfigMgr Connection Details", "Enter the server details and your credentials", "Need help?", UIHelper.HelpMapping.SCCMConnectedImport)
        {
            AddField("Server:", txtServer, 20);
            AddField("Site code (optional):", txtSite, 50);
            AddField("Username:", txtUsername, 80);
            AddField("Password:", txtPassword, 110);
        }

        /// <summary>
        /// Places a label and its box on one row, with rows 30 px apart. For example, top 20 puts
        /// the label at (20, 23) and the box from (160, 20) to (420, 40). The 3 px drop lines the
        /// label text up with the box text.
        /// </summary>
        private void AddField(string label, TextBox box, int top)
        {
            Controls.Add(new Label { Text = label, Location = new Point(20, top + 3), Size = new Size(130, 20) });
            box.Location = new Point(160, top);
            box.Size = new Size(260, 20);
            Controls.Add(box);
        }

        /// <summary>
        /// These return the live text, which can differ from Data until OnNext succeeds.
        /// </summary>
        public string SCCMServer
        {
            get { return txtServer.Text; }
        }

        public string SCCMSite
        {
            get { return txtSite.Text; }
        }

        public string SCCMUsername
        {
            get { return txtUsername.Text; }
        }

        public string SCCMPassword
        {
            get { return txtPassword.Text; }
        }

        /// <summary>
        /// Reloaded from Data so that returning to this page shows the stored values.
        /// </summary>
        public override void Activate()
        {
            txtServer.Text = Data.SCCMServer;
            txtSite.Text = Data.SCCMSite;
            txtUsername.Text = Data.SCCMUsername;
            txtPassword.Text = Data.SCCMPassword;
            base.Activate();
        }

        public override bool OnNext()
        {
            // Only the server is required; site, username and password may be empty. A server made
            // only of spaces passes this check.
            if (txtServer.Text == "")
            {
                MessageBox.Show("Please enter the ConfigMgr server.");
                return false;
            }
            // Data is written only after the check passes, so a rejected Next leaves the earlier
            // values unchanged.
            Data.SCCMServer = txtServer.Text;
            Data.SCCMSite = txtSite.Text;
            Data.SCCMUsername = txtUsername.Text;
            Data.SCCMPassword = txtPassword.Text;
            return true;
        }
    }
}
