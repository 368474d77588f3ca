using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.LEGTECH
{
	/// <summary>
	/// Amber light for win2003 ; files that activate COM servers on other machines (DCOM), which Server 2003 SP1 and later restrict
	/// (the check of SRVRTJAVAEXE3_001 over its own query)
	/// </summary>
	internal class DCOM3_001 : SRVRUNTIME.SRVRTJAVAEXE3_001
	{
		public DCOM3_001(RuleGroup rule_group) : base(rule_group) { }

		/// <summary>
		/// Reads the DCOM_001 query rather than one named after this class, so renaming that
		/// resource breaks this rule.
		/// </summary>
		protected override string SqlResource { get { return "BriveTor.ASM.Win2003Module.LEGTECH.DCOM_001.sql"; } }
	}
}
