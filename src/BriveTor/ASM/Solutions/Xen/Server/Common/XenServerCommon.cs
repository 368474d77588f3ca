/*
 * An abstract base for Xen server code that adds nothing to XenCommon.
 */
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Server.Common
{
    public abstract class XenServerCommon : XenCommon 
 	{
    }
}
