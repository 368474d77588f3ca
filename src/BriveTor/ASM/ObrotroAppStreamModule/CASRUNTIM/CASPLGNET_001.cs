using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM
{
    /// <summary>
    /// Files that need the .NET Framework (import mscoree.dll): the framework has to be on the streaming client.
    /// The check of CASPLGJAVA_001 over its own query.
    /// </summary>
    internal class CASPLGNET_001 : CASPLGJAVA_001
    {
        public CASPLGNET_001(RuleGroup rule_group) : base(rule_group)
        { }

        protected override string QueryName
        {
            // Only the query differs; it must return the six columns that CASPLGJAVA_001 reads by
            // position.
            get { return "BriveTor.ASM.ObrotroAppStreamModule.CASRUNTIM.CASPLGNET_001.sql"; }
        }
    }
}
