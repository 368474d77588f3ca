using BriveTor.ASM.Win2008R2.OSV8R2;

namespace BriveTor.ASM.Win2008Module.OSV8
{
    /// <summary>
    /// The fix of a launch condition that stops the install: the Server 2008 R2 module's, which serves for Windows Server 2008.
    /// </summary>
    class OSV_Common : W2K8R2_OSV_Common
    {
    }
}
