/*
 * Declares rule, rule group and module identifiers for one module as public const strings, each
 * equal to its field name. Rule names combine a family prefix, usually ending in the digit 3, with
 * a numeric suffix. Several families mirror families ending in 8 in the ASM_Win2008Module
 * namespace. No member ties a rule to a group or to the module.
 */
namespace BriveTor.ASM.Common.RMA.ASM_Win2003Module
{
    public class RuleNames
    {
        public const string DRV2003A_001 = "DRV2003A_001";
        public const string DCOM3_001 = "DCOM3_001";
        public const string DCOM3_002 = "DCOM3_002";
        public const string DCOMSVR3_001 = "DCOMSVR3_001";
        /// <summary>
        /// MDAC23_ entries differ by the digit after the first underscore (0, 1, 5, 6, 7) and all
        /// end in _001. These names hold two underscores, so splitting on the first one yields
        /// MDAC23 for every entry.
        /// </summary>
        public const string MDAC23_0_001 = "MDAC23_0_001";
        public const string MDAC23_1_001 = "MDAC23_1_001";
        public const string MDAC23_5_001 = "MDAC23_5_001";
        public const string MDAC23_6_001 = "MDAC23_6_001";
        public const string MDAC23_7_001 = "MDAC23_7_001";
        public const string MDACCOMMON3_001 = "MDACCOMMON3_001";
        /// <summary>
        /// The OBS3_ entries (MISSING, MISSING64, WIN2000 001 to 004) reappear with an OBS8_ prefix
        /// in the ASM_Win2008Module namespace.
        /// </summary>
        public const string OBS3_MISSING_001 = "OBS3_MISSING_001";
        public const string OBS3_MISSING64_001 = "OBS3_MISSING64_001";
        public const string OBS3_WIN2000_001 = "OBS3_WIN2000_001";
        public const string OBS3_WIN2000_002 = "OBS3_WIN2000_002";
        public const string OBS3_WIN2000_003 = "OBS3_WIN2000_003";
        public const string OBS3_WIN2000_004 = "OBS3_WIN2000_004";
        public const string OSV3_001 = "OSV3_001";
        public const string OSV3_002 = "OSV3_002";
        public const string ATC3_001 = "ATC3_001";
        public const string HTML3_001 = "HTML3_001";
        public const string MIME3_001 = "MIME3_001";
        public const string MIME3_002 = "MIME3_002";
        public const string RPC3_001 = "RPC3_001";
        public const string RPC3_002 = "RPC3_002";
        public const string WSK3_001 = "WSK3_001";
        public const string SRVRTC3_001 = "SRVRTC3_001";
        public const string SRVRTJAVA3_001 = "SRVRTJAVA3_001";
        public const string SRVRTJAVAEXE3_001 = "SRVRTJAVAEXE3_001";
        public const string SRVRTNET3_001 = "SRVRTNET3_001";
        public const string SRVRTVB3_001 = "SRVRTVB3_001";
        public const string TSAWARE3_001 = "TSAWARE3_001";
        /// <summary>
        /// WRPF3_ runs 001 to 004 and WRPR3_ runs 001 to 002. The ASM_Win2008Module counterpart
        /// WRPF8_ goes up to 005.
        /// </summary>
        public const string WRPF3_001 = "WRPF3_001";
        public const string WRPF3_002 = "WRPF3_002";
        public const string WRPF3_003 = "WRPF3_003";
        public const string WRPF3_004 = "WRPF3_004";
        public const string WRPR3_001 = "WRPR3_001";
        public const string WRPR3_002 = "WRPR3_002";
    }

    public class RuleGroupNames
    {
        public const string SRVRUNTIME = "SRVRUNTIME";
        public const string OBS3 = "OBS3";
        public const string INCOMPAT = "INCOMPAT";
        public const string LEGTECH = "LEGTECH";
        public const string OSV3 = "OSV3";
        public const string SEC = "SEC";
        public const string WRP3 = "WRP3";
        public const string TERMSRV3 = "TERMSRV3";
    }

    public class RuleModuleNames
    {
        public const string Win2003RuleModule = "Win2003RuleModule";
    }
} // End of namespace BriveTor.ASM.Common.RMA.ASM_Win2003Module
