using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.INCOMPAT
{
	/// <summary>
	/// Red light for win2003 ; drivers built for Windows 9x or NT 4.0 (virtual device drivers, kernel drivers for an older subsystem) do not load
	/// (the check of SRVRTJAVAEXE3_001 over its own query)
	/// </summary>
	internal class DRV2003A_001 : SRVRUNTIME.SRVRTJAVAEXE3_001
	{
		public DRV2003A_001(RuleGroup rule_group) : base(rule_group) { }

		/// <summary>
		/// The base check runs this embedded query instead of its own; the name must match the
		/// resource's namespace path.
		/// </summary>
		protected override string SqlResource { get { return "BriveTor.ASM.Win2003Module.INCOMPAT.DRV2003A_001.sql"; } }
	}
}
