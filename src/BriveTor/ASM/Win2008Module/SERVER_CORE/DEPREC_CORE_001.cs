using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.SERVER_CORE8R2;

namespace BriveTor.ASM.Win2008Module.SERVER_CORE
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_DEPREC_CORE_001, whose check is the same for Windows Server 2008.
	/// </summary>
	internal class DEPREC_CORE_001 : W2K8R2_DEPREC_CORE_001
	{
		/// <summary>
		/// Hands the rule group unchanged to the Server 2008 R2 rule it reuses.
		/// </summary>
		public DEPREC_CORE_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
