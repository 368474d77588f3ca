namespace BriveTor.ASM.Common.WizardFramework.Interfaces
{
    public enum STATE
    {
        NOT_STARTED,
        IN_PROGRESS,
        CANCELLED,
        WARNING,
        ERROR,
        FINISHED,
        // the names the configuration wizard's data doers (ZenraDex) give these states
        READY = NOT_STARTED,
        NotRun = NOT_STARTED,
        RUNNING = IN_PROGRESS,
        Running = IN_PROGRESS,
        STARTED = IN_PROGRESS,
        FAILED = ERROR,
        Terminated = ERROR,
        OK = FINISHED,
        Success = FINISHED,
        Completed = FINISHED
    }
}
