namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// A wizard that a page can move on to its next page (a page with nothing to ask).
    /// </summary>
    public interface IHasMoreWizardSteps
    {
        /// <summary>
        /// Same as pressing Next; the current page can still refuse.
        /// </summary>
        void TriggerNext();
    }
}
