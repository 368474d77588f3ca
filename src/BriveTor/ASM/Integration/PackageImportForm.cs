using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// Shows the managed packages brought in by the last AD/ConfigMgr import (ASMMoe), with their installations,
    /// sources and targets, for review.
    /// </summary>
    internal partial class PackageImportForm : BaseForm
    {
        public PackageImportForm()
            : base(UIHelper.HelpMapping.PackageImportForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            base.Activated();
            RefreshData();
        }

        private void RefreshData()
        {
            // The button is disabled during the query and re-enabled in the finally block, so
            // cancels and errors also restore it.
            btnRefresh.Enabled = false;

            try
            {
                DeployedPackage[] packages;
                using (BriveTor.ASM.Facades.ASMMoe asm = new BriveTor.ASM.Facades.ASMMoe())
                {
                    using (ServiceCallForm scf = new ServiceCallForm("Retrieving deployed packages", true))
                    {
                        IAsyncResult retval = asm.BeginGetDeployedPackages(UserProfile.Instance.Session, null,
                                                                           scf.ServiceFinished, null);
                        // On cancel the pending call is dropped and the grid keeps its previous
                        // contents.
                        if (scf.ShowDialog(ParentForm, retval) != DialogResult.OK)
                        {
                            asm.CancelAsync(null);
                            return;
                        }
                        packages = asm.EndGetDeployedPackages(retval);
                    }
                    // The latest-import text comes from a plain call made after the dialog closes.
                    lblLastImport.Text = "Last import: " + asm.GetLatestImport(UserProfile.Instance.Session);
                }
                gridPackages.DataSource = packages;
            }
            catch (Exception ex)
            {
                // Server faults are unwrapped and logged before their message is shown.
                ex = WebServiceFactory.unwrap_and_log_exception(ex);
                using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while retrieving the imported packages.", ex.Message))
                    mb.ShowDialog(this);
            }
            finally
            {
                btnRefresh.Enabled = true;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }
    }
}
