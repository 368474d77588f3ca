/*
 * Declares string constants in three classes: identifiers for rules, for rule groups and for the
 * one module. Each value is spelled exactly like its field name. No member links a rule to a group
 * or to the module. Sibling namespaces reuse the same three class names, so code importing two of
 * them must qualify which RuleNames it means.
 */
namespace BriveTor.ASM.Common.RMA.ASM_64Bit
{
    /// <summary>
    /// These are const fields, so their values are compiled into every calling assembly. A changed
    /// value reaches callers only after they are rebuilt.
    /// </summary>
    public class RuleNames
    {
        public const string xPAE_001 = "xPAE_001";
        public const string DRVSYS_001 = "DRVSYS_001";
        public const string DRVx64_001 = "DRVx64_001";
        public const string DRVx64_002 = "DRVx64_002";
        /// <summary>
        /// A letter suffix makes a separate identifier. DRVx64_002a and DRVx64_002 are different
        /// strings, and default case-sensitive equality treats them as unrelated.
        /// </summary>
        public const string DRVx64_002a = "DRVx64_002a";
        public const string x32_001 = "x32_001";
        public const string x32_002 = "x32_002";
        public const string x32_003 = "x32_003";
        /// <summary>
        /// The x64_HCP_ entries use the same kinds and numbers as the W2K8_HCP_ entries in the
        /// ASM_Win2008Module namespace, except for W2K8_HCP_INI_002.
        /// </summary>
        public const string x64_HCP_BAT_001 = "x64_HCP_BAT_001";
        public const string x64_HCP_CA_001 = "x64_HCP_CA_001";
        public const string x64_HCP_CONFIG_001 = "x64_HCP_CONFIG_001";
        public const string x64_HCP_DIR_001 = "x64_HCP_DIR_001";
        public const string x64_HCP_DRLOC_001 = "x64_HCP_DRLOC_001";
        public const string x64_HCP_ENV_001 = "x64_HCP_ENV_001";
        public const string x64_HCP_FILE_001 = "x64_HCP_FILE_001";
        public const string x64_HCP_INI_001 = "x64_HCP_INI_001";
        public const string x64_HCP_ODBC_001 = "x64_HCP_ODBC_001";
        public const string x64_HCP_PROP_001 = "x64_HCP_PROP_001";
        public const string x64_HCP_REG_001 = "x64_HCP_REG_001";
        public const string x64_HCP_SCUT_001 = "x64_HCP_SCUT_001";
        public const string x64_HCP_SCUT_002 = "x64_HCP_SCUT_002";
        public const string x64_HCP_SCUT_003 = "x64_HCP_SCUT_003";
        public const string x64_HCP_SERV_001 = "x64_HCP_SERV_001";
        public const string x64_HCP_VERB_001 = "x64_HCP_VERB_001";
        public const string x64_OSV_001 = "x64_OSV_001";
        public const string x64_SHELL32_001 = "x64_SHELL32_001";
        public const string x64_SHELL32_001b = "x64_SHELL32_001b";
        public const string xDOS_001 = "xDOS_001";
        public const string xDOS_001b = "xDOS_001b";
        public const string DRV_001 = "DRV_001";
        public const string x16_001 = "x16_001";
        public const string x16_002 = "x16_002";
        public const string x16_002b = "x16_002b";
        public const string x16_003 = "x16_003";
        public const string x64DEPNX_001 = "x64DEPNX_001";
    }

    public class RuleGroupNames
    {
        public const string x16Bit = "x16Bit";
        public const string x32DRV = "x32DRV";
        public const string OSV64 = "OSV64";
        public const string DEPREC64 = "DEPREC64";
        public const string SHELL = "SHELL";
        public const string HARDCODEDx64 = "HARDCODEDx64";
    }

    public class RuleModuleNames
    {
        public const string x64BitModule = "x64BitModule";
    }
} // End of namespace BriveTor.ASM.Common.RMA.ASM_64Bit
