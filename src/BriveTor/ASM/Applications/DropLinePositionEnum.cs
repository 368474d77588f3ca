/*
 * Bit flags for drop positions. All combines the three positions into value 7.
 */
using System;

namespace BriveTor.ASM.Applications
{
    [Flags]
    public enum DropLinePositionEnum
    {
        None = 0,
        OnNode = 1,
        AboveNode = 2,
        BelowNode = 4,
        All = OnNode | AboveNode | BelowNode
    }
}
