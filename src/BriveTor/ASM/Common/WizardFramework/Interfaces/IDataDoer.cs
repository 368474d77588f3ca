/*
 * Contract for a work unit: validation, a boolean pre-run, Run, then message, STATE and task-count
 * reporting.
 */
namespace BriveTor.ASM.Common.WizardFramework.Interfaces
{
    public interface IDataDoer
    {
        bool ValidateData();
        bool PreRun();
        void Run();
        string Message { get; set; }
        string MessageDetails { get; set; }
        STATE State { get; set; }
        int NumberOfTasks { get; }
    }
}
