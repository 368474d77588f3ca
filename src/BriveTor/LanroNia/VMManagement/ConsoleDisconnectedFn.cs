/*
 * Parameterless callback that ProcessMonitor runs when the watched process exits.
 */
namespace BriveTor.LanroNia.VMManagement {
    public delegate void ConsoleDisconnectedFn();
}
