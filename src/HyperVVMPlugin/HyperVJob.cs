/*
 * Defines JobState, a ushort-backed enum whose numbered states run from New (2) to Service (11).
 */
namespace HyperVVMPlugin
{
    internal enum JobState : ushort
    {
        New = 2,
        Starting = 3,
        Running = 4,
        Suspended = 5,
        ShuttingDown = 6,
        Completed = 7,
        Terminated = 8,
        Killed = 9,
        Exception = 10,
        Service = 11
    }
}
