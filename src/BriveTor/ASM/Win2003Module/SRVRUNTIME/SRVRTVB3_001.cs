using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.SRVRUNTIME
{
	/// <summary>
	/// Red light for win2003  (convert) ; found Visual Basic runtime dependency on non-runtime target OS: the check of
	/// SRVRTC3_001 over its own query.
	/// </summary>
	internal class SRVRTVB3_001 : SRVRTC3_001
	{
		public SRVRTVB3_001(RuleGroup rule_group) : base(rule_group) { }

		protected override string SqlResource
		{
			// Only the query differs. It must return SRVRTC3_001's six columns, including the
			// import DLL, in order.
			get { return "BriveTor.ASM.Win2003Module.SRVRUNTIME.SRVRTVB3_001.sql"; }
		}
	}
}
