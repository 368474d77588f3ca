using System;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// OBJECT_TYPE_LIST: an object type (a GUID) the access check is made for
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ObjectTypeList
    {
        public UInt16 Level;
        public UInt16 Sbz;
        /// <summary>
        /// Points to a GUID that must not move during the check.
        /// </summary>
        public IntPtr ObjectType;
    }
}
