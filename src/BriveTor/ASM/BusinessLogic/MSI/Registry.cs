/*
 * Defines numeric registry root identifiers: 0 to 3 for the four hives, plus -1 for HKLM_OR_HKCU.
 */
namespace BriveTor.ASM.BusinessLogic.MSI
{
    public class Registry
    {
        public enum RootsEnum
        {
            HKLM_OR_HKCU = -1,
            HKEY_CLASSES_ROOT = 0,
            HKEY_CURRENT_USER = 1,
            HKEY_LOCAL_MACHINE = 2,
            HKEY_USERS = 3,
        }		
    }
}
