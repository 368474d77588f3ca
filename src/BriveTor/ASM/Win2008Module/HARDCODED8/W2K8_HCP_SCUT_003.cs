using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.HARDCODED8R2;

namespace BriveTor.ASM.Win2008Module.HARDCODED8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_HCP_SCUT_003, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class W2K8_HCP_SCUT_003 : W2K8R2_HCP_SCUT_003
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base rule's constructor.
		/// </summary>
		public W2K8_HCP_SCUT_003(RuleGroup rule_group) : base(rule_group) { }
	}
}
