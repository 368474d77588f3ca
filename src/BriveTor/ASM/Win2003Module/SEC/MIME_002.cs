using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win2003Module.SEC
{
	/// <summary>
	/// The check of MIME3_001 over its own query.
	/// </summary>
	internal class MIME3_002 : MIME3_001
	{
		public MIME3_002(RuleGroup rule_group) : base(rule_group)
		{}

		/// <summary>
		/// Only the query changes; grouping and reporting come from MIME3_001.
		/// </summary>
		protected override string SqlResource
		{
			get { return "BriveTor.ASM.Win2003Module.SEC.MIME_002.sql"; }
		}
	}
}
