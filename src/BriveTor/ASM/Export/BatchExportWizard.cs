using BriveTor.ASM.Common.WizardFramework;

namespace BriveTor.ASM.Export
{
    /// <summary>
    /// The Tools > Report Export wizard (BatchExportWizardController), shown over the main window.
    /// </summary>
    public partial class BatchExportWizard : WizardHostWorkFlowForm
    {
        private readonly BatchExportWizardController _controller;

        public BatchExportWizard(ASMParent asmparent)
        {
            InitializeComponent();
            // Owner is set so the wizard stays above the main window and minimises along with it.
            Owner = asmparent;
            _controller = new BatchExportWizardController(this);
            WizardController = _controller;
        }
    }
}
