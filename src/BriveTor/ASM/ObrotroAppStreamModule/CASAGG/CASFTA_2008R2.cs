using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// Rule code CAS_FTA_2008R2: the files whose type only another product registers and Windows Server 2008 R2 does not (the check of
    /// CASFTA_2008 for Windows Server 2008 R2).
    /// </summary>
    public sealed class CASFTA_2008R2 : CASFTA_2008
    {
        public CASFTA_2008R2(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Only the OS function name differs from CASFTA_2008; the query and the report layout are
        /// inherited.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_server_2008R2"; } }
    }
}
