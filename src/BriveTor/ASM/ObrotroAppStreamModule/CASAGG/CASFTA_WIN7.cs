using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// Rule code CAS_FTA_WIN7: the files whose type only another product registers and Windows 7 does not (the check of
    /// CASFTA_2008 for Windows 7).
    /// </summary>
    public sealed class CASFTA_WIN7 : CASFTA_2008
    {
        public CASFTA_WIN7(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Only this OS function name differs from CASFTA_2008; all else is inherited.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_7"; } }
    }
}
