namespace BriveTor.ASM.Common.WizardFramework.Interfaces
{
    public enum STATE
    {
        NOT_STARTED,
        IN_PROGRESS,
        CANCELLED,
        WARNING,
        ERROR,
        FINISHED
    }
}
