using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.x16bit8R2;

namespace BriveTor.ASM.ASM_64Bit.x16Bit
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_x16bit_DOS_001, whose check is the same for 64 bit Windows.
	/// </summary>
	internal class xDOS_001 : W2K8R2_x16bit_DOS_001
	{
		/// <summary>
		/// Overrides nothing, so any change to W2K8R2_x16bit_DOS_001 changes this rule too.
		/// </summary>
		public xDOS_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
