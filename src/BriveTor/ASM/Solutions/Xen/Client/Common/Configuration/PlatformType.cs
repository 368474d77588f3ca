/*
 * Names the platform kinds: Desktop, Server and All.
 */
namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public enum PlatformType
    {
        Desktop,
        Server,
        All
    }
}
