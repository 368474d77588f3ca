using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.SERVER8R2;

namespace BriveTor.ASM.Win2008Module.SERVER
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_ADSI_001, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class ADSI_001 : W2K8R2_ADSI_001
	{
		/// <summary>
		/// Hands the rule group unchanged to the reused Server 2008 R2 rule.
		/// </summary>
		public ADSI_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
