using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.Facades;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Export
{
    /// <summary>
    /// Leads the batch report export: modules, then report levels and formats, then the output folder, then the
    /// progress page that exports the reports of the selected (or else all) applications.
    /// </summary>
    public class BatchExportWizardController : WizardControllerBase
    {
        public BatchExportGlobalData Data
        {
            get { return _data as BatchExportGlobalData; }
        }

        public BatchExportWizardController(IWizardHostBase host) : base(host, WebServiceFactory.WebServicesBaseUrl)
        {
            _wizardHost = host;

            Initialise();
        }

        public override void Initialise()
        {
            bool licensed = false;
            List<int> selected = UserFacade.GetSelection(Selection.Default);
            // A null result becomes an empty array, so the filter below produces an empty list
            // instead of throwing.
            Application[] applications = ApplicationFacade.GetAllApplications("batchexport", ref licensed) ?? new Application[0];

            // An empty default selection keeps every application. Otherwise only the selected ids
            // are kept: with selection {3, 7}, only apps 3 and 7 remain.
            _data = new BatchExportGlobalData
                {
                    Applications = applications.Where(app => selected.Count == 0 || selected.Contains(app.Id)).ToList(),
                    ReportLevels = new List<ReportType>()
                };
            // The kept ids are saved as the Batch selection, and the returned selection id is
            // stored on Data.
            this.Data.SelectionId = UserFacade.SetSelection(this.Data.Applications.Select(app => app.Id).ToList(), Selection.Batch);

            _dataDoer = new BatchExportDoer();

            // Page order matters: OnNext asks for the output folder when leaving the levels page,
            // before the progress page is reached.
            SetSubsequentPages(new List<WizardPageBase>
                {
                    new BatchExportModulesSelectionPage(),
                    new BatchExportLevelsSelectionPage(),
                    new BatchExportProgressPage()
                });

            base.Initialise();
        }

        public override void OnNext()
        {
            if (GetCurrentPage() is BatchExportLevelsSelectionPage)
            {
                using (FolderBrowserDialog folderDialog = new FolderBrowserDialog { Description = "Select the folder to export the reports to" })
                {
                    // Cancelling the dialog returns before base.OnNext, so the wizard stays on the
                    // levels page and BatchExportDir is unchanged.
                    if (folderDialog.ShowDialog() != DialogResult.OK)
                        return;
                    this.Data.BatchExportDir = folderDialog.SelectedPath;
                }
            }

            base.OnNext();
        }
    }

    /// <summary>
    /// The export runs on the progress page; this only carries the pages' messages.
    /// </summary>
    public class BatchExportDoer : IDataDoer
    {
        public string Message { get; set; }
        public string MessageDetails { get; set; }
        public STATE State { get; set; }
        public int NumberOfTasks { get; private set; }

        public bool ValidateData()
        {
            return true;
        }

        public bool PreRun()
        {
            return true;
        }

        public void Run()
        {
        }
    }
}
