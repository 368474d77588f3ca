using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Win2008R2.TERMSRV8;

namespace BriveTor.ASM.Win2003Module.TERMSRV3
{
	/// <summary>
	/// The Server 2008 R2 module's W2K8R2_TSAWARE_001, whose check is the same for Windows Server 2003.
	/// </summary>
	internal class TSAWARE3_001 : W2K8R2_TSAWARE_001
	{
		/// <summary>
		/// Only passes the group up; the whole check is W2K8R2_TSAWARE_001's.
		/// </summary>
		public TSAWARE3_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
