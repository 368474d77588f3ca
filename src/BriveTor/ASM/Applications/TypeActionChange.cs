/*
 * Enumerates four change kinds with explicit values zero through three.
 */
namespace BriveTor.ASM.Applications
{
    public enum TypeActionChange
    {
        Deleted = 0,
        Added = 1,
        SetAsPrimary = 2,
        Created = 3
    }
}
