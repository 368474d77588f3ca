
/*
 * Enumerates whether an operating system version is the predecessor or the successor.
 */
namespace BriveTor.ASM.Import.OS
{
    internal enum OSVersionType
    {
        Predecessor,
        Successor
    }		
}
