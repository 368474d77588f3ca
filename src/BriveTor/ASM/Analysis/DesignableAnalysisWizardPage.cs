namespace BriveTor.ASM.Analysis
{
    /// <summary>
    /// Analysis wizard page that can be edited in the designer.
    /// </summary>
    public partial class DesignableAnalysisWizardPage : BriveTor.ASM.EmbeddedWizard.WizardPage<AnalysisWizardData>
    {
        /// <summary>
        /// Initializes a new instance of the DesignableAnalysisWizardPage class.
        /// </summary>
        public DesignableAnalysisWizardPage()
        {
            // Closes WizardPage over AnalysisWizardData, giving derived pages a non-generic base.
            InitializeComponent();
        }
    }
}
