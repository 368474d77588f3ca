using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DEPREC8R2;

namespace BriveTor.ASM.ASM_64Bit.DEPREC
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_xPAE_001, whose check is the same for 64 bit Windows.
	/// </summary>
	internal class xPAE_001 : W2K8R2_xPAE_001
	{
		/// <summary>
		/// Overrides nothing, so changes to W2K8R2_xPAE_001 apply here too.
		/// </summary>
		public xPAE_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
