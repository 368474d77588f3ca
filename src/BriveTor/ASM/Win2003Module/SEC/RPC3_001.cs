using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.Win2003Module.SEC
{
	/// <summary>
	/// Amber light for win2003 ; files that bind to Remote Procedure Call (RPC) servers, which the Windows Firewall of SP1 may block:
	/// the check of RPC3_002 over the RPC client functions, in every application.
	/// </summary>
	internal class RPC3_001 : RPC3_002
	{
		public RPC3_001(RuleGroup rule_group) : base(rule_group) { }

		/// <summary>
		/// Each name is also searched with W and A suffixes, so five names give fifteen entries.
		/// </summary>
		protected override string[] RpcFunctions
		{
			get
			{
				return new string[] {"RpcStringBindingCompose",
								   "RpcBindingFromStringBinding",
								   "RpcBindingSetAuthInfo",
								   "RpcBindingSetAuthInfoEx",
								   "RpcEpResolveBinding" };
			}
		}

		// every application the report covers
		protected override string RetrieveApplications(Transaction tran, ReportDataGenerator caller)
		{
			// Skips the PORT registry prefilter of RPC3_002 and searches every application.
			return caller.ApplicationIDs;
		}
	}
}
