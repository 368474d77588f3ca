using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// An advanced ConfigMgr import: connects to the site, discovers its packages and applications (the new and
    /// changed ones checked) and lets the user choose which to import
    /// </summary>
    public class IntegrationImportAdvancedPage : WizardPageBase<IntegrationImportGlobalData>
    {
        private readonly Label lblMessage = new Label { Location = new Point(10, 5), Size = new Size(560, 18) };
        /// <summary>
        /// Items are listed by their Name. The check marks are copied back to the objects' Selected
        /// only in OnNext.
        /// </summary>
        private readonly CheckedListBox lstPackages = new CheckedListBox { Location = new Point(10, 45), Size = new Size(275, 250), CheckOnClick = true, DisplayMember = "Name" };
        private readonly CheckedListBox lstApplications = new CheckedListBox { Location = new Point(295, 45), Size = new Size(275, 250), CheckOnClick = true, DisplayMember = "Name" };
        private BackgroundWorker _discovery;

        public IntegrationImportAdvancedPage()
            : base("Advanced Import", "Choose the packages and applications to import", "Need help?", UIHelper.HelpMapping.ImportTypesPage)
        {
            Controls.Add(lblMessage);
            Controls.Add(new Label { Text = "Packages:", Location = new Point(10, 27), Size = new Size(200, 16) });
            Controls.Add(new Label { Text = "Applications:", Location = new Point(295, 27), Size = new Size(200, 16) });
            Controls.Add(lstPackages);
            Controls.Add(lstApplications);
        }

        public override void Activate()
        {
            base.Activate();
            // Discovery runs only while there is no collector. A kept collector is shown again, so
            // coming back to this page keeps the earlier choices.
            if (Data.Collector == null)
                Discover();
            else
                ShowDiscovered();
        }

        /// <summary>
        /// Connects and discovers again (the connection details changed)
        /// </summary>
        public void ForceReloadAll()
        {
            // The old collector is disposed before it is dropped, and a fresh discovery uses the
            // details that are stored now.
            if (Data.Collector != null)
                Data.Collector.Dispose();
            Data.Collector = null;
            Discover();
        }

        private void Discover()
        {
            // While a discovery is running, a second call returns without starting another.
            if (_discovery != null && _discovery.IsBusy)
                return;
            lstPackages.Items.Clear();
            lstApplications.Items.Clear();
            // Only Cancel is enabled during discovery, so OnNext cannot run on a half-built
            // collector. Completion turns the buttons back on, after both success and failure.
            Host.WizardController.SetButtonStates(ButtonConfiguration.OnlyCancel);
            IntegrationImportController controller = (IntegrationImportController)Host.WizardController;
            _discovery = new BackgroundWorker { WorkerReportsProgress = true };
            // ProgressChanged and RunWorkerCompleted run on the UI thread that started the worker,
            // so they may touch controls. DoWork must not.
            _discovery.ProgressChanged += (sender, e) => lblMessage.Text = (string)e.UserState;
            _discovery.DoWork += (sender, e) =>
            {
                _discovery.ReportProgress(0, string.Format("Connecting to ConfigMgr site {0}.", Data.SCCMSite));
                // This cancel event starts unset, and nothing on this page sets it.
                Collector collector = new Collector(Data.SCCMServer, Data.SCCMSite, Data.SCCMUsername, Data.SCCMPassword, new ManualResetEvent(false));
                XmlDocument stateData = new XmlDocument();
                // The OnRequestSCCMStateData handler, if there is one, fills the document. Without
                // a handler, discovery gets an empty document.
                controller.MakeRequestForSCCMStateData(collector.Site, stateData);
                collector.DiscoverSummaries((percent, action) => _discovery.ReportProgress(percent, action), stateData);
                e.Result = collector;
            };
            _discovery.RunWorkerCompleted += (sender, e) =>
            {
                Host.WizardController.SetButtonStates(ButtonConfiguration.AllExceptFinish);
                // After a failure Collector stays null, so OnNext refuses to move on and the next
                // Activate discovers again.
                if (e.Error != null)
                {
                    lblMessage.Text = "Unable to discover the ConfigMgr data: " + e.Error.Message;
                    return;
                }
                lblMessage.Text = "";
                Data.Collector = (Collector)e.Result;
                ShowDiscovered();
            };
            _discovery.RunWorkerAsync();
        }

        private void ShowDiscovered()
        {
            lstPackages.Items.Clear();
            foreach (WqlPackage package in Data.Collector.DiscoveredPackages)
                lstPackages.Items.Add(package, package.Selected);
            lstApplications.Items.Clear();
            foreach (WqlApplication application in Data.Collector.DiscoveredApplications)
                lstApplications.Items.Add(application, application.Selected);
        }

        public override bool OnNext()
        {
            if (Data.Collector == null)
                return false;
            // The check marks are written back to Selected so that the run and a later return to
            // this page see the same choice.
            for (int i = 0; i < lstPackages.Items.Count; i++)
                ((WqlPackage)lstPackages.Items[i]).Selected = lstPackages.GetItemChecked(i);
            for (int i = 0; i < lstApplications.Items.Count; i++)
                ((WqlApplication)lstApplications.Items[i]).Selected = lstApplications.GetItemChecked(i);

            Data.ImportTasksInfo.Clear();
            // There is one summary entry for packages and one for applications; the counts come
            // from the checked boxes.
            ImportTaskInformation packages = new ImportTaskInformation();
            packages.ImportSource = ImportSources.SCCM;
            packages.TaskName = "ConfigMgr Import";
            packages.TaskSummary = string.Format("{0} selected packages will be imported.", lstPackages.CheckedItems.Count);
            packages.EstimatedTime = new TimeSpan(0, 0, -1);
            Data.ImportTasksInfo.Add(packages);
            ImportTaskInformation applications = new ImportTaskInformation();
            applications.ImportSource = ImportSources.SCCM;
            applications.TaskName = "ConfigMgr Import";
            applications.TaskSummary = string.Format("{0} selected applications will be imported.", lstApplications.CheckedItems.Count);
            applications.EstimatedTime = new TimeSpan(0, 0, -1);
            Data.ImportTasksInfo.Add(applications);
            return true;
        }
    }
}
