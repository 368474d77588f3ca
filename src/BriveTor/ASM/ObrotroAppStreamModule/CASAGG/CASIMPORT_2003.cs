using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// The files that import DLLs which only middleware installs and Windows Server 2003 does not hold (the check of
    /// CASIMPORT_WIN7 for Windows Server 2003).
    /// </summary>
    public sealed class CASIMPORT_2003 : CASIMPORT_WIN7
    {
        public CASIMPORT_2003(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Only the OS function name differs from CASIMPORT_WIN7; the query resource and report
        /// layout are inherited.
        /// </summary>
        protected override string OSFunction { get { return "snap_os_windows_server_2003"; } }
    }
}
