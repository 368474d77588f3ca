/*
 * Five VM state options; default(VMState) is PowerOffSnapshot, not Unspecified.
 */
namespace XenServerVMPlugin
{
    public enum VMState
    {
        PowerOffSnapshot,
        SuspendSnapshot,
        Revert,
        LeaveAlone,
        Unspecified
    }
}
