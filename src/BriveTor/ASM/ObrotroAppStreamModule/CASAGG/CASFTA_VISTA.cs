using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// Rule code CAS_FTA_VISTA: the files whose type only another product registers and Windows Vista does not (the check of
    /// CASFTA_2008 for Windows Vista).
    /// </summary>
    public sealed class CASFTA_VISTA : CASFTA_2008
    {
        public CASFTA_VISTA(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// Only this OS function name differs from CASFTA_2008; everything else is inherited
        /// unchanged.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_vista"; } }
    }
}
