namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// The wizard hosting the site pages: the settings it was started with.
    /// </summary>
    public interface IWizardParent
    {
        ConfigSettings ConfigSettings { get; }

        /// <summary>
        /// When true, the url page picks LanroNia's server and moves on.
        /// </summary>
        bool IsEvalInstall { get; }
    }
}
