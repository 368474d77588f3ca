/*
 * Declares a dashboard control contract of two parameterless void methods.
 */
namespace BriveTor.ASM.Dashboard
{
    public interface IDashboardControl
    {
        void DoThings();
        void ThingsDone();
    }
}
