using System;

namespace BriveTor.ASM.Menus
{
	/// <summary>
	/// This will be implemented by rulegroups as they have the actual data
	/// </summary>
	internal interface IExport
	{
		/// <summary>
		/// Each signature matches EventHandler, so these can be attached directly to menu Click
		/// events.
		/// </summary>
		void ExportSummaryPdf(Object sender, EventArgs e);
		void ExportSummaryCsv(Object sender, EventArgs e);
		void ExportIssueDetailCsv(Object sender, EventArgs e);
		void ExportActionDetailCsv(Object sender, EventArgs e);
	}
}
