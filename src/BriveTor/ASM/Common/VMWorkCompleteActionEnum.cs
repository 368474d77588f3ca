namespace BriveTor.ASM.Common
{
    /// <summary>
    /// What is done with the capture VM when its work is complete (VMExecutionTask's VMCleanupAction attribute,
    /// parsed by name); the client's VM settings name the same actions under their own names.
    /// </summary>
    public enum VMWorkCompleteActionEnum
    {
        NoAction,
        ForceOff,
        SaveState,
        /// <summary>
        /// These three are aliases, so either name parses to the same action.
        /// </summary>
        LeaveRunning = NoAction,
        PowerOff = ForceOff,
        Suspend = SaveState
    }
}
