namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// A wizard page that sets itself up for the wizard hosting it when it is first shown.
    /// </summary>
    public interface IWizardFeatureEntryPoint
    {
        void FeatureEntryPoint();

        /// <summary>
        /// Set before FeatureEntryPoint; without it the page skips setup.
        /// </summary>
        IWizardParent WizardParentControl { get; set; }
    }
}
