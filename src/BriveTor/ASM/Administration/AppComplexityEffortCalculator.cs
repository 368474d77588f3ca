using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
	/// <summary>
	/// The effort calculator page of the application complexity wizard: the calculator's inputs (kept in the
	/// user's effort calculator settings) and the effort with and without BriveTor that the complexity model
	/// works out from the selected applications' complexity and remediation actions.
	/// </summary>
	public class AppComplexityEffortCalculator : UserControl
	{
		private readonly ComplexityViewModel _viewModel = new ComplexityViewModel();
		private readonly PropertyGrid _grid;
		private PassData _passData;

		public ProjectRemediationSummary projectRemediationSummary;

		public AppComplexityEffortCalculator()
		{
			// NoSort keeps the view model's properties in the order the grid receives them instead
			// of sorting them alphabetically.
			_grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.NoSort, SelectedObject = _viewModel };
			projectRemediationSummary = new ProjectRemediationSummary { Dock = DockStyle.Top, Name = "projectRemediationSummary" };
			// WinForms docks the last-added control first, so the summary takes its strip at the
			// top before the grid fills what is left; adding them in the other order would let the
			// grid cover the summary.
			Controls.Add(_grid);
			Controls.Add(projectRemediationSummary);
			// Any change in the model refreshes the grid, so the derived effort and cost rows are
			// redrawn along with the edited input.
			_viewModel.PropertyChanged += (sender, e) => _grid.Refresh();
		}

		public Point ModuleStartPoint { get; set; }

		/// <summary>
		/// Steps run in order: saved settings are read, then the selected module is set, then the
		/// counts are written from this selection's actions.
		/// </summary>
		public void Refresh(PassData passData)
		{
			_passData = passData;
			_viewModel.ReadVariables();
			_viewModel.SelectedModule = passData.SelectedModule;

			Int32? preImageId = null;
			Int32? postImageId = null;
			// Both ids start as null and are passed by reference to be filled in for the selected
			// module.
			AppComplexityModuleSelection.GetOSImageIDs(passData.SelectedModule.Identifier, ref preImageId, ref postImageId);
			// Actions are fetched for the originally selected applications, one id per
			// application.
			ApplicationAction[] actions = ReportFacade.GetActionForApps(passData.OriginalSelectedApplications.Select(a => a.Id).ToArray(),
				passData.SelectedModule.Identifier, postImageId, preImageId);

			// The before counts act as the per-complexity totals from which the no-issues figures
			// are derived.
			CountApps(_viewModel, actions, passData.SimpleAppCountBefore, passData.NormalAppCountBefore, passData.ComplexAppCountBefore);
			_grid.Refresh();
		}

		public void SaveEffortVars()
		{
			_viewModel.SaveVariables();
		}

		/// <summary>
		/// Sets the model's application counts: an application with a red action needs remediation (as hard as its hardest
		/// red action; one whose red action has no known effort is an exception), one with amber actions only is to test,
		/// and the rest of each complexity's applications have no issues.
		/// </summary>
		public static void CountApps(ComplexityViewModel vm, IEnumerable<ApplicationAction> actions, int simpleApps, int normalApps, int complexApps)
		{
			// [complexity simple/normal/complex, state easy/medium/hard/exception/to test]
			var counts = new int[3, 5];
			// A null action list counts as no actions, so every application of each complexity
			// ends up under no issues. Grouping by Id counts each application once, however many
			// actions it has.
			foreach (var app in (actions ?? new ApplicationAction[0]).GroupBy(a => a.Id))
			{
				// The bucket comes from the group's first action: 10 or more is complex, 5 to 9 is
				// normal, anything lower (including negative) is simple. For example, 7 gives
				// normal.
				int complexity = app.First().Complexity >= 10 ? 2 : app.First().Complexity >= 5 ? 1 : 0;
				var red = app.Where(a => RAGPieChartPanel.HomogeniseJournalRags(a.ActionRAG) == RAGPieChartPanel.rag_enum.red).ToList();
				if (red.Any())
				{
					// Difficulty returns 0 to 3, and 3 is the exception column. Max picks the
					// highest, so one red action with an unrecognised effort makes the whole
					// application an exception even if its other red actions are easy.
					counts[complexity, red.Max(a => Difficulty(a.ActionComplexity))]++;
				}
				else if (app.Any(a => RAGPieChartPanel.HomogeniseJournalRags(a.ActionRAG) == RAGPieChartPanel.rag_enum.amber))
				{
					// An application is counted here only when it has no red action. One with
					// neither red nor amber actions is not counted, so it falls into no issues.
					counts[complexity, 4]++;
				}
			}
			// No issues is the total for that complexity minus every state counted for it, floored
			// at 0. For example, 10 simple applications with 3 to remediate and 2 to test give 5;
			// if 12 were counted against a total of 10, the result is 0 rather than -2.
			Func<int, int, int> noIssues = (c, total) => Math.Max(0, total - Enumerable.Range(0, 5).Sum(s => counts[c, s]));

			vm.RemediationAppsSimpleEasyCount = counts[0, 0];
			vm.RemediationAppsSimpleMediumCount = counts[0, 1];
			vm.RemediationAppsSimpleHardCount = counts[0, 2];
			vm.RemediationAppsNormalEasyCount = counts[1, 0];
			vm.RemediationAppsNormalMediumCount = counts[1, 1];
			vm.RemediationAppsNormalHardCount = counts[1, 2];
			vm.RemediationAppsComplexEasyCount = counts[2, 0];
			vm.RemediationAppsComplexMediumCount = counts[2, 1];
			vm.RemediationAppsComplexHardCount = counts[2, 2];
			vm.NoRemediationAppsSimpleExceptions = counts[0, 3];
			vm.NoRemediationAppsNormalExceptions = counts[1, 3];
			vm.NoRemediationAppsComplexExceptions = counts[2, 3];
			vm.NoRemediationAppsSimpleToTest = counts[0, 4];
			vm.NoRemediationAppsNormalToTest = counts[1, 4];
			vm.NoRemediationAppsComplexToTest = counts[2, 4];
			vm.NoRemediationAppsSimpleNoIssues = noIssues(0, simpleApps);
			vm.NoRemediationAppsNormalNoIssues = noIssues(1, normalApps);
			vm.NoRemediationAppsComplexNoIssues = noIssues(2, complexApps);
		}

		/// <summary>
		/// Maps an action's effort text to a state column by prefix, ignoring case and surrounding
		/// spaces: "Hard (2 days)" gives 2. Null, or text that starts with none of easy, medium or
		/// hard, gives 3, the exception column.
		/// </summary>
		private static int Difficulty(string actionComplexity)
		{
			string name = (actionComplexity ?? string.Empty).Trim().ToLowerInvariant();
			return name.StartsWith("easy") ? 0 : name.StartsWith("medium") ? 1 : name.StartsWith("hard") ? 2 : 3;
		}

		private static string Value(double value)
		{
			// No rounding is applied, and formatting follows the current culture, so the decimal
			// separator can differ between machines.
			return value.ToString();
		}

		/// <summary>
		/// Returns the share as a percentage with one decimal: 1 of 3 gives "33.3". A zero total
		/// gives "0" instead of dividing, and the culture decides the decimal separator.
		/// </summary>
		private static string Percent(int count, int total)
		{
			return total == 0 ? "0" : (count * 100.0 / total).ToString("0.0");
		}

		#region After remedy: the remediated applications are green, the exceptions stay red and the ones to test amber

		/// <summary>
		/// Percentages in this region are taken against TotalApps, the sample, not the portfolio
		/// count.
		/// </summary>
		public string REDNumAppsAfterRemedy { get { return _viewModel.NoRemediationAppsExceptionsTotal.ToString(); } }
		public string REDPercentOfTotalAfterRemedy { get { return Percent(_viewModel.NoRemediationAppsExceptionsTotal, _viewModel.TotalApps); } }
		public string AMBERNumAppsAfterRemedy { get { return _viewModel.NoRemediationAppsToTestTotal.ToString(); } }
		public string AMBERPercentAfterRemedy { get { return Percent(_viewModel.NoRemediationAppsToTestTotal, _viewModel.TotalApps); } }
		/// <summary>
		/// Remediated applications are counted together with the no-issues ones because both are
		/// green after the remedy.
		/// </summary>
		public string GREENNumAppsAfterRemedy { get { return (_viewModel.NoRemediationAppsNoIssuesTotal + _viewModel.RemediationAppsTotal).ToString(); } }
		public string GREENPercentOfTotalAfterRemedy { get { return Percent(_viewModel.NoRemediationAppsNoIssuesTotal + _viewModel.RemediationAppsTotal, _viewModel.TotalApps); } }

		public string AfterPieChartBase64
		{
			get
			{
				// A new chart is rendered and encoded on every read. The bitmap and stream are
				// disposed once the PNG bytes are copied out, so callers should read this once and
				// keep the string.
				using (Bitmap chart = ChartFacade.GetModuleRagByAppSizedChart(_viewModel.NoRemediationAppsExceptionsTotal, _viewModel.NoRemediationAppsToTestTotal,
					_viewModel.NoRemediationAppsNoIssuesTotal + _viewModel.RemediationAppsTotal, 0, new System.Drawing.Size(300, 200), true))
				using (var stream = new MemoryStream())
				{
					chart.Save(stream, ImageFormat.Png);
					return Convert.ToBase64String(stream.ToArray());
				}
			}
		}

		#endregion

		#region Inputs

		public string ECClientName { get { return _viewModel.ClientName; } }
		public string ECTePortfolio { get { return _viewModel.PortfolioAppsCount.ToString(); } }
		public string ECTeCurrency { get { return _viewModel.Currency; } }
		public string ECTePercentageMSIPort { get { return _viewModel.PercentMSI.ToString(); } }
		public string ECTePercExpectedIssues { get { return _viewModel.PercentAppsWithIssues.ToString(); } }
		public string ECTePercExpectedExceptions { get { return _viewModel.PercentAppsExceptions.ToString(); } }
		public string ECTeHourToID { get { return Value(_viewModel.TimeToIdentityAndFix); } }
		public string ECTeWorkingHoursPerDay { get { return Value(_viewModel.WorkingHoursPerDay); } }
		public string ECTeDaysPerMonth { get { return Value(_viewModel.WorkingDayPerMonth); } }
		public string ECTeSizeRemTeam { get { return _viewModel.SizeRemediationTeam.ToString(); } }
		public string ECTeSizeTestingTeam { get { return _viewModel.SizeTestingStagingTeam.ToString(); } }
		public string ECLanroNiaLicenseCost { get { return _viewModel.LicenseCost.ToString(); } }

		#endregion

		#region Summary

		/// <summary>
		/// Shows the same value as ECLblPortSavingsMonth.
		/// </summary>
		public string ECultraLabel52 { get { return Value(_viewModel.SavingMonthsPortfolio); } }
		/// <summary>
		/// Shows the same value as ECLblPortCostSavings.
		/// </summary>
		public string ECultraLabel53 { get { return Value(_viewModel.SavingCostPortfolio); } }
		public string ECultraLabel267 { get { return Value(_viewModel.EffortWithPortfolioTimeForProject); } }
		public string ECultraLabel269 { get { return Value(_viewModel.EffortWithoutCostTotalPerApp); } }
		public string ECultraLabel225 { get { return _viewModel.TotalApps.ToString(); } }
		public string ECultraLabel221 { get { return _viewModel.PortfolioAppsCount.ToString(); } }

		public string ECLblSampleWithAppMonths { get { return Value(_viewModel.EffortWithSampleTimeForProjectMonths); } }
		public string ECLblSampleWithAppCost { get { return Value(_viewModel.EffortWithSampleCostTotalLicense); } }
		public string ECLblSampleWOAppMonths { get { return Value(_viewModel.EffortWithoutSampleTimeForProjectMonths); } }
		public string ECLblSampleWOAppCost { get { return Value(_viewModel.EffortWithoutSampleCostTotal); } }
		public string ECLblSampleTimeSavings { get { return Value(_viewModel.SavingMonthsSample); } }
		public string ECLblSampleCostSavings { get { return Value(_viewModel.SavingCostSample); } }
		public string ECLblPortWithAppMonths { get { return Value(_viewModel.EffortWithPortfolioTimeForProjectMonths); } }
		public string ECLblPortWithAppCost { get { return Value(_viewModel.EffortWithPortfolioCostTotalLicense); } }
		public string ECLblPortWOAppMonths { get { return Value(_viewModel.EffortWithoutPortfolioTimeForProjectMonths); } }
		public string ECLblPortWOAppCost { get { return Value(_viewModel.EffortWithoutPortfolioCostTotal); } }
		public string ECLblPortSavingsMonth { get { return Value(_viewModel.SavingMonthsPortfolio); } }
		public string ECLblPortCostSavings { get { return Value(_viewModel.SavingCostPortfolio); } }

		#endregion

		#region Effort with BriveTor (sample, then portfolio)

		public string ECultraLabel211 { get { return _viewModel.TotalApps.ToString(); } }
		public string ECLblResGreen { get { return _viewModel.NoRemediationAppsNoIssuesTotal.ToString(); } }
		public string ECLblResGreenStaging { get { return Value(_viewModel.EffortWithSampleTimeStagingNoIssue); } }
		public string ECLblResGreenEffort { get { return Value(_viewModel.EffortWithSampleTimeTestingNoIssue); } }
		public string ECLblResAmber { get { return _viewModel.NoRemediationAppsToTestTotal.ToString(); } }
		public string ECLblResAmberStaging { get { return Value(_viewModel.EffortWithSampleTimeStagingToTest); } }
		public string ECLblResAdditionalEffort { get { return Value(_viewModel.EffortWithSampleTimeTestingToTest); } }
		public string ECLblResGreenAfter { get { return _viewModel.RemediationAppsTotal.ToString(); } }
		public string ECLblResGreenAfterStaging { get { return Value(_viewModel.EffortWithSampleTimeStagingRemediation); } }
		public string ECLblResRemediationTestingEffort { get { return Value(_viewModel.EffortWithSampleTimeTestingRemediation); } }
		/// <summary>
		/// Shows the same value as ECLblResRemediationTotal. It is formatted with ToString rather
		/// than Value.
		/// </summary>
		public string ECLblResGreenAfterRemediation { get { return _viewModel.ResultTimeRemediationTotal.ToString(); } }
		public string ECLblResTotal { get { return _viewModel.TotalActionApps.ToString(); } }
		public string ECLblResStagingTotal { get { return Value(_viewModel.EffortWithSampleTimeTotalStaging); } }
		public string ECLblResTestingTotal { get { return Value(_viewModel.EffortWithSampleTimeTotalTesting); } }
		public string ECLblResRemediationTotal { get { return _viewModel.ResultTimeRemediationTotal.ToString(); } }
		public string ECLblResTotalStagingManDays { get { return Value(_viewModel.EffortWithSampleManDaysStaging); } }
		public string ECLblResTotalTestingManDays { get { return Value(_viewModel.EffortWithSampleManDaysTesting); } }
		public string ECLblResTotalRemediationManDays { get { return Value(_viewModel.EffortWithSampleManDaysRemediation); } }
		public string ECLblResTotalStagingCost { get { return Value(_viewModel.EffortWithSampleCostStaging); } }
		public string ECLblResTotalTestingCost { get { return Value(_viewModel.EffortWithSampleCostTesting); } }
		public string ECLblResTotalRemediationCost { get { return Value(_viewModel.EffortWithSampleCostRemediation); } }
		public string ECLblResTotalStagingDays { get { return Value(_viewModel.EffortWithSampleElapsedDaysStaging); } }
		public string ECLblResTotalTestingDays { get { return Value(_viewModel.EffortWithSampleElapsedDaysTesting); } }
		public string ECLblResTotalRemediationDays { get { return Value(_viewModel.EffortWithSampleElapsedDaysRemediation); } }
		public string ECLblResTotalExcutionTime { get { return Value(_viewModel.EffortWithSampleTimeForProject); } }
		public string ECLblResTotalProjManCost { get { return Value(_viewModel.EffortWithSampleCostProjectManager); } }
		public string ECLblResTotalCost { get { return Value(_viewModel.EffortWithSampleCostTotal); } }
		public string ECLblResTotalCostPerApp { get { return Value(_viewModel.EffortWithCostPerApp); } }
		public string ECLblResTotalDurationPerApp { get { return Value(_viewModel.EffortWithTimePerApp); } }

		public string ECultraLabel215 { get { return _viewModel.PortfolioAppsCount.ToString(); } }
		/// <summary>
		/// The portfolio figures are fractional scaled counts, so they go through Value, unlike the
		/// whole sample counts above.
		/// </summary>
		public string ECLblResGreenPort { get { return Value(_viewModel.EffortWithPortfolioAppsNoIssus); } }
		public string ECLblResGreenStagingPort { get { return Value(_viewModel.EffortWithPortfolioTimeStagingNoIssue); } }
		public string ECLblResGreenEffortPort { get { return Value(_viewModel.EffortWithPortfolioTimeTestingNoIssue); } }
		public string ECLblResAmberPort { get { return Value(_viewModel.EffortWithPortfolioAppsToTest); } }
		public string ECLblResAmberStagingPort { get { return Value(_viewModel.EffortWithPortfolioTimeStagingToTest); } }
		public string ECLblResAdditionalEffortPort { get { return Value(_viewModel.EffortWithPortfolioTimeTestingToTest); } }
		public string ECLblResGreenAfterPort { get { return Value(_viewModel.EffortWithPortfolioAppsRemediation); } }
		public string ECLblResGreenAfterStagingPort { get { return Value(_viewModel.EffortWithPortfolioTimeStagingRemediation); } }
		public string ECLblResRemediationTestingEffortPort { get { return Value(_viewModel.EffortWithPortfolioTimeTestingRemediation); } }
		public string ECLblResGreenAfterRemediationPort { get { return Value(_viewModel.EffortWithPortfolioTimeTotalRemediation); } }
		/// <summary>
		/// Portfolio counterpart of ECLblResTotal.
		/// </summary>
		public string ECultraLabel217 { get { return Value(_viewModel.EffortWithPortfolioAppsAction); } }
		public string ECLblResStagingTotalPort { get { return Value(_viewModel.EffortWithPortfolioTimeTotalStaging); } }
		public string ECLblResTestingTotalPort { get { return Value(_viewModel.EffortWithPortfolioTimeTotalTesting); } }
		public string ECLblResRemediationTotalPort { get { return Value(_viewModel.EffortWithPortfolioTimeTotalRemediation); } }
		public string ECLblResTotalStagingManDaysPort { get { return Value(_viewModel.EffortWithPortfolioManDaysStaging); } }
		public string ECLblResTotalTestingManDaysPort { get { return Value(_viewModel.EffortWithPortfolioManDaysTesting); } }
		public string ECLblResTotalRemediationManDaysPort { get { return Value(_viewModel.EffortWithPortfolioManDaysRemediation); } }
		public string ECLblResTotalStagingCostPort { get { return Value(_viewModel.EffortWithPortfolioCostStaging); } }
		public string ECLblResTotalTestingCostPort { get { return Value(_viewModel.EffortWithPortfolioCostTesting); } }
		public string ECLblResTotalRemediationCostPort { get { return Value(_viewModel.EffortWithPortfolioCostRemediation); } }
		public string ECLblResTotalStagingDaysPort { get { return Value(_viewModel.EffortWithPortfolioElapsedDaysStaging); } }
		public string ECLblResTotalTestingDaysPort { get { return Value(_viewModel.EffortWithPortfolioElapsedDaysTesting); } }
		public string ECLblResTotalRemediationDaysPort { get { return Value(_viewModel.EffortWithPortfolioElapsedDaysRemediation); } }
		public string ECLblResTotalExcutionTimePort { get { return Value(_viewModel.EffortWithPortfolioTimeForProject); } }
		public string ECLblResTotalProjManCostPort { get { return Value(_viewModel.EffortWithPortfolioCostProjectManager); } }
		public string ECLblResPortTotalCost { get { return Value(_viewModel.EffortWithPortfolioCostTotal); } }

		#endregion

		#region Effort without BriveTor (sample, then portfolio)

		/// <summary>
		/// Without BriveTor, every sample application is staged and smoke tested, so the same
		/// TotalApps count appears on each row.
		/// </summary>
		public string ECLblWOSampleApps { get { return _viewModel.TotalApps.ToString(); } }
		public string ECultraLabel37 { get { return Value(_viewModel.TimeStaging); } }
		public string ECLblWOSampleStageApps { get { return _viewModel.TotalApps.ToString(); } }
		public string ECLblWOSampleStageHr { get { return Value(_viewModel.EffortWithoutTimeSampleStag); } }
		public string ECultraLabel39 { get { return Value(_viewModel.TimeSmokeTesting); } }
		public string ECLblWOSampleTestingApps { get { return _viewModel.TotalApps.ToString(); } }
		public string ECLblWOSampleTestingHr { get { return Value(_viewModel.EffortWithoutTimeSampleSmokeTest); } }
		public string ECLblResWOIdFixSamplePercent { get { return _viewModel.PercentAppsWithIssues.ToString(); } }
		/// <summary>
		/// This is the number of sample applications expected to have issues, derived by the model
		/// from PercentAppsWithIssues.
		/// </summary>
		public string ECLblResWOAppsTotal { get { return Value(_viewModel.EffortWithoutSampleAppsWithIssue); } }
		public string ECLblWOSampleTestingHrTotal { get { return Value(_viewModel.EffortWithoutSampleTimeToIdentityAndFix); } }
		public string ECLblWOStagingDays { get { return Value(_viewModel.EffortWithoutSampleManDaysStaging); } }
		public string ECLblWOTestingDays { get { return Value(_viewModel.EffortWithoutSampleManDaysTesting); } }
		public string ECLblWOFixID { get { return Value(_viewModel.EffortWithoutSampleManDaysIdentityAndFix); } }
		public string ECLblWOStagingCost { get { return Value(_viewModel.EffortWithoutSampleCostStaging); } }
		public string ECLblWOStagingTesting { get { return Value(_viewModel.EffortWithoutSampleCostTesting); } }
		public string ECLblWOFixIdTotal { get { return Value(_viewModel.EffortWithoutSampleCostIdentityAndFix); } }
		public string ECLblWOSampleTotalTime { get { return Value(_viewModel.EffortWithoutSampleTimeForProject); } }
		public string ECLblWOSampleTotalPMCost { get { return Value(_viewModel.EffortWithoutSampleCostProjectManager); } }
		public string ECLblWOSampleTotalCost { get { return Value(_viewModel.EffortWithoutSampleCostTotal); } }

		/// <summary>
		/// The portfolio rows mirror the sample rows, using PortfolioAppsCount in place of
		/// TotalApps.
		/// </summary>
		public string ECLblWOPortApps { get { return _viewModel.PortfolioAppsCount.ToString(); } }
		public string ECultraLabel209 { get { return Value(_viewModel.TimeStaging); } }
		public string ECLblWOPortStageApps { get { return _viewModel.PortfolioAppsCount.ToString(); } }
		public string ECLblWOPortStageHr { get { return Value(_viewModel.EffortWithoutTimePortfolioStag); } }
		public string ECultraLabel219 { get { return Value(_viewModel.TimeSmokeTesting); } }
		public string ECLblWOPortTestingApps { get { return _viewModel.PortfolioAppsCount.ToString(); } }
		public string ECLblWOPortTestingHr { get { return Value(_viewModel.EffortWithoutTimePortfolioSmokeTest); } }
		public string ECLblResWOIdFixPortPercent { get { return _viewModel.PercentAppsWithIssues.ToString(); } }
		public string ECLblResWOPortAppsTotal { get { return Value(_viewModel.EffortWithoutPortfolioAppsWithIssue); } }
		public string ECLblWOPortTestingHrTotal { get { return Value(_viewModel.EffortWithoutPortfolioTimeToIdentityAndFix); } }
		public string ECLblWOPortStagingDays { get { return Value(_viewModel.EffortWithoutPortfolioManDaysStaging); } }
		public string ECLblWOPortTestingDays { get { return Value(_viewModel.EffortWithoutPortfolioManDaysTesting); } }
		public string ECLblWOPortFixID { get { return Value(_viewModel.EffortWithoutPortfolioManDaysIdentityAndFix); } }
		public string ECLblWOPortStagingCost { get { return Value(_viewModel.EffortWithoutPortfolioCostStaging); } }
		public string ECLblWOPortStagingTesting { get { return Value(_viewModel.EffortWithoutPortfolioCostTesting); } }
		public string ECLblWOPortFixIdTotal { get { return Value(_viewModel.EffortWithoutPortfolioCostIdentityAndFix); } }
		public string ECLblWOPortTotalTime { get { return Value(_viewModel.EffortWithoutPortfolioTimeForProject); } }
		public string ECLblWOPortTotalPMCost { get { return Value(_viewModel.EffortWithoutPortfolioCostProjectManager); } }
		public string ECLblWOPortTotalCost { get { return Value(_viewModel.EffortWithoutPortfolioCostTotal); } }

		#endregion
	}
}
