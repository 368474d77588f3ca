using System;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// The SE_GROUP_* attributes of a group SID
    /// </summary>
    [Flags]
    public enum SidAttributes : uint
    {
        /// <summary>
        /// Combined as bits; values must match the native constants.
        /// </summary>
        GroupMandatory = 0x00000001,
        GroupEnabledByDefault = 0x00000002,
        GroupEnabled = 0x00000004,
    }
}
