namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// The source the wizard imports from: Active Directory, a ConfigMgr server, or a file from the export tool
    /// </summary>
    public enum ImportSources
    {
        /// <summary>
        /// None is zero, so an unset ImportSources field reads as None.
        /// </summary>
        None,
        AD,
        SCCM,
        Indirect,
        /// <summary>
        /// An alias of AD: both names compare equal and share one value.
        /// </summary>
        ActiveDirectory = AD,
    }
}
