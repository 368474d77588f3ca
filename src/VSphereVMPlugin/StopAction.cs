/*
 * Lists the ways a VM can be left after use; Undefined is the zero default value.
 */
namespace VSphereVMPlugin
{
    public enum StopAction
    {
        Undefined,
        PowerOff,
        Suspend,
        Revert,
        LeaveRunning


    }
}
