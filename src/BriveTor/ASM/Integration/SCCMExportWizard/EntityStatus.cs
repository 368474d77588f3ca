namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// How an entity found in ConfigMgr compares with the state data of the last import
    /// </summary>
    public enum EntityStatus
    {
        /// <summary>
        /// Unchanged is the first member and so the default value of an EntityStatus.
        /// </summary>
        Unchanged,
        New,
        Modified,
        Removed,
    }
}
