using BriveTor.ASM.Import.OS.FirstRunWizard;

namespace BriveTor.ASM.Import.OS
{
    internal enum OSVersionType
    {
        Predecessor,
        Successor
    }		
}
