using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.UAC8R2;

namespace BriveTor.ASM.Win2008Module.UAC8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_UAC_015b, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class UAC8_015b : W2K8R2_UAC_015b
	{
		/// <summary>
		/// Hands the rule group unchanged to the reused Server 2008 R2 rule.
		/// </summary>
		public UAC8_015b(RuleGroup rule_group) : base(rule_group) { }
	}
}
