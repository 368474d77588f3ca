namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Where the AD/ConfigMgr import wizard runs: embedded in the client (collects and uploads to the server) or
    /// in the external export tool (collects to a file for an indirect import). The pages name the two modes
    /// Normal/Standalone and the export tool Import.
    /// </summary>
    public enum WizardMode
    {
        Embedded,
        External,
        /// <summary>
        /// Normal and Standalone both equal Embedded (0) and Import equals External (1), so
        /// comparisons cannot tell the aliases apart.
        /// </summary>
        Normal = Embedded,
        Standalone = Embedded,
        Import = External,
    }
}
