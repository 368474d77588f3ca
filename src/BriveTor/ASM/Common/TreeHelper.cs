/*
 * Enumerates three tree menu levels with explicit values 0, 1 and 3.
 */
using BriveTor.ASM.Applications;

namespace BriveTor.ASM.Common
{
    public enum menuTree
    {
        Module = 0,
        Group = 1,
        Rule = 3
    }
}
