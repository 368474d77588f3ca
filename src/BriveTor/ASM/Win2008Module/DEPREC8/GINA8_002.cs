using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DEPREC8R2;

namespace BriveTor.ASM.Win2008Module.DEPREC8
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_GINA_002, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class GINA8_002 : W2K8R2_GINA_002
	{
		/// <summary>
		/// Only forwards the rule group to the Server 2008 R2 base constructor.
		/// </summary>
		public GINA8_002(RuleGroup rule_group) : base(rule_group) { }
	}
}
