using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    /// <summary>
    /// Java archives (.jar) that the application runs with java.exe: the Java runtime has to be on the streaming client or in the profile.
    /// The check of CASPLGJAVA_001 over its own query.
    /// </summary>
    internal class CASPLGJAVAEXE_001 : CASPLGJAVA_001
    {
        public CASPLGJAVAEXE_001(RuleGroup rule_group) : base(rule_group)
        { }

        /// <summary>
        /// Only the query differs. The base reads rows by position, so this query must return the
        /// same six columns.
        /// </summary>
        protected override string QueryName
        {
            get { return "BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM.CASPLGJAVAEXE_001.sql"; }
        }
    }
}
