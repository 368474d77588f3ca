/*
 * Declares rule, rule group and module identifiers for one module as public const strings, each
 * equal to its field name. Most rule families end in the digit 8 before the underscore. The
 * W2K8_HCP_ and OBS8_ families repeat the layout of the x64_HCP_ and OBS3_ families in sibling
 * namespaces. No member maps a rule to one of the group strings or to the module string. Suffix
 * numbers skip values and sometimes carry lowercase letters, so callers should treat every name as
 * an exact, case-sensitive key.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win2008Module
{
    /// <summary>
    /// Const values are inlined into referencing assemblies, so renaming a value here affects
    /// callers only after they recompile. Since each value equals its name, nameof on a field gives
    /// the same text.
    /// </summary>
    public class RuleNames
    {
        public const string MAN8_001 = "MAN8_001";
        public const string BP8_001 = "BP8_001";
        public const string BP8_002 = "BP8_002";
        public const string BP8_003 = "BP8_003";
        public const string BP8_004 = "BP8_004";
        public const string BP8_005 = "BP8_005";
        public const string CLUST_001 = "CLUST_001";
        public const string CSCC8_001 = "CSCC8_001";
        public const string CSCC8_002 = "CSCC8_002";
        public const string DC8_003 = "DC8_003";
        public const string DEP8_001 = "DEP8_001";
        public const string DEP8_002 = "DEP8_002";
        public const string DEP8_003 = "DEP8_003";
        public const string DEP8_004 = "DEP8_004";
        public const string DEP8_005 = "DEP8_005";
        public const string DEP8_006 = "DEP8_006";
        /// <summary>
        /// DEP8_ numbers jump from 006 to 009, and DRV8_ numbers jump from 004 to 007. Suffix
        /// numbers are labels, not positions.
        /// </summary>
        public const string DEP8_009 = "DEP8_009";
        public const string DOTNET8_001 = "DOTNET8_001";
        public const string DOTNET8_002 = "DOTNET8_002";
        public const string GINA8_001 = "GINA8_001";
        public const string GINA8_002 = "GINA8_002";
        public const string NET8_001 = "NET8_001";
        public const string NET8_002 = "NET8_002";
        public const string OER8_001 = "OER8_001";
        public const string PERM8_001 = "PERM8_001";
        public const string SEH8_001 = "SEH8_001";
        public const string SEH8_002 = "SEH8_002";
        public const string SL8_001 = "SL8_001";
        public const string SL8_002 = "SL8_002";
        public const string DRV8_001 = "DRV8_001";
        public const string DRV8_002 = "DRV8_002";
        public const string DRV8_003 = "DRV8_003";
        public const string DRV8_004 = "DRV8_004";
        public const string DRV8_007 = "DRV8_007";
        public const string ATC8_001 = "ATC8_001";
        public const string IIS8_001 = "IIS8_001";
        public const string IIS8_002 = "IIS8_002";
        public const string IIS8_003 = "IIS8_003";
        public const string ODBC8_001 = "ODBC8_001";
        public const string WSK8_001 = "WSK8_001";
        public const string W2K8_HCP_BAT_001 = "W2K8_HCP_BAT_001";
        public const string W2K8_HCP_CA_001 = "W2K8_HCP_CA_001";
        public const string W2K8_HCP_CONFIG_001 = "W2K8_HCP_CONFIG_001";
        public const string W2K8_HCP_DIR_001 = "W2K8_HCP_DIR_001";
        public const string W2K8_HCP_DRLOC_001 = "W2K8_HCP_DRLOC_001";
        public const string W2K8_HCP_ENV_001 = "W2K8_HCP_ENV_001";
        public const string W2K8_HCP_FILE_001 = "W2K8_HCP_FILE_001";
        public const string W2K8_HCP_INI_001 = "W2K8_HCP_INI_001";
        /// <summary>
        /// W2K8_HCP_INI_002 is the only HCP entry here with no x64_HCP_ counterpart in the
        /// ASM_64Bit namespace.
        /// </summary>
        public const string W2K8_HCP_INI_002 = "W2K8_HCP_INI_002";
        public const string W2K8_HCP_ODBC_001 = "W2K8_HCP_ODBC_001";
        public const string W2K8_HCP_PROP_001 = "W2K8_HCP_PROP_001";
        public const string W2K8_HCP_REG_001 = "W2K8_HCP_REG_001";
        public const string W2K8_HCP_SCUT_001 = "W2K8_HCP_SCUT_001";
        public const string W2K8_HCP_SCUT_002 = "W2K8_HCP_SCUT_002";
        public const string W2K8_HCP_SCUT_003 = "W2K8_HCP_SCUT_003";
        public const string W2K8_HCP_SERV_001 = "W2K8_HCP_SERV_001";
        public const string W2K8_HCP_VERB_001 = "W2K8_HCP_VERB_001";
        public const string OBS8_MISSING_001 = "OBS8_MISSING_001";
        public const string OBS8_MISSING64_001 = "OBS8_MISSING64_001";
        public const string OBS8_WIN2000_001 = "OBS8_WIN2000_001";
        public const string OBS8_WIN2000_002 = "OBS8_WIN2000_002";
        public const string OBS8_WIN2000_003 = "OBS8_WIN2000_003";
        public const string OBS8_WIN2000_004 = "OBS8_WIN2000_004";
        /// <summary>
        /// OBS8_WIN2003_001 to 004 extend the OBS3_ layout of the Win2003 module. The MISSING and
        /// WIN2000 entries above keep the same suffixes used there.
        /// </summary>
        public const string OBS8_WIN2003_001 = "OBS8_WIN2003_001";
        public const string OBS8_WIN2003_002 = "OBS8_WIN2003_002";
        public const string OBS8_WIN2003_003 = "OBS8_WIN2003_003";
        public const string OBS8_WIN2003_004 = "OBS8_WIN2003_004";
        public const string OSV8_001 = "OSV8_001";
        public const string OSV8_002 = "OSV8_002";
        /// <summary>
        /// S0I8 is written with the digit zero after the S, both in these rule names and in the
        /// S0I8 group. A lookup written with the letter O will not match.
        /// </summary>
        public const string S0I8_001 = "S0I8_001";
        public const string S0I8_002 = "S0I8_002";
        public const string S0I8_003 = "S0I8_003";
        public const string ADSI_001 = "ADSI_001";
        public const string FIRE_001 = "FIRE_001";
        public const string CORE_001 = "CORE_001";
        /// <summary>
        /// DEPREC_CORE_001 ends with the text CORE_001, so a suffix match on CORE_001 would catch
        /// both entries.
        /// </summary>
        public const string DEPREC_CORE_001 = "DEPREC_CORE_001";
        public const string PLGNET_001 = "PLGNET_001";
        public const string TSAWARE8_001 = "TSAWARE8_001";
        /// <summary>
        /// UAC8_ suffixes mix plain numbers with lowercase lettered variants: 003a, 003b, 005a to
        /// 005c, 015 and 015b, 024a and 024b. The letters are part of the identifier, and the
        /// numbers skip between entries.
        /// </summary>
        public const string UAC8_003a = "UAC8_003a";
        public const string UAC8_003b = "UAC8_003b";
        public const string UAC8_004 = "UAC8_004";
        public const string UAC8_005a = "UAC8_005a";
        public const string UAC8_005b = "UAC8_005b";
        public const string UAC8_005c = "UAC8_005c";
        public const string UAC8_009 = "UAC8_009";
        public const string UAC8_010 = "UAC8_010";
        public const string UAC8_013 = "UAC8_013";
        public const string UAC8_015 = "UAC8_015";
        public const string UAC8_015b = "UAC8_015b";
        public const string UAC8_016 = "UAC8_016";
        public const string UAC8_017 = "UAC8_017";
        public const string UAC8_022 = "UAC8_022";
        public const string UAC8_024a = "UAC8_024a";
        public const string UAC8_024b = "UAC8_024b";
        public const string WRPF8_001 = "WRPF8_001";
        public const string WRPF8_002 = "WRPF8_002";
        public const string WRPF8_003 = "WRPF8_003";
        public const string WRPF8_004 = "WRPF8_004";
        public const string WRPF8_005 = "WRPF8_005";
        public const string WRPR8_001 = "WRPR8_001";
        public const string WRPR8_002 = "WRPR8_002";
    }

    /// <summary>
    /// Group names here differ in casing: DepComp8 is mixed case, while the rest are upper case.
    /// Any comparison must use the exact spelling.
    /// </summary>
    public class RuleGroupNames
    {
        public const string WRP8 = "WRP8";
        public const string UAC8 = "UAC8";
        public const string DepComp8 = "DepComp8";
        public const string OSV8 = "OSV8";
        public const string S0I8 = "S0I8";
        public const string DRV8 = "DRV8";
        public const string OBS8 = "OBS8";
        public const string BEST8 = "BEST8";
        public const string ENVIRO8 = "ENVIRO8";
        public const string SERVER = "SERVER";
        /// <summary>
        /// SERVER_CORE begins with the SERVER group string, so the two must be compared whole.
        /// </summary>
        public const string SERVER_CORE = "SERVER_CORE";
        public const string TERMSRV8 = "TERMSRV8";
        public const string ANOM8 = "ANOM8";
        public const string HARDCODED8 = "HARDCODED8";
    }

    public class RuleModuleNames
    {
        /// <summary>
        /// This is the module identifier; no member in this namespace links it to the rule or group
        /// constants above.
        /// </summary>
        public const string Win2008RuleModule = "Win2008RuleModule";
    }
} // End of namespace BriveTor.ASM.Common.RMA.ASM_Win2008Module
