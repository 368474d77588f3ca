using System;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.EmbeddedWizard;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Imports an OS snapshot MSI as an OS image: the image's details, the import, its relationships to the other images, and the summary.
    /// </summary>
    public class ImportOSWizard : WizardBase<ImportOSData>
    {
        /// <summary>
        /// Raised when the user asks to analyse the modules the import affects.
        /// </summary>
        public event EventHandler<AnalysisTargetInfoEventArgs> AnalysisRequest;

        /// <summary>
        /// Pages run in the order added: details, import, relationships, then the summary.
        /// </summary>
        protected override void LoadPages()
        {
            AddPage(new OSInfoWizardPage());
            AddPage(new OSImportWizardPage());
            AddPage(new OSRelationshipsWizardPage());

            var finishPage = new OSFinishWizardPage();
            // The finish page's request is raised again with the wizard as sender, so listeners
            // only need the wizard's event.
            finishPage.AnalysisRequest += (s, e) =>
            {
                if (AnalysisRequest != null)
                {
                    AnalysisRequest(this, e);
                }
            };
            AddPage(finishPage);
        }
    }
}
