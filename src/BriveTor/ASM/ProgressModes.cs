/*
 * Enumerates progress colour modes, and status modes from Initial through Increment to Complete.
 */
namespace BriveTor.ASM
{
    public enum ProgressColourModes
    {
        Success = 0,
        Warning = 1,
        Error = 2,
        None = 3
    }

    public enum ProgressStatusModes
    {
        Initial = 0,
        Increment = 1,
        Complete = 2
    }
}
