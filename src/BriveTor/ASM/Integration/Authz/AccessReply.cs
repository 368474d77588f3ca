using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// AUTHZ_ACCESS_REPLY: where AuthzAccessCheck writes the access granted and the error of each object type
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AccessReply
    {
        /// <summary>
        /// ResultListLength gives the entry count of the arrays that GrantedAccessMask and Error
        /// point to.
        /// </summary>
        public UInt32 ResultListLength;
        public IntPtr GrantedAccessMask;
        public IntPtr SaclEvaluationResults;
        public IntPtr Error;
    }
}
