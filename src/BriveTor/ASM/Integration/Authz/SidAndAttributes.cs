using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// SID_AND_ATTRIBUTES: a group SID added to an Authz client context
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SidAndAttributes
    {
        /// <summary>
        /// Address of SID bytes that must not move while native code reads them.
        /// </summary>
        public IntPtr Sid;
        public SidAttributes Attributes;
    }
}
