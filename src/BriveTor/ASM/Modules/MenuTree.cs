/*
 * Enumerates three tree menu levels with explicit values 0, 1 and 3.
 */
namespace BriveTor.ASM.Modules
{
    public enum menuTree
    {
        Module = 0,
        Group = 1,
        Rule = 3
    }
}
