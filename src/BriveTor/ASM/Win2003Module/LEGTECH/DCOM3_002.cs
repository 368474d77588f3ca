using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.LEGTECH
{
	/// <summary>
	/// Amber light for win2003 ; files that set DCOM security (CoInitializeSecurity), which Server 2003 SP1 machine wide limits override
	/// (the check of SRVRTJAVAEXE3_001 over its own query)
	/// </summary>
	internal class DCOM3_002 : SRVRUNTIME.SRVRTJAVAEXE3_001
	{
		public DCOM3_002(RuleGroup rule_group) : base(rule_group) { }

		/// <summary>
		/// Reads the DCOM_002 query; this name must stay in step with the embedded .sql file for
		/// the base check.
		/// </summary>
		protected override string SqlResource { get { return "BriveTor.ASM.Win2003Module.LEGTECH.DCOM_002.sql"; } }
	}
}
