using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// Rule code CAS_FTA_XP: the files whose type only another product registers and Windows XP does not (the check of
    /// CASFTA_2008 for Windows XP).
    /// </summary>
    public sealed class CASFTA_XP : CASFTA_2008
    {
        public CASFTA_XP(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Only this OS function name differs from CASFTA_2008; all else is inherited.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_xp"; } }
    }
}
