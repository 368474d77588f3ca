/*
 * Enumerates settings contexts with explicit values 0 to 12, from import analysis through
 * reporting, modules and files to application attributes.
 */
namespace BriveTor.ASM
{
    public enum SettingsContext
    {
        ImportAnalyse = 0,
        Reporting = 1,
        Modules = 2,
        Files = 3,
        SelfProvisioning = 4,
        Login = 5,
        WebImport = 6,
        InstallCapture = 7,
        MultiOS = 8,
        Discovery = 9,
        ActiveDirectory = 10,
        SCCM = 11,
        ApplicationAttributes = 12
    }
}
