using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.WRP8R2;

namespace BriveTor.ASM.Win2003Module.WRP3
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_WRPF_004, whose check is the same for Windows Server 2003.
	/// </summary>
	internal class WRPF3_004 : W2K8R2_WRPF_004
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base constructor.
		/// </summary>
		public WRPF3_004(RuleGroup rule_group) : base(rule_group) { }
	}
}
