using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.DRV8R2;

namespace BriveTor.ASM.ASM_64Bit.x32DRV
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_DRVx32_003, whose check is the same for 64 bit Windows.
	/// </summary>
	internal class x32_003 : W2K8R2_DRVx32_003
	{
		/// <summary>
		/// Overrides nothing, so changes to W2K8R2_DRVx32_003 apply here too.
		/// </summary>
		public x32_003(RuleGroup rule_group) : base(rule_group) { }
	}
}
