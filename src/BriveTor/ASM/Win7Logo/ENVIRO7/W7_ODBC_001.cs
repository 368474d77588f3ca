using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VistaModule.ENVIRO;

namespace BriveTor.ASM.Win7Logo.ENVIRO7
{
    /// <summary>
    /// The Vista module's ODBC_001, whose check is the same for Windows 7.
    /// </summary>
    internal class W7_ODBC_001 : ODBC_001
    {
        public W7_ODBC_001(RuleGroup rule_group) : base(rule_group) { }
    }
}
