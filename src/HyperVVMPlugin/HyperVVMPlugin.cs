/*
 * Declares StopAction, a public choice of stop behaviour, and the internal VMState enum that the
 * state-selection page stores in HyperVContext.CleanupState.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.VMWrapper;

namespace HyperVVMPlugin
{
    public enum StopAction
    {
        Undefined = 0,
        PowerOff = 1,
        Suspend = 2,
        Revert = 3,
        LeaveRunning = 4
    }

    internal enum VMState
    {
        TakeSnapshot = 0,
        PowerOffSnapshot = 1,
        SuspendSnapshot = 2,
        Revert = 3,
        LeaveAlone = 4,
        Unspecified = 5
    }
}
