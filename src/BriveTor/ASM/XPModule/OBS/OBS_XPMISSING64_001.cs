using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2003Module.OBS3;

namespace BriveTor.ASM.XPModule.OBS
{
    /// <summary>
    /// The Server 2003 module's OBS3_MISSING64_001, whose check is the same for Windows XP.
    /// </summary>
    internal class OBS_XPMISSING64_001 : OBS3_MISSING64_001, IImageRule
    {
        public OBS_XPMISSING64_001(RuleGroup rule_group) : base(rule_group) { }

        /// <summary>
        /// This hides the base OSFamily rather than overriding it. A caller holding a base-class
        /// reference still gets the base value.
        /// </summary>
        public new string OSFamily
        {
            get { return "Windows XP"; }
        }
    }
}
