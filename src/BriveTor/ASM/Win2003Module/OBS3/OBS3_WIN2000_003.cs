using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.OBS8R2;

namespace BriveTor.ASM.Win2003Module.OBS3
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_OBS_WIN2000_003, whose check is the same for Windows Server 2003.
	/// </summary>
	internal class OBS3_WIN2000_003 : W2K8R2_OBS_WIN2000_003
	{
		/// <summary>
		/// Only passes the rule group to the base; the inherited check runs unchanged.
		/// </summary>
		public OBS3_WIN2000_003(RuleGroup rule_group) : base(rule_group) { }
	}
}
