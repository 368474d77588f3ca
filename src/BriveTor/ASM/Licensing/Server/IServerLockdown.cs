/*
 * Reads a machine id and reports install-ID and lockdown error text.
 */
namespace BriveTor.ASM.Licensing.Server
{
    public interface IServerLockdown
    {
        string GetMachineId();
        string GetInstallIDErrors(string install_id);
        string GetLockdownErrors { get; }
    }
}
