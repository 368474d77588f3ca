using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    /// <summary>
    /// The files that import DLLs which only middleware installs, whatever the target OS: the check of CASIMPORT_WIN7 over
    /// the v_mw import_001 query (which names no OS function).
    /// </summary>
    public sealed class CASIMPORT_001 : CASIMPORT_WIN7
    {
        public CASIMPORT_001(RuleGroup rule_group) : base(rule_group)
        {
        }

        /// <summary>
        /// Only the query changes; OSFunction is not overridden, and the v_mw query is the one that
        /// names no OS.
        /// </summary>
        protected override string SqlResource { get { return "BriveTor.ASM.Common.RuleModules.v_mw.import_001.sql"; } }
    }
}
