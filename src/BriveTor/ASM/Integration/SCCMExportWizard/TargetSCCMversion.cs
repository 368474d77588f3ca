namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// The ConfigMgr version of the site collected from (a site version 5.x is ConfigMgr 2012)
    /// </summary>
    public enum TargetSCCMversion
    {
        /// <summary>
        /// Underlying values follow declaration order: ConfigMgr2007 is 0 and ConfigMgr2012 is 1.
        /// </summary>
        ConfigMgr2007,
        ConfigMgr2012,
    }
}
