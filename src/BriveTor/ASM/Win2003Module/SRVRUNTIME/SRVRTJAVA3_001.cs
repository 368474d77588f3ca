using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.SRVRUNTIME
{
	/// <summary>
	/// Red light for win2003  (convert) ; found JAVA class or archive dependency on non-runtime target OS
	/// (the check of SRVRTJAVAEXE3_001 over its own query)
	/// </summary>
	internal class SRVRTJAVA3_001 : SRVRTJAVAEXE3_001
	{
		/// <summary>
		/// Only the query differs. Its columns must match the five that SRVRTJAVAEXE3_001 reads, in
		/// the same order.
		/// </summary>
		public SRVRTJAVA3_001(RuleGroup rule_group) : base(rule_group) { }

		protected override string SqlResource { get { return "BriveTor.ASM.Win2003Module.SRVRUNTIME.SRVRTJAVA3_001.sql"; } }
	}
}
