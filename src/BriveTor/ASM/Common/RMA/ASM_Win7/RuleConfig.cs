/*
 * Defines the Win7 ruleset's rule ids as string constants, each spelled exactly as its own name
 * and gathered into families by prefix such as W7_BP_, W7_MSI_DEPLOY_, OBS7_ and W7_UAC_. Unlike
 * the virtualisation RuleNames, it holds no lists, only constants. The class shares the simple
 * name RuleNames with the virtualisation one, so code that imports both namespaces has to qualify
 * which one it means.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win7
{
    /// <summary>
    /// Defines the unique rule Id's (progressive numbering) for the Win 7 ASM Ruleset
    /// </summary>
    public class RuleNames
    {
        /// <summary>
        /// Not every prefix starts with W7_: MAN7_, DOTNET7_, W7REG_, OBS7_, WRP7F_ and WRP7R_
        /// place the 7 elsewhere, so a StartsWith("W7_") test misses them.
        /// </summary>
        public const string MAN7_001 = "MAN7_001";

        public const string W7_BP_001 = "W7_BP_001";
        public const string W7_BP_002 = "W7_BP_002";
        public const string W7_BP_003 = "W7_BP_003";
        public const string W7_BP_004 = "W7_BP_004";
        public const string W7_BP_005 = "W7_BP_005";

        public const string W7_MSI_DEPLOY_001 = "W7_MSI_DEPLOY_001";
        public const string W7_MSI_DEPLOY_002 = "W7_MSI_DEPLOY_002";
        public const string W7_MSI_DEPLOY_003 = "W7_MSI_DEPLOY_003";
        public const string W7_MSI_DEPLOY_004 = "W7_MSI_DEPLOY_004";
        public const string W7_MSI_DEPLOY_005 = "W7_MSI_DEPLOY_005";
        public const string W7_MSI_DEPLOY_006 = "W7_MSI_DEPLOY_006";
        public const string W7_MSI_DEPLOY_007 = "W7_MSI_DEPLOY_007";
        public const string W7_MSI_DEPLOY_008 = "W7_MSI_DEPLOY_008";

        public const string W7_CSCC_001 = "W7_CSCC_001";
        public const string W7_CSCC_002 = "W7_CSCC_002";

        public const string W7_DC_003 = "W7_DC_003";

        /// <summary>
        /// The numbers jump from W7_DEP_006 to W7_DEP_009, and W7_DRV_ likewise from 004 to 007, so
        /// a suffix is not a count of the rules in its family.
        /// </summary>
        public const string W7_DEP_001 = "W7_DEP_001";
        public const string W7_DEP_002 = "W7_DEP_002";
        public const string W7_DEP_003 = "W7_DEP_003"; 
		public const string W7_DEP_004 = "W7_DEP_004";
        public const string W7_DEP_005 = "W7_DEP_005";
        public const string W7_DEP_006 = "W7_DEP_006";
        public const string W7_DEP_009 = "W7_DEP_009";

        public const string DOTNET7_001 = "DOTNET7_001";
        public const string DOTNET7_002 = "DOTNET7_002";

        public const string W7_GINA_001 = "W7_GINA_001";
        public const string W7_GINA_002 = "W7_GINA_002";
        public const string W7_NET_001 = "W7_NET_001";
        public const string W7_NET_002 = "W7_NET_002";

        public const string W7_OER_001 = "W7_OER_001";
        public const string W7_PERM_001 = "W7_PERM_001";
        public const string W7REG_REFLECT_001 = "W7REG_REFLECT_001";
        public const string W7_SEH_001 = "W7_SEH_001";
        public const string W7_SEH_002 = "W7_SEH_002";
        public const string W7_SL_001 = "W7_SL_001";
        public const string W7_SL_002 = "W7_SL_002";
        public const string W7_MSAGENT_001 = "W7_MSAGENT_001";

        public const string W7_OE_001 = "W7_OE_001";
        public const string W7_OE_002 = "W7_OE_002";
        public const string W7_OE_003 = "W7_OE_003";

        public const string W7_DRV_001 = "W7_DRV_001";
        public const string W7_DRV_002 = "W7_DRV_002";
        public const string W7_DRV_003 = "W7_DRV_003";
        public const string W7_DRV_004 = "W7_DRV_004";        
        public const string W7_DRV_007 = "W7_DRV_007";
        public const string W7_DRV_008 = "W7_DRV_008";

        public const string W7_ATC_001 = "W7_ATC_001";

        public const string W7_IIS_001 = "W7_IIS_001";
        public const string W7_IIS_002 = "W7_IIS_002";
        public const string W7_IIS_003 = "W7_IIS_003";

        public const string W7_ODBC_001 = "W7_ODBC_001";

        public const string W7_VDEPNX_001 = "W7_VDEPNX_001";

        public const string W7_APPINIT_001 = "W7_APPINIT_001";
        public const string W7_APPINIT_002 = "W7_APPINIT_002";

        public const string W7_MSMQ_001 = "W7_MSMQ_001";
        public const string W7_WSK_001 = "W7_WSK_001";

        /// <summary>
        /// W7_GLOB_CACLS, W7_GLOB_ICACLS, W7_GLOB_LOCK and W7_GLOB_SETACL have no numeric suffix,
        /// unlike the W7_GLOB_HCP_ ids. Since "W7_GLOB_CACLS" is not a substring of
        /// "W7_GLOB_ICACLS", the two never match each other under exact or prefix comparison.
        /// </summary>
        public const string W7_GLOB_CACLS = "W7_GLOB_CACLS";
        /// <summary>
        /// These W7_GLOB_HCP_ ids reuse the CA, DRLOC, FILE, INI and PROP parts of the W7_HCP_ ids
        /// below, but they are distinct strings, so a rule can be looked up under one without
        /// hitting the other.
        /// </summary>
        public const string W7_GLOB_HCP_CA_001 = "W7_GLOB_HCP_CA_001";
        public const string W7_GLOB_HCP_DRLOC_001 = "W7_GLOB_HCP_DRLOC_001";
        public const string W7_GLOB_HCP_FILE_001 = "W7_GLOB_HCP_FILE_001";
        public const string W7_GLOB_HCP_INI_001 = "W7_GLOB_HCP_INI_001";
        public const string W7_GLOB_HCP_PROP_001 = "W7_GLOB_HCP_PROP_001";
        public const string W7_GLOB_ICACLS = "W7_GLOB_ICACLS";
        public const string W7_GLOB_LOCK = "W7_GLOB_LOCK";
        public const string W7_GLOB_SETACL = "W7_GLOB_SETACL";

        /// <summary>
        /// Among the W7_HCP_ families, only INI (two ids) and SCUT (three ids) have more than one
        /// number; the rest stop at 001.
        /// </summary>
        public const string W7_HCP_BAT_001 = "W7_HCP_BAT_001";
        public const string W7_HCP_CA_001 = "W7_HCP_CA_001";
        public const string W7_HCP_CONFIG_001 = "W7_HCP_CONFIG_001";
        public const string W7_HCP_DIR_001 = "W7_HCP_DIR_001";
        public const string W7_HCP_DRLOC_001 = "W7_HCP_DRLOC_001";
        public const string W7_HCP_ENV_001 = "W7_HCP_ENV_001";
        public const string W7_HCP_FILE_001 = "W7_HCP_FILE_001";
        public const string W7_HCP_INI_001 = "W7_HCP_INI_001";
        public const string W7_HCP_INI_002 = "W7_HCP_INI_002";
        public const string W7_HCP_ODBC_001 = "W7_HCP_ODBC_001";
        public const string W7_HCP_PROP_001 = "W7_HCP_PROP_001";
        public const string W7_HCP_REG_001 = "W7_HCP_REG_001";
        public const string W7_HCP_SCUT_001 = "W7_HCP_SCUT_001";
        public const string W7_HCP_SCUT_002 = "W7_HCP_SCUT_002";
        public const string W7_HCP_SCUT_003 = "W7_HCP_SCUT_003";
        public const string W7_HCP_SERV_001 = "W7_HCP_SERV_001";
        public const string W7_HCP_VERB_001 = "W7_HCP_VERB_001";

        public const string OBS7_MISSING_001 = "OBS7_MISSING_001";
        /// <summary>
        /// Here the 64 belongs to the family name, not the sequence number; this id sits beside
        /// OBS7_MISSING_001 rather than continuing it.
        /// </summary>
        public const string OBS7_MISSING64_001 = "OBS7_MISSING64_001";

        /// <summary>
        /// Each of the four OBS7_ OS families, WIN2000, WINNT, WINVISTA and WINXP, has exactly 001
        /// to 004.
        /// </summary>
        public const string OBS7_WIN2000_001 = "OBS7_WIN2000_001";
        public const string OBS7_WIN2000_002 = "OBS7_WIN2000_002";
        public const string OBS7_WIN2000_003 = "OBS7_WIN2000_003";
        public const string OBS7_WIN2000_004 = "OBS7_WIN2000_004";

        public const string OBS7_WINNT_001 = "OBS7_WINNT_001";
        public const string OBS7_WINNT_002 = "OBS7_WINNT_002";
        public const string OBS7_WINNT_003 = "OBS7_WINNT_003";
        public const string OBS7_WINNT_004 = "OBS7_WINNT_004";

        public const string OBS7_WINVISTA_001 = "OBS7_WINVISTA_001";
        public const string OBS7_WINVISTA_002 = "OBS7_WINVISTA_002";
        public const string OBS7_WINVISTA_003 = "OBS7_WINVISTA_003";
        public const string OBS7_WINVISTA_004 = "OBS7_WINVISTA_004";

        public const string OBS7_WINXP_001 = "OBS7_WINXP_001";
        public const string OBS7_WINXP_002 = "OBS7_WINXP_002";
        public const string OBS7_WINXP_003 = "OBS7_WINXP_003";
        public const string OBS7_WINXP_004 = "OBS7_WINXP_004";

        // Office 2010
        public const string W7_OFF_CONTENT_001 = "W7_OFF_CONTENT_001";
        /// <summary>
        /// W7_OFF_PLGN_001 to W7_OFF_PLGN_006 run without gaps after the single W7_OFF_CONTENT_001.
        /// </summary>
        public const string W7_OFF_PLGN_001 = "W7_OFF_PLGN_001";
        public const string W7_OFF_PLGN_002 = "W7_OFF_PLGN_002";
        public const string W7_OFF_PLGN_003 = "W7_OFF_PLGN_003";
        public const string W7_OFF_PLGN_004 = "W7_OFF_PLGN_004";
        public const string W7_OFF_PLGN_005 = "W7_OFF_PLGN_005";
        public const string W7_OFF_PLGN_006 = "W7_OFF_PLGN_006";

        public const string W7_OSV_001 = "W7_OSV_001";
        public const string W7_OSV_002 = "W7_OSV_002";

        /// <summary>
        /// The S0I in these ids, like RuleGroupNames.S0I7, uses the digit zero. Spelling it with
        /// the letter O yields a different string that matches neither.
        /// </summary>
        public const string W7_S0I_001 = "W7_S0I_001";
        public const string W7_S0I_002 = "W7_S0I_002";
        public const string W7_S0I_003 = "W7_S0I_003";

        // UAC
        public const string W7_UAC_003a = "W7_UAC_003a";
        /// <summary>
        /// Lowercase letter suffixes make separate ids that share one number, for example
        /// W7_UAC_005a, 005b and 005c. W7_UAC_015 exists beside W7_UAC_015b with no 015a, so a
        /// lettered number need not have an a variant.
        /// </summary>
        public const string W7_UAC_003b = "W7_UAC_003b";
        public const string W7_UAC_004 = "W7_UAC_004";
        public const string W7_UAC_005a = "W7_UAC_005a";
        public const string W7_UAC_005b = "W7_UAC_005b";
        public const string W7_UAC_005c = "W7_UAC_005c";
        public const string W7_UAC_009 = "W7_UAC_009";
        public const string W7_UAC_010 = "W7_UAC_010";
        public const string W7_UAC_013 = "W7_UAC_013";
        public const string W7_UAC_015 = "W7_UAC_015";
        public const string W7_UAC_015b = "W7_UAC_015b";
        public const string W7_UAC_016 = "W7_UAC_016";
        public const string W7_UAC_017 = "W7_UAC_017";
        public const string W7_UAC_022 = "W7_UAC_022";
        public const string W7_UAC_024a = "W7_UAC_024a";
        public const string W7_UAC_024b = "W7_UAC_024b";

        /// <summary>
        /// WRP7F_ runs from 001 to 005 and WRP7R_ from 001 to 002. The F and R are part of the
        /// prefix, so the two families reuse numbers without clashing.
        /// </summary>
        public const string WRP7F_001 = "WRP7F_001";
        public const string WRP7F_002 = "WRP7F_002";
        public const string WRP7F_003 = "WRP7F_003";
        public const string WRP7F_004 = "WRP7F_004";
        public const string WRP7F_005 = "WRP7F_005";

        public const string WRP7R_001 = "WRP7R_001";
        public const string WRP7R_002 = "WRP7R_002";
    }
}
