using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OBS8R2;

namespace BriveTor.ASM.Win2008Module.OBS8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_OBS_MISSING_001, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class OBS8_MISSING_001 : W2K8R2_OBS_MISSING_001
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base constructor.
		/// </summary>
		public OBS8_MISSING_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
