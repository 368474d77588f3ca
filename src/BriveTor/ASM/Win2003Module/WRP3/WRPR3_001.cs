using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.Win2003Module.WRP3
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_WRPR_001, whose check is the same for Windows Server 2003.
	/// </summary>
	internal class WRPR3_001 : W2K8R2_WRPR_001
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base constructor.
		/// </summary>
		public WRPR3_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
