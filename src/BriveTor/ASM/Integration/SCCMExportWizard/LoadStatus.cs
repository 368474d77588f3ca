namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Whether the details of an entity (deployments, advertisements) have been read from ConfigMgr
    /// </summary>
    public enum LoadStatus
    {
        None,
        Loading,
        Loaded,
        /// <summary>
        /// The read was attempted and did not succeed.
        /// </summary>
        Failed,
    }
}
