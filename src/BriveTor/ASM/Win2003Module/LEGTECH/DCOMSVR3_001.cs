using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.VirtualisationModule.VDCOM;


namespace BriveTor.ASM.Win2003Module.LEGTECH
{
	/// <summary>
	/// Amber light for win2003 ; the DCOM servers that the application registers (AppIDs, local servers, surrogates),
	/// whose launch and access permissions Server 2003 SP1 limits machine wide: the Virtualisation module's VDCOMSVR_001,
	/// whose check (dcomsvr_view) is the same for Server 2003
	/// </summary>
	internal class DCOMSVR3_001 : VDCOMSVR_001
	{
		/// <summary>
		/// Adds nothing: query and reporting come from VDCOMSVR_001, so a change there also changes
		/// this Server 2003 rule.
		/// </summary>
		public DCOMSVR3_001(RuleGroup rule_group) : base(rule_group) { }
	}
}
