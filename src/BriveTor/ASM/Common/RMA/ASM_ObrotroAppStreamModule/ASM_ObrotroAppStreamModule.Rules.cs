/*
 * Declares rule, rule group and module identifiers for one module as public const strings, each
 * equal to its own field name. Rule names are built from a family prefix and a suffix that is
 * usually a three-digit number but can be a word such as XP or WIN2008R2. Group names are short
 * strings, mostly carrying the same CAS start as the rules. Nothing here assigns a rule to a
 * group; each constant is a bare string. Many names begin with the full text of other names, so
 * any matching on these strings has to compare whole values.
 */
namespace BriveTor.ASM.Common.RMA.ASM_ObrotroAppStreamModule
{
    /// <summary>
    /// Const strings can serve as switch case labels and attribute arguments. Since each value
    /// equals its name, nameof(RuleNames.CASAS_001) yields the same text as the constant.
    /// </summary>
    public class RuleNames
    {
        public const string CAS_NOLINK_001 = "CAS_NOLINK_001";
        public const string CAS_REBOOT_001 = "CAS_REBOOT_001";
        public const string CAS_WIN_NAME_001 = "CAS_WIN_NAME_001";
        /// <summary>
        /// Some names put a letter before the number, as in CASCrystal_I001, and CASCrystal is
        /// mixed case. Default string comparison is case-sensitive, so callers must match this
        /// spelling exactly.
        /// </summary>
        public const string CASCrystal_I001 = "CASCrystal_I001";
        public const string CASIMPORT_001 = "CASIMPORT_001";
        /// <summary>
        /// CASIMPORT_ and CASFTA_ share one suffix set: 001, 2000, 2003, 2008, 2008R2, VISTA, WIN7
        /// and XP. An entry added to one family has no counterpart in the other unless it is added
        /// there as well.
        /// </summary>
        public const string CASIMPORT_2000 = "CASIMPORT_2000";
        public const string CASIMPORT_2003 = "CASIMPORT_2003";
        public const string CASIMPORT_2008 = "CASIMPORT_2008";
        public const string CASIMPORT_2008R2 = "CASIMPORT_2008R2";
        public const string CASIMPORT_VISTA = "CASIMPORT_VISTA";
        public const string CASIMPORT_WIN7 = "CASIMPORT_WIN7";
        public const string CASIMPORT_XP = "CASIMPORT_XP";
        public const string CASJAVA_I001 = "CASJAVA_I001";
        public const string CASJAVAEXE_I001 = "CASJAVAEXE_I001";
        public const string CASORACLE_I001 = "CASORACLE_I001";
        public const string CASORACLE_I002 = "CASORACLE_I002";
        public const string CASRPC_I001 = "CASRPC_I001";
        public const string CASSAP_I001 = "CASSAP_I001";
        public const string CASCMN_001 = "CASCMN_001";
        public const string CASCMN_002 = "CASCMN_002";
        public const string CASCMN_003 = "CASCMN_003";
        public const string CASCMN_004 = "CASCMN_004";
        public const string CASFNT_001 = "CASFNT_001";
        public const string CASDCOM_001 = "CASDCOM_001";
        public const string CASDCOM_002 = "CASDCOM_002";
        public const string CASDCOMSVR_001 = "CASDCOMSVR_001";
        public const string CASFTA_001 = "CASFTA_001";
        public const string CASFTA_2000 = "CASFTA_2000";
        public const string CASFTA_2003 = "CASFTA_2003";
        public const string CASFTA_2008 = "CASFTA_2008";
        public const string CASFTA_2008R2 = "CASFTA_2008R2";
        public const string CASFTA_VISTA = "CASFTA_VISTA";
        public const string CASFTA_WIN7 = "CASFTA_WIN7";
        public const string CASFTA_XP = "CASFTA_XP";
        /// <summary>
        /// CASCMDLINE_ and CASCOM_ both run 001 to 005 and end with a WIN2008R2 entry. CASCOMPLUS_
        /// further down also begins with CASCOM, so a prefix test on CASCOM would take in both
        /// families.
        /// </summary>
        public const string CASCMDLINE_001 = "CASCMDLINE_001";
        public const string CASCMDLINE_002 = "CASCMDLINE_002";
        public const string CASCMDLINE_003 = "CASCMDLINE_003";
        public const string CASCMDLINE_004 = "CASCMDLINE_004";
        public const string CASCMDLINE_005 = "CASCMDLINE_005";
        public const string CASCMDLINE_WIN2008R2 = "CASCMDLINE_WIN2008R2";
        public const string CASCOM_001 = "CASCOM_001";
        public const string CASCOM_002 = "CASCOM_002";
        public const string CASCOM_003 = "CASCOM_003";
        public const string CASCOM_004 = "CASCOM_004";
        public const string CASCOM_005 = "CASCOM_005";
        public const string CASCOM_WIN2008R2 = "CASCOM_WIN2008R2";
        public const string CASDEPND_001 = "CASDEPND_001";
        /// <summary>
        /// CASFILE_ follows the same layout as CASCMDLINE_, running 001 to 009 before its WIN2008R2
        /// entry.
        /// </summary>
        public const string CASFILE_001 = "CASFILE_001";
        public const string CASFILE_002 = "CASFILE_002";
        public const string CASFILE_003 = "CASFILE_003";
        public const string CASFILE_004 = "CASFILE_004";
        public const string CASFILE_005 = "CASFILE_005";
        public const string CASFILE_006 = "CASFILE_006";
        public const string CASFILE_007 = "CASFILE_007";
        public const string CASFILE_008 = "CASFILE_008";
        public const string CASFILE_009 = "CASFILE_009";
        public const string CASFILE_WIN2008R2 = "CASFILE_WIN2008R2";
        public const string CASSIZE_001 = "CASSIZE_001";
        public const string CASSIZE_002 = "CASSIZE_002";
        public const string CAS16B_001 = "CAS16B_001";
        public const string CAS64_001 = "CAS64_001";
        public const string CAS64_002 = "CAS64_002";
        public const string CASAS_001 = "CASAS_001";
        public const string CASBTM_001 = "CASBTM_001";
        public const string CASCOMPLUS_001 = "CASCOMPLUS_001";
        public const string CASCOMPLUS_002 = "CASCOMPLUS_002";
        public const string CASCPA_001 = "CASCPA_001";
        /// <summary>
        /// Numbers within a family need not be contiguous. CASDRV_ has 003, 004 and 006 to 008, and
        /// CASSUR_ has only 003, so a suffix is not a count of entries.
        /// </summary>
        public const string CASDRV_003 = "CASDRV_003";
        public const string CASDRV_004 = "CASDRV_004";
        public const string CASDRV_006 = "CASDRV_006";
        public const string CASDRV_007 = "CASDRV_007";
        public const string CASDRV_008 = "CASDRV_008";
        public const string CASGAC_001 = "CASGAC_001";
        public const string CASMAPI_001 = "CASMAPI_001";
        public const string CASSBS_001 = "CASSBS_001";
        public const string CASSCUT_001 = "CASSCUT_001";
        public const string CASSCUT_002 = "CASSCUT_002";
        public const string CASSHLXTN_001 = "CASSHLXTN_001";
        public const string CASSRV_001 = "CASSRV_001";
        public const string CASSRV_002 = "CASSRV_002";
        public const string CASSRV_003 = "CASSRV_003";
        public const string CASSRV_004 = "CASSRV_004";
        public const string CASSTARTUP_001 = "CASSTARTUP_001";
        public const string CASSTARTUP_002 = "CASSTARTUP_002";
        public const string CASSUR_003 = "CASSUR_003";
        public const string CASNODE_001 = "CASNODE_001";
        public const string CASNODE_002 = "CASNODE_002";
        public const string CASENV_001 = "CASENV_001";
        public const string CASINI_001 = "CASINI_001";
        public const string CASINI_002 = "CASINI_002";
        /// <summary>
        /// The CASPLGN families are told apart only by the text after that prefix.
        /// CASPLGJAVAEXE_001 begins with CASPLGJAVA, just as CASJAVAEXE_I001 begins with CASJAVA,
        /// so grouping rules by string prefix would file the EXE entries under the shorter family
        /// too.
        /// </summary>
        public const string CASPLGNIE_001 = "CASPLGNIE_001";
        public const string CASPLGNIE_002 = "CASPLGNIE_002";
        public const string CASPLGNIE_003 = "CASPLGNIE_003";
        public const string CASPLGNOFF_001 = "CASPLGNOFF_001";
        public const string CASPLGNOFF_002 = "CASPLGNOFF_002";
        public const string CASPLGNOFF_003 = "CASPLGNOFF_003";
        public const string CASPLGNOFF_004 = "CASPLGNOFF_004";
        public const string CASPLGNOFF_005 = "CASPLGNOFF_005";
        public const string CASPLGNOFF_006 = "CASPLGNOFF_006";
        public const string CASPLGJAVAEXE_001 = "CASPLGJAVAEXE_001";
        public const string CASPLGJAVA_001 = "CASPLGJAVA_001";
        public const string CASPLGNET_001 = "CASPLGNET_001";
        public const string CASRTC_001 = "CASRTC_001";
        public const string CASRTVB_001 = "CASRTVB_001";
    }

    /// <summary>
    /// Group identifiers overlap the starts of rule identifiers; for example, CASDCOM is the
    /// leading text of CASDCOM_001 and CASDCOMSVR_001. A group string therefore has to be compared
    /// as a whole value, not as a prefix.
    /// </summary>
    public class RuleGroupNames
    {
        public const string CASMHL = "CASMHL";
        public const string CASPLGN = "CASPLGN";
        public const string CASINTLNK = "CASINTLNK";
        public const string CASRUNTIM = "CASRUNTIM";
        public const string CASDCOM = "CASDCOM";
        /// <summary>
        /// AIE is the only group here that lacks the CAS start.
        /// </summary>
        public const string AIE = "AIE";
        public const string CASLIMIT = "CASLIMIT";
        /// <summary>
        /// As strings, CASFTA and CASNODE equal the leading text of the CASFTA_ and CASNODE_ rule
        /// names, minus the underscore.
        /// </summary>
        public const string CASFTA = "CASFTA";
        public const string CASNODE = "CASNODE";
        public const string CASAGG = "CASAGG";
        public const string CASOS = "CASOS";
    }

    /// <summary>
    /// The single module identifier is also a compile-time constant and is inlined into callers.
    /// </summary>
    public class RuleModuleNames
    {
        public const string ObrotroAppStreamModule = "ObrotroAppStreamModule";
    }
} // End of namespace BriveTor.ASM.Common.RMA.ASM_ObrotroAppStreamModule
