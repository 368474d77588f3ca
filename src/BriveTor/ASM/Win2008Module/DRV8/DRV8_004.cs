using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DRV8R2;

namespace BriveTor.ASM.Win2008Module.DRV8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_DRV_004, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class DRV8_004 : W2K8R2_DRV_004
	{
		/// <summary>
		/// Only forwards the rule group to the base rule's constructor.
		/// </summary>
		public DRV8_004(RuleGroup rule_group) : base(rule_group) { }
	}
}
