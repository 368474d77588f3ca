/*
 * Lists the states a VM can be put in around snapshots; TakeSnapshot is the zero value.
 */
namespace VSphereVMPlugin
{
    public enum VMState
    {
        TakeSnapshot,
        PowerOffSnapshot,
        SuspendSnapshot,
        Revert,
        LeaveAlone,
        Unspecified
        
    }
}
