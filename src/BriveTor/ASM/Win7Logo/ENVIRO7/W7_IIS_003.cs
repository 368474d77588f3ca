using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.ENVIRO8R2;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    /// <summary>
    /// The Server 2008 R2 module's W2K8R2_IIS_003, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_IIS_003 : W2K8R2_IIS_003
    {
        public W7_IIS_003(RuleGroup rule_group) : base(rule_group) { }
    }
}
