namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The kind of virtual machine host a VM configuration uses (the VMProvider element of VMExecutionTask's
    /// configuration, parsed by name). The VM configuration wizard and the client's VM settings name the
    /// same kinds under their own names.
    /// </summary>
    public enum VMProviders
    {
        /// <summary>
        /// The later names are aliases of these four values, so any of them parses to the same
        /// kind. ToString on a value may give any of its names.
        /// </summary>
        VS,
        VSW,
        WKS,
        CUSTOM,
        virtual_server = VS,
        vmware_server = VSW,
        vmware_workstation = WKS,
        plugin = CUSTOM,
        VirtualServer = VS,
        VMWare_Server = VSW,
        VMWare_Workstation = WKS,
        ExternalProvider = CUSTOM,
        MSVIRTUALSERVER_VM_PROVIDER = VS,
        VMSERVER_VM_PROVIDER = VSW,
        WORKSTATION_VM_PROVIDER = WKS,
        EXECUTION_VM_PROVIDER_PLUGIN = CUSTOM
    }
}
