/*
 * Lets the user choose one of two fixed site instances from a drop-down list. On Next, it writes
 * the chosen site's website and database name into the shared ConfigurationData. The list is built
 * on the first activation only. Selecting an entry updates a details label from the same fixed
 * values that OnNext stores.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;

namespace ZenraDex.Pages
{
    public partial class SiteInstanceExistingPage : WizardPageBase<ConfigurationData>
    {
        public SiteInstanceExistingPage()
            : base("Choose Site", "Select the BriveTor site you want to connect to", "", UIHelper.HelpMapping.No_Help)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Keeps later activations from rebuilding the list and resetting the selection to the
        /// first entry.
        /// </summary>
        private bool _initialised;

        public override void Activate()
        {
            base.Activate();

            if (!_initialised)
            {
                // Hard code these for now.
                DataTable tbl = new DataTable("Instances");
                tbl.Columns.Add("InstanceName", typeof(string));
                tbl.Rows.Add(new object[] { "BriveTor Site 1" });
                tbl.Rows.Add(new object[] { "BriveTor Site 2" });

                cboSiteInstance.DataSource = tbl;
                // This column supplies the combo box's Text, which OnNext and
                // GetSiteInstanceDetails compare against the fixed site names.
                cboSiteInstance.DisplayMember = "InstanceName";
                cboSiteInstance.SelectedIndex = 0;
            }

            _initialised = true;
        }

        public override bool OnNext()
        {
            // Make sure website and database name are set
            // so that Connection page view works correctly.
            base.Data.SiteInstance.Website = @"http://siteserver.example:8199/BriveTor/";
            // Any text other than the second site's name, including an empty selection, maps to
            // the first database.
            base.Data.SiteInstance.DatabaseName = cboSiteInstance.Text == "BriveTor Site 2" ? @"siteserver.example:AppDNADB2" : @"siteserver.example:AppDNADB1";

            // No validation is done, so Next always succeeds.
            return true;
        }

        private void cboSiteInstance_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblSiteDetails.Text = GetSiteInstanceDetails(cboSiteInstance.Text);
        }

        /// <summary>
        /// An unrecognised name returns an empty string, which blanks the details label.
        /// </summary>
        private string GetSiteInstanceDetails(string siteInstance)
        {
            string details = string.Empty;

            switch (siteInstance)
            {
                case "BriveTor Site 1":
                    details = String.Format("Web:{0} Database:{1}", @"http://siteserver.example:8199/BriveTor/", @"siteserver.example:AppDNADB1");
                    break;
                case "BriveTor Site 2":
                    details = String.Format("Web:{0} Database:{1}", @"http://siteserver.example:8199/BriveTor/", @"siteserver.example:AppDNADB2");
                    break;
                default:
                    break;
            }

            return details;
        }
    }
}
