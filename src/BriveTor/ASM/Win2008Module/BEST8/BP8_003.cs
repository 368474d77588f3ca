using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.BEST8R2;

namespace BriveTor.ASM.Win2008Module.BEST8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_BP_003, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class BP8_003 : W2K8R2_BP_003
	{
		/// <summary>
		/// Only forwards the rule group to the base rule's constructor.
		/// </summary>
		public BP8_003(RuleGroup rule_group) : base(rule_group) { }
	}
}
