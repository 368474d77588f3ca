namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// A ConfigMgr import of everything (standard, which the page calls quick) or of the items chosen (advanced)
    /// </summary>
    public enum ImportTypes
    {
        Standard,
        Advanced,
        /// <summary>
        /// An alias of Standard, so Quick and Standard compare equal and take the same path.
        /// </summary>
        Quick = Standard,
    }
}
