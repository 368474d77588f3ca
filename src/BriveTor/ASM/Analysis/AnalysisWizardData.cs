using System;
using BriveTor.ASM.Common.Client.Analysis;

namespace BriveTor.ASM.Analysis
{
	/// <summary>
	/// Data structure passed to the analysis wizard on a per-page basis.
	/// </summary>
	public class AnalysisWizardData
	{
		/// <summary>
		/// Gets or sets the analysis parameters.
		/// </summary>
		public AnalysisTargetInfo Info { get; set; }

		/// <summary>
		/// Gets or sets the current aggregation of an analysis' tasks.
		/// </summary>
		public SequentialAnalysisTasks Tasks { get; set; }

		/// <summary>
		/// Gets or sets the elapsed time for analysis.
		/// </summary>
		public TimeSpan ElapsedTime { get; set; }
	}
}
