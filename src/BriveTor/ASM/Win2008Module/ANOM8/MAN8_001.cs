using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.ANOM8R2;

namespace BriveTor.ASM.Win2008Module.ANOM8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_MAN8R2_001, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class MAN8_001 : W2K8R2_MAN8R2_001
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base constructor.
		/// </summary>
		public MAN8_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
