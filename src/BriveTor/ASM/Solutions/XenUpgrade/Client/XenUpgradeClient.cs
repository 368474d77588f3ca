/*
 * Specializes the shared client base for the upgrade solution: the constructor sets its title, it
 * reports one upgrade report tied to the solution's identifier, and it supplies its own solution
 * manager.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Solutions.Xen.Client.Common;

namespace BriveTor.ASM.Solutions.XenUpgrade.Client
{
	public class XenUpgradeClient : XenClientCommon
	{
		public XenUpgradeClient()
		{
			TitleDescription = "Create reports about XenDesktop upgrade";
		}

		public override List<CoreReportData> GetReportsData(ISolution solution)
		{
			List<CoreReportData> result = new List<CoreReportData>();
			// The list holds exactly one entry, keyed by the passed solution's identifier.
			result.Add(new CoreReportData(ReportType.XenUpgradeReport, solution.Identifier, "XenDesktop Upgrade Report", "XenAppUpgradeReport"));
			return result;
		}

		protected override void InitSolutionManager()
		{
			// The manager receives this client instance.
			_solutionManager = new SolutionManager(this);
		}
	}
}
