/*
 * Subclasses XenServerProvider without adding members, so it behaves exactly like its base.
 */
using BriveTor.ASM.Common.VMWrapper;

namespace XenServerVMPlugin
{
    public class XenServer : XenServerProvider
    {
    }
}
