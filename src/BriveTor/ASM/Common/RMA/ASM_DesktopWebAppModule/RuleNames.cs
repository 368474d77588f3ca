/*
 * Declares one module's rule identifier strings as const fields whose values copy their field
 * names character for character, so every value in the class is unique. The segment after DWA_
 * (AX, OS, BHO, EXTERNAL, PLUGINS, x64) sorts the names into families. No field links a name to
 * one of the group constants.
 */
namespace BriveTor.ASM.Common.RMA.ASM_DesktopWebAppModule
{
    public class RuleNames
    {

        public const string DWA_AX_ALL_DISABLED_001 = "DWA_AX_ALL_DISABLED_001";

        public const string DWA_AX_CLIENT_ALL_001 = "DWA_AX_CLIENT_ALL_001";

        public const string DWA_AX_CLIENT_MISSING_001 = "DWA_AX_CLIENT_MISSING_001";

        public const string DWA_AX_DISABLE_001 = "DWA_AX_DISABLE_001";

        public const string DWA_AX_EXT_DOM_001 = "DWA_AX_EXT_DOM_001";

        public const string DWA_AX_EXTERNAL_001 = "DWA_AX_EXTERNAL_001";

        public const string DWA_AX_NOTSAFESCRIPTING_001 = "DWA_AX_NOTSAFESCRIPTING_001";

        public const string DWA_AX_PROVIDED_001 = "DWA_AX_PROVIDED_001";

        public const string DWA_AX_SAFESCRIPTINGBLOCKED_001 = "DWA_AX_SAFESCRIPTINGBLOCKED_001";

        public const string DWA_AX_SERVER_001 = "DWA_AX_SERVER_001";

        public const string DWA_AX_UNSIGNED_001 = "DWA_AX_UNSIGNED_001";

        public const string DWA_AX_ZINTERNET_SCRIPT_DISABLED_001 = "DWA_AX_ZINTERNET_SCRIPT_DISABLED_001";

        public const string DWA_AX_ZINTRA_SCRIPT_DISABLED_001 = "DWA_AX_ZINTRA_SCRIPT_DISABLED_001";


        public const string DWA_OS_INET_GOPHER_001 = "DWA_OS_INET_GOPHER_001";

        /// <summary>
        /// The lowercase a and b endings are part of the values, and C# string equality is
        /// case-sensitive, so DWA_OS_UAC_015A would not match. The Vista module instead has UAC_015
        /// and UAC_015b, UAC_017 and UAC_022, with no DWA_OS_ prefix.
        /// </summary>
        public const string DWA_OS_UAC_015a = "DWA_OS_UAC_015a";

        public const string DWA_OS_UAC_015b = "DWA_OS_UAC_015b";

        public const string DWA_OS_UAC_017a = "DWA_OS_UAC_017a";

        public const string DWA_OS_UAC_017b = "DWA_OS_UAC_017b";

        public const string DWA_OS_UAC_022a = "DWA_OS_UAC_022a";

        public const string DWA_OS_UAC_022b = "DWA_OS_UAC_022b";

        public const string DWA_OS_VDEPNX_001 = "DWA_OS_VDEPNX_001";


        public const string DWA_BHO_001 = "DWA_BHO_001";


        public const string DWA_EXTERNAL_PLUGINS_001 = "DWA_EXTERNAL_PLUGINS_001";


        public const string DWA_PLUGINS_001 = "DWA_PLUGINS_001";


        /// <summary>
        /// The lowercase x stays in the value, matching the casing of the DWA_x64 group constant.
        /// </summary>
        public const string DWA_x64_001 = "DWA_x64_001";

        public const string DWA_x64_002 = "DWA_x64_002";

	}
}
