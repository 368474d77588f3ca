/*
 * Declares public string constants, and in every case the value is the exact text of the
 * constant's own identifier, so WIN8_IIS_002 holds "WIN8_IIS_002". There is no method or state.
 * Each member is an implicitly static compile-time constant, read through the type name, and its
 * value is copied into referencing assemblies when they are compiled. All values begin with
 * "WIN8_" except W8_OSV_001 and W8_OSV_002. None begins with "W2K12_" or "FF_", so no value here
 * equals one from the classes of the same name in the other namespaces.
 */
using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_Win8
{
    /// <summary> 
    /// Class to declare all rule names as constants 
    /// </summary>
    public class RuleNames
    {
        
        /// <summary>
        /// The value reads "WIN8_MAN_001", with no release number after MAN, spelled as the
        /// identifier is.
        /// </summary>
        public const string WIN8_MAN_001 = "WIN8_MAN_001"; 
                
        public const string WIN8_BP_001 = "WIN8_BP_001"; 
                
        public const string WIN8_BP_002 = "WIN8_BP_002"; 
                
        public const string WIN8_BP_003 = "WIN8_BP_003"; 
                
        public const string WIN8_BP_004 = "WIN8_BP_004"; 
                
        public const string WIN8_BP_005 = "WIN8_BP_005"; 
                
        public const string WIN8_BP_006 = "WIN8_BP_006"; 
                
        /// <summary>
        /// The eight MSI_DEPLOY values are zero-padded from 001 to 008, so their ordinal order
        /// matches their numeric order.
        /// </summary>
        public const string WIN8_MSI_DEPLOY_001 = "WIN8_MSI_DEPLOY_001"; 
                
        public const string WIN8_MSI_DEPLOY_002 = "WIN8_MSI_DEPLOY_002"; 
                
        public const string WIN8_MSI_DEPLOY_003 = "WIN8_MSI_DEPLOY_003"; 
                
        public const string WIN8_MSI_DEPLOY_004 = "WIN8_MSI_DEPLOY_004"; 
                
        public const string WIN8_MSI_DEPLOY_005 = "WIN8_MSI_DEPLOY_005"; 
                
        public const string WIN8_MSI_DEPLOY_006 = "WIN8_MSI_DEPLOY_006"; 
                
        public const string WIN8_MSI_DEPLOY_007 = "WIN8_MSI_DEPLOY_007"; 
                
        public const string WIN8_MSI_DEPLOY_008 = "WIN8_MSI_DEPLOY_008"; 
                
        public const string WIN8_CSCC_001 = "WIN8_CSCC_001"; 
                
        public const string WIN8_CSCC_002 = "WIN8_CSCC_002"; 
                
        public const string WIN8_DC_003 = "WIN8_DC_003"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_DEP_" is true for seven values: 001 to 006 and 009. It is
        /// false for WIN8_VDEPNX_001.
        /// </summary>
        public const string WIN8_DEP_001 = "WIN8_DEP_001"; 
                
        public const string WIN8_DEP_002 = "WIN8_DEP_002"; 
                
        public const string WIN8_DEP_003 = "WIN8_DEP_003"; 
                
        public const string WIN8_DEP_004 = "WIN8_DEP_004"; 
                
        public const string WIN8_DEP_005 = "WIN8_DEP_005"; 
                
        public const string WIN8_DEP_006 = "WIN8_DEP_006"; 
                
        public const string WIN8_DEP_009 = "WIN8_DEP_009"; 
                
        public const string WIN8_DOTNET_001 = "WIN8_DOTNET_001"; 
                
        public const string WIN8_DOTNET_002 = "WIN8_DOTNET_002"; 
                
        public const string WIN8_DOTNET_003 = "WIN8_DOTNET_003"; 
                
        public const string WIN8_DOTNET_004 = "WIN8_DOTNET_004"; 
                
        public const string WIN8_DWMAO_001 = "WIN8_DWMAO_001"; 
                
        public const string WIN8_DWMAO_002 = "WIN8_DWMAO_002"; 
                
        public const string WIN8_GINA_001 = "WIN8_GINA_001"; 
                
        public const string WIN8_GINA_002 = "WIN8_GINA_002"; 
                
        public const string WIN8_MSAGENT_001 = "WIN8_MSAGENT_001"; 
                
        public const string WIN8_NET_001 = "WIN8_NET_001"; 
                
        public const string WIN8_NET_002 = "WIN8_NET_002"; 
                
        public const string WIN8_OE_001 = "WIN8_OE_001"; 
                
        public const string WIN8_OE_002 = "WIN8_OE_002"; 
                
        public const string WIN8_OE_003 = "WIN8_OE_003"; 
                
        public const string WIN8_OER_001 = "WIN8_OER_001"; 
                
        public const string WIN8_PERM_001 = "WIN8_PERM_001"; 
                
        public const string WIN8_REG_REFLECT_001 = "WIN8_REG_REFLECT_001"; 
                
        public const string WIN8_SEH_001 = "WIN8_SEH_001"; 
                
        public const string WIN8_SEH_002 = "WIN8_SEH_002"; 
                
        public const string WIN8_SL_001 = "WIN8_SL_001"; 
                
        public const string WIN8_SL_002 = "WIN8_SL_002"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_DRV_" is true for the eight DRV values. WIN8_SB_001 is
        /// declared between them, and declaration order has no effect on any value.
        /// </summary>
        public const string WIN8_DRV_001 = "WIN8_DRV_001"; 
                
        public const string WIN8_DRV_002 = "WIN8_DRV_002"; 
                
        public const string WIN8_DRV_003 = "WIN8_DRV_003"; 
                
        public const string WIN8_DRV_004 = "WIN8_DRV_004"; 
                
        public const string WIN8_DRV_007 = "WIN8_DRV_007"; 
                
        public const string WIN8_SB_001 = "WIN8_SB_001"; 
                
        public const string WIN8_DRV_008 = "WIN8_DRV_008"; 
                
        public const string WIN8_DRV_009 = "WIN8_DRV_009"; 
                
        public const string WIN8_DRV_010 = "WIN8_DRV_010"; 
                
        public const string WIN8_ATC_001 = "WIN8_ATC_001"; 
                
        public const string WIN8_FTAM_001 = "WIN8_FTAM_001"; 
                
        public const string WIN8_IIS_001 = "WIN8_IIS_001"; 
                
        public const string WIN8_IIS_002 = "WIN8_IIS_002"; 
                
        public const string WIN8_IIS_003 = "WIN8_IIS_003"; 
                
        /// <summary>
        /// WIN8_ODBC_001 and WIN8_HCP_ODBC_001 are distinct values, but a contains test on
        /// "ODBC_001" is true for both.
        /// </summary>
        public const string WIN8_ODBC_001 = "WIN8_ODBC_001"; 
                
        public const string WIN8_STORE_PATH_001 = "WIN8_STORE_PATH_001"; 
                
        public const string WIN8_VDEPNX_001 = "WIN8_VDEPNX_001"; 
                
        public const string WIN8_APPINIT_001 = "WIN8_APPINIT_001"; 
                
        public const string WIN8_APPINIT_002 = "WIN8_APPINIT_002"; 
                
        public const string WIN8_MSMQ_001 = "WIN8_MSMQ_001"; 
                
        public const string WIN8_UNTRUSTED_001 = "WIN8_UNTRUSTED_001"; 
                
        public const string WIN8_WSK_001 = "WIN8_WSK_001"; 
                
        /// <summary>
        /// Four GLOB values carry no numeric suffix: CACLS, ICACLS, LOCK and SETACL. An ends-with
        /// test on "CACLS" is true for both WIN8_GLOB_CACLS and WIN8_GLOB_ICACLS.
        /// </summary>
        public const string WIN8_GLOB_CACLS = "WIN8_GLOB_CACLS"; 
                
        /// <summary>
        /// The GLOB_HCP values begin with "WIN8_GLOB_", so a begins-with test on "WIN8_HCP_" does
        /// not include them. A contains test on "HCP_CA_001", however, is true for both
        /// WIN8_GLOB_HCP_CA_001 and WIN8_HCP_CA_001.
        /// </summary>
        public const string WIN8_GLOB_HCP_CA_001 = "WIN8_GLOB_HCP_CA_001"; 
                
        public const string WIN8_GLOB_HCP_DRLOC_001 = "WIN8_GLOB_HCP_DRLOC_001"; 
                
        public const string WIN8_GLOB_HCP_FILE_001 = "WIN8_GLOB_HCP_FILE_001"; 
                
        public const string WIN8_GLOB_HCP_INI_001 = "WIN8_GLOB_HCP_INI_001"; 
                
        public const string WIN8_GLOB_HCP_PROP_001 = "WIN8_GLOB_HCP_PROP_001"; 
                
        public const string WIN8_GLOB_ICACLS = "WIN8_GLOB_ICACLS"; 
                
        public const string WIN8_GLOB_LOCK = "WIN8_GLOB_LOCK"; 
                
        public const string WIN8_GLOB_SETACL = "WIN8_GLOB_SETACL"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_HCP_" is true for seventeen values, from BAT through VERB,
        /// including the two INI values and the three SCUT values.
        /// </summary>
        public const string WIN8_HCP_BAT_001 = "WIN8_HCP_BAT_001"; 
                
        public const string WIN8_HCP_CA_001 = "WIN8_HCP_CA_001"; 
                
        public const string WIN8_HCP_CONFIG_001 = "WIN8_HCP_CONFIG_001"; 
                
        public const string WIN8_HCP_DIR_001 = "WIN8_HCP_DIR_001"; 
                
        public const string WIN8_HCP_DRLOC_001 = "WIN8_HCP_DRLOC_001"; 
                
        public const string WIN8_HCP_ENV_001 = "WIN8_HCP_ENV_001"; 
                
        public const string WIN8_HCP_FILE_001 = "WIN8_HCP_FILE_001"; 
                
        public const string WIN8_HCP_INI_001 = "WIN8_HCP_INI_001"; 
                
        public const string WIN8_HCP_INI_002 = "WIN8_HCP_INI_002"; 
                
        public const string WIN8_HCP_ODBC_001 = "WIN8_HCP_ODBC_001"; 
                
        public const string WIN8_HCP_PROP_001 = "WIN8_HCP_PROP_001"; 
                
        public const string WIN8_HCP_REG_001 = "WIN8_HCP_REG_001"; 
                
        public const string WIN8_HCP_SCUT_001 = "WIN8_HCP_SCUT_001"; 
                
        public const string WIN8_HCP_SCUT_002 = "WIN8_HCP_SCUT_002"; 
                
        public const string WIN8_HCP_SCUT_003 = "WIN8_HCP_SCUT_003"; 
                
        public const string WIN8_HCP_SERV_001 = "WIN8_HCP_SERV_001"; 
                
        public const string WIN8_HCP_VERB_001 = "WIN8_HCP_VERB_001"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_OBS_MISSING" is true for both MISSING_001 and MISSING64_001.
        /// Adding the underscore, as "WIN8_OBS_MISSING_", narrows it to the first.
        /// </summary>
        public const string WIN8_OBS_MISSING_001 = "WIN8_OBS_MISSING_001"; 
                
        public const string WIN8_OBS_MISSING64_001 = "WIN8_OBS_MISSING64_001"; 
                
        /// <summary>
        /// Each of five Windows releases has four values, numbered 001 to 004. A begins-with test
        /// on "WIN8_OBS_WIN" is true for all twenty of them and false for the two MISSING values.
        /// </summary>
        public const string WIN8_OBS_WIN2000_001 = "WIN8_OBS_WIN2000_001"; 
                
        public const string WIN8_OBS_WIN2000_002 = "WIN8_OBS_WIN2000_002"; 
                
        public const string WIN8_OBS_WIN2000_003 = "WIN8_OBS_WIN2000_003"; 
                
        public const string WIN8_OBS_WIN2000_004 = "WIN8_OBS_WIN2000_004"; 
                
        public const string WIN8_OBS_WIN7_001 = "WIN8_OBS_WIN7_001"; 
                
        public const string WIN8_OBS_WIN7_002 = "WIN8_OBS_WIN7_002"; 
                
        public const string WIN8_OBS_WIN7_003 = "WIN8_OBS_WIN7_003"; 
                
        public const string WIN8_OBS_WIN7_004 = "WIN8_OBS_WIN7_004"; 
                
        public const string WIN8_OBS_WINNT_001 = "WIN8_OBS_WINNT_001"; 
                
        public const string WIN8_OBS_WINNT_002 = "WIN8_OBS_WINNT_002"; 
                
        public const string WIN8_OBS_WINNT_003 = "WIN8_OBS_WINNT_003"; 
                
        public const string WIN8_OBS_WINNT_004 = "WIN8_OBS_WINNT_004"; 
                
        public const string WIN8_OBS_WINVISTA_001 = "WIN8_OBS_WINVISTA_001"; 
                
        public const string WIN8_OBS_WINVISTA_002 = "WIN8_OBS_WINVISTA_002"; 
                
        public const string WIN8_OBS_WINVISTA_003 = "WIN8_OBS_WINVISTA_003"; 
                
        public const string WIN8_OBS_WINVISTA_004 = "WIN8_OBS_WINVISTA_004"; 
                
        public const string WIN8_OBS_WINXP_001 = "WIN8_OBS_WINXP_001"; 
                
        public const string WIN8_OBS_WINXP_002 = "WIN8_OBS_WINXP_002"; 
                
        public const string WIN8_OBS_WINXP_003 = "WIN8_OBS_WINXP_003"; 
                
        public const string WIN8_OBS_WINXP_004 = "WIN8_OBS_WINXP_004"; 
                
        /// <summary>
        /// WIN8_RDS_001 is the only value here that begins with "WIN8_RDS".
        /// </summary>
        public const string WIN8_RDS_001 = "WIN8_RDS_001"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_OFF_" is true for seven values: the single CONTENT entry and
        /// PLGN 001 to 006.
        /// </summary>
        public const string WIN8_OFF_CONTENT_001 = "WIN8_OFF_CONTENT_001"; 
                
        public const string WIN8_OFF_PLGN_001 = "WIN8_OFF_PLGN_001"; 
                
        public const string WIN8_OFF_PLGN_002 = "WIN8_OFF_PLGN_002"; 
                
        public const string WIN8_OFF_PLGN_003 = "WIN8_OFF_PLGN_003"; 
                
        public const string WIN8_OFF_PLGN_004 = "WIN8_OFF_PLGN_004"; 
                
        public const string WIN8_OFF_PLGN_005 = "WIN8_OFF_PLGN_005"; 
                
        public const string WIN8_OFF_PLGN_006 = "WIN8_OFF_PLGN_006"; 
                
        /// <summary>
        /// These two values begin with "W8_" rather than "WIN8_", in both the name and the value,
        /// so a begins-with test on "WIN8_" is false for them.
        /// </summary>
        public const string W8_OSV_001 = "W8_OSV_001"; 
                
        public const string W8_OSV_002 = "W8_OSV_002"; 
                
        /// <summary>
        /// The character after S in S0I is the digit zero, in both the name and the value.
        /// </summary>
        public const string WIN8_S0I_001 = "WIN8_S0I_001"; 
                
        public const string WIN8_S0I_002 = "WIN8_S0I_002"; 
                
        public const string WIN8_S0I_003 = "WIN8_S0I_003"; 
                
        /// <summary>
        /// The UAC run mixes plain and lettered suffixes. "WIN8_UAC_003a" and "WIN8_UAC_003b"
        /// differ only in their final lower-case letter.
        /// </summary>
        public const string WIN8_UAC_003a = "WIN8_UAC_003a"; 
                
        public const string WIN8_UAC_003b = "WIN8_UAC_003b"; 
                
        public const string WIN8_UAC_004 = "WIN8_UAC_004"; 
                
        public const string WIN8_UAC_005a = "WIN8_UAC_005a"; 
                
        public const string WIN8_UAC_005b = "WIN8_UAC_005b"; 
                
        public const string WIN8_UAC_005c = "WIN8_UAC_005c"; 
                
        public const string WIN8_UAC_009 = "WIN8_UAC_009"; 
                
        public const string WIN8_UAC_010 = "WIN8_UAC_010"; 
                
        public const string WIN8_UAC_013 = "WIN8_UAC_013"; 
                
        /// <summary>
        /// "WIN8_UAC_015" is a prefix of "WIN8_UAC_015b", so a begins-with test on it matches both.
        /// In ordinal order they sit as 015, then 015b, then 016.
        /// </summary>
        public const string WIN8_UAC_015 = "WIN8_UAC_015"; 
                
        public const string WIN8_UAC_015b = "WIN8_UAC_015b"; 
                
        public const string WIN8_UAC_016 = "WIN8_UAC_016"; 
                
        public const string WIN8_UAC_017 = "WIN8_UAC_017"; 
                
        public const string WIN8_UAC_022 = "WIN8_UAC_022"; 
                
        public const string WIN8_UAC_024a = "WIN8_UAC_024a"; 
                
        public const string WIN8_UAC_024b = "WIN8_UAC_024b"; 
                
        /// <summary>
        /// A begins-with test on "WIN8_WRP" is true for all seven WRPF and WRPR values, while a
        /// test on "WIN8_WRPF_" is true for the five WRPF values only.
        /// </summary>
        public const string WIN8_WRPF_001 = "WIN8_WRPF_001"; 
                
        public const string WIN8_WRPF_002 = "WIN8_WRPF_002"; 
                
        public const string WIN8_WRPF_003 = "WIN8_WRPF_003"; 
                
        public const string WIN8_WRPF_004 = "WIN8_WRPF_004"; 
                
        public const string WIN8_WRPF_005 = "WIN8_WRPF_005"; 
                
        /// <summary>
        /// The two WRPR values are the last declarations in the class. Their position has no effect
        /// on their values.
        /// </summary>
        public const string WIN8_WRPR_001 = "WIN8_WRPR_001"; 
                
        public const string WIN8_WRPR_002 = "WIN8_WRPR_002"; 
                
    }
}
