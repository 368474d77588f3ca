using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// AUTHZ_ACCESS_REQUEST: the access AuthzAccessCheck is asked about
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AccessRequest
    {
        public UInt32 DesiredAccess;
        public IntPtr PrincipalSelfSid;
        /// <summary>
        /// ObjectTypeList points to ObjectTypeListLength entries; field order must match the native
        /// struct.
        /// </summary>
        public IntPtr ObjectTypeList;
        public UInt32 ObjectTypeListLength;
        public IntPtr OptionalArguments;
    }
}
