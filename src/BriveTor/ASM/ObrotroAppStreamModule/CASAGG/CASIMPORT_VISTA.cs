using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// The files that import DLLs which only middleware installs and Windows Vista does not hold (the check of
    /// CASIMPORT_WIN7 for Windows Vista).
    /// </summary>
    public sealed class CASIMPORT_VISTA : CASIMPORT_WIN7
    {
        public CASIMPORT_VISTA(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Only the OS function differs. The inherited SqlResource keeps the query the same as
        /// CASIMPORT_WIN7's, run here against the Windows Vista snapshot.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_vista"; } }
    }
}
