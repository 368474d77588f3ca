/*
 * Presents a ComplexityModel to a bound view by wrapping every value in a property that reads from
 * or writes to the model held in _model. Input properties follow one pattern: skip if unchanged,
 * pass the new value to Validate, store it, then raise a change notification. Read-only outputs
 * return whatever the model computes at read time. Every notification is widened to an empty
 * property name, so one edit makes the view re-read all of them. ReadVariables and SaveVariables
 * load and persist the model's variable set through UserFacade and UserProfile, with defaults used
 * when stored settings cannot be built.
 */
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace BriveTor.ASM.Administration
{
	/// <summary>
	/// Adds no state of its own beyond SelectedModule; all other values live in the inherited
	/// _model, so replacing or sharing that model changes what every property here reports.
	/// </summary>
	public class ComplexityViewModel : ViewModelBase<ComplexityModel>
	{
		/// <summary>
		/// A static property returning a constant rather than a field, so every RoundIt call shares
		/// the same midpoint rule; AwayFromZero sends 0.125 at two places to 0.13 and -0.125 to
		/// -0.13, where banker's rounding would give 0.12 and -0.12.
		/// </summary>
		private static MidpointRounding _roundStrategy { get { return MidpointRounding.AwayFromZero; } }
		/// <summary>
		/// The default number of decimal places used by the one-argument RoundIt; the time inputs
		/// that use it keep two decimals, while the per-day and per-month inputs pass 1 explicitly.
		/// </summary>
		private static int _precision { get { return 2; } }
		
		/// <summary>
		/// Read-only count taken straight from the model; it has no setter and raises nothing
		/// itself, so the view sees new values only when some other change triggers the blanket
		/// refresh.
		/// </summary>
		public int TotalApps
		{
			get { return _model.TotalApps; }
		}

		/// <summary>
		/// A plain auto-property: assigning it raises no notification and does not touch the model,
		/// so bindings will not refresh just because it changed.
		/// </summary>
		public RuleModule SelectedModule { get; set; }
		/// <summary>
		/// The saving figures below are read-only model outputs; the double and formatted string
		/// versions come from separate model members, so any formatting is decided by the model,
		/// not here.
		/// </summary>
		public double SavingCostSample
		{ get { return _model.SavingCostSample; } }
		public double SavingCostPortfolio
		{ get { return _model.SavingCostPortfolio; } }
		public string SavingCostPortfolioFormatted
		{ get { return _model.SavingCostPortfolioFormatted; } }
		public double SavingMonthsSample
		{ get { return _model.SavingMonthsSample; } }
		public double SavingMonthsPortfolio
		{ get { return _model.SavingMonthsPortfolio; } }
		public string SavingMonthsPortfolioFormatted
		{ get { return _model.SavingMonthsPortfolioFormatted; } }

		#region Constants

		
		#region Properties for Application and Client

		/// <summary>
		/// Unlike most inputs, this setter skips Validate and notifies by string name; with the
		/// override below, the name is discarded anyway and an all-properties notification is
		/// raised.
		/// </summary>
		public string ClientName
		{
			get { return _model.ClientName; }
			set
			{
				// String comparison with != is ordinal and case-sensitive, so changing only the
				// letter case still counts as a change and triggers a store and refresh; a
				// null-to-null assignment is skipped.
				if (_model.ClientName != value)
				{
					_model.ClientName = value;
					OnPropertyChanged("ClientName");
				}
			}
		}

		/// <summary>
		/// Integer inputs in this region share one pattern: the inequality check keeps re-assigning
		/// the same value from raising notifications, which matters because each notification
		/// refreshes every bound property.
		/// </summary>
		public int PortfolioAppsCount
		{
			get { return _model.PortfolioAppsCount; }
			set
			{
				if (_model.PortfolioAppsCount != value)
				{
					// Validate receives the incoming value before it is stored; it returns
					// nothing, so the setter goes on to store the value whatever the validation
					// finds.
					Validate(m => m.PortfolioAppsCount, value);
					_model.PortfolioAppsCount = value;
					// The expression form names the property in a refactor-safe way, but the
					// effect on the view is the same broad refresh as every other change here.
					OnPropertyChanged(m => m.PortfolioAppsCount);
				}
			}
		}

		public string Currency
		{
			get { return _model.Currency; }
			set
			{
				if (_model.Currency != value)
				{
					Validate(m => m.Currency, value);
					_model.Currency = value;
					OnPropertyChanged(m => m.Currency);
				}
			}
		}

		/// <summary>
		/// Both read and write go through RoundIt with one decimal, so the view never shows more
		/// than one decimal even if the model holds a finer value from SetVariables.
		/// </summary>
		public double WorkingHoursPerDay
		{
			get { return RoundIt(_model.WorkingHoursPerDay, 1); }
			set
			{
				// The comparison is done on rounded values: with 7.5 stored, typing 7.46 rounds to
				// 7.5, matches, and is ignored without validation or notification, while 7.56
				// rounds to 7.6 and goes through.
				if (RoundIt(_model.WorkingHoursPerDay, 1) != RoundIt(value, 1))
				{
					// Validation sees the raw value (7.56 in the example above), not the rounded
					// one that is stored on the next line.
					Validate(m => m.WorkingHoursPerDay, value);
					// Storing the rounded value keeps the model consistent with what the getter
					// shows; 7.25 is stored as 7.3 because the midpoint rounds away from zero.
					_model.WorkingHoursPerDay = RoundIt(value, 1);
					OnPropertyChanged(m => m.WorkingHoursPerDay);
				}
			}
		}

		/// <summary>
		/// Same one-decimal rounding and compare-after-rounding rule as WorkingHoursPerDay, so tiny
		/// edits below 0.05 are absorbed silently.
		/// </summary>
		public double WorkingDayPerMonth
		{
			get { return RoundIt(_model.WorkingDayPerMonth, 1); }
			set
			{
				if (RoundIt(_model.WorkingDayPerMonth, 1) != RoundIt(value, 1))
				{
					Validate(m => m.WorkingDayPerMonth, value);
					_model.WorkingDayPerMonth = RoundIt(value, 1);
					OnPropertyChanged(m => m.WorkingDayPerMonth);
				}
			}
		}

		/// <summary>
		/// Stored as an integer with no range clamping in this setter; any bounds such as 0 to 100
		/// are left to Validate and the model.
		/// </summary>
		public int PercentMSI
		{
			get { return _model.PercentMSI; }
			set
			{
				if (_model.PercentMSI != value)
				{
					Validate(m => m.PercentMSI, value);
					_model.PercentMSI = value;
					OnPropertyChanged(m => m.PercentMSI);
				}
			}
		}

		/// <summary>
		/// Integer cost input following the shared validate, store and notify pattern; no rounding
		/// is needed because fractional values cannot reach it.
		/// </summary>
		public int LicenseCost
		{
			get { return _model.LicenseCost; }
			set
			{
				if (_model.LicenseCost != value)
				{
					Validate(m => m.LicenseCost, value);
					_model.LicenseCost = value;
					OnPropertyChanged(m => m.LicenseCost);
				}
			}
		}

		/// <summary>
		/// Rounded with the default two decimals, so 1.234 is shown and stored as 1.23, and 0.125
		/// becomes 0.13.
		/// </summary>
		public double TimeSmokeTesting
		{
			get { return RoundIt(_model.TimeSmokeTesting); }
			set
			{
				// Comparison after two-decimal rounding means a change from 1.23 to 1.2349 is
				// ignored, while 1.235 rounds to 1.24 and counts as a change.
				if (RoundIt(_model.TimeSmokeTesting) != RoundIt(value))
				{
					Validate(m => m.TimeSmokeTesting, value);
					// Only the rounded value reaches the model, so later calculations in the model
					// never see more than two decimals for this input.
					_model.TimeSmokeTesting = RoundIt(value);
					OnPropertyChanged(m => m.TimeSmokeTesting);
				}
			}
		}

		/// <summary>
		/// Integer percentage input; like PercentMSI it relies on Validate for any range, as the
		/// setter itself accepts any int.
		/// </summary>
		public int PercentAppsWithIssues
		{
			get { return _model.PercentAppsWithIssues; }
			set
			{
				if (_model.PercentAppsWithIssues != value)
				{
					Validate(m => m.PercentAppsWithIssues, value);
					_model.PercentAppsWithIssues = value;
					OnPropertyChanged(m => m.PercentAppsWithIssues);
				}
			}
		}

		public int PercentAppsExceptions
		{
			get { return _model.PercentAppsExceptions; }
			set
			{
				if (_model.PercentAppsExceptions != value)
				{
					Validate(m => m.PercentAppsExceptions, value);
					_model.PercentAppsExceptions = value;
					OnPropertyChanged(m => m.PercentAppsExceptions);
				}
			}
		}

		/// <summary>
		/// Same two-decimal rounding rule as TimeSmokeTesting; the getter rounds too, so a finer
		/// value loaded through SetVariables is displayed rounded but kept unrounded until this
		/// setter is used.
		/// </summary>
		public double TimeToIdentityAndFix
		{
			get { return RoundIt(_model.TimeToIdentityAndFix); }
			set
			{
				if (RoundIt(_model.TimeToIdentityAndFix) != RoundIt(value))
				{
					Validate(m => m.TimeToIdentityAndFix, value);
					_model.TimeToIdentityAndFix = RoundIt(value);
					OnPropertyChanged(m => m.TimeToIdentityAndFix);
				}
			}
		}

		/// <summary>
		/// Two-decimal time input with the same rounded comparison; editing it refreshes every
		/// bound property because of the notification override.
		/// </summary>
		public double TimeStaging
		{
			get { return RoundIt(_model.TimeStaging); }
			set
			{
				if (RoundIt(_model.TimeStaging) != RoundIt(value))
				{
					Validate(m => m.TimeStaging, value);
					_model.TimeStaging = RoundIt(value);
					OnPropertyChanged(m => m.TimeStaging);
				}
			}
		}

		/// <summary>
		/// Team-size inputs take whole numbers only; a value of zero is passed through to Validate
		/// and the model like any other.
		/// </summary>
		public int SizeRemediationTeam
		{
			get { return _model.SizeRemediationTeam; }
			set
			{
				if (_model.SizeRemediationTeam != value)
				{
					Validate(m => m.SizeRemediationTeam, value);
					_model.SizeRemediationTeam = value;
					OnPropertyChanged(m => m.SizeRemediationTeam);
				}
			}
		}

		public int SizeTestingStagingTeam
		{
			get { return _model.SizeTestingStagingTeam; }
			set
			{
				if (_model.SizeTestingStagingTeam != value)
				{
					Validate(m => m.SizeTestingStagingTeam, value);
					_model.SizeTestingStagingTeam = value;
					OnPropertyChanged(m => m.SizeTestingStagingTeam);
				}
			}
		}

		/// <summary>
		/// The daily cost inputs from here on are integers, so the view can only bind whole amounts
		/// to them.
		/// </summary>
		public int CostRemediatorPerDay
		{
			get { return _model.CostRemediatorPerDay; }
			set
			{
				if (_model.CostRemediatorPerDay != value)
				{
					Validate(m => m.CostRemediatorPerDay, value);
					_model.CostRemediatorPerDay = value;
					OnPropertyChanged(m => m.CostRemediatorPerDay);
				}
			}
		}

		public int CostTesterStagerPerDay
		{
			get { return _model.CostTesterStagerPerDay; }
			set
			{
				if (_model.CostTesterStagerPerDay != value)
				{
					Validate(m => m.CostTesterStagerPerDay, value);
					_model.CostTesterStagerPerDay = value;
					OnPropertyChanged(m => m.CostTesterStagerPerDay);
				}
			}
		}

		public int CostProjectManagerPerDay
		{
			get { return _model.CostProjectManagerPerDay; }
			set
			{
				if (_model.CostProjectManagerPerDay != value)
				{
					Validate(m => m.CostProjectManagerPerDay, value);
					_model.CostProjectManagerPerDay = value;
					OnPropertyChanged(m => m.CostProjectManagerPerDay);
				}
			}
		}

		/// <summary>
		/// The testing and remediation time inputs below form a grid of simple, normal and complex
		/// against easy, medium and hard, each held as a separate integer in the model with the
		/// same setter pattern.
		/// </summary>
		public int TimeTestingSimple
		{
			get { return _model.TimeTestingSimple; }
			set
			{
				if (_model.TimeTestingSimple != value)
				{
					Validate(m => m.TimeTestingSimple, value);
					_model.TimeTestingSimple = value;
					OnPropertyChanged(m => m.TimeTestingSimple);
				}
			}
		}

		public int TimeTestingNormal
		{
			get { return _model.TimeTestingNormal; }
			set
			{
				if (_model.TimeTestingNormal != value)
				{
					Validate(m => m.TimeTestingNormal, value);
					_model.TimeTestingNormal = value;
					OnPropertyChanged(m => m.TimeTestingNormal);
				}
			}
		}

		public int TimeTestingComplex
		{
			get { return _model.TimeTestingComplex; }
			set
			{
				if (_model.TimeTestingComplex != value)
				{
					Validate(m => m.TimeTestingComplex, value);
					_model.TimeTestingComplex = value;
					OnPropertyChanged(m => m.TimeTestingComplex);
				}
			}
		}

		/// <summary>
		/// First of nine remediation time inputs; each has its own model member, so adding a level
		/// means adding a property here and the matching member in the model.
		/// </summary>
		public int TimeRemediationEasySimple
		{
			get { return _model.TimeRemediationEasySimple; }
			set
			{
				if (_model.TimeRemediationEasySimple != value)
				{
					Validate(m => m.TimeRemediationEasySimple, value);
					_model.TimeRemediationEasySimple = value;
					OnPropertyChanged(m => m.TimeRemediationEasySimple);
				}
			}
		}

		public int TimeRemediationEasyNormal
		{
			get { return _model.TimeRemediationEasyNormal; }
			set
			{
				if (_model.TimeRemediationEasyNormal != value)
				{
					Validate(m => m.TimeRemediationEasyNormal, value);
					_model.TimeRemediationEasyNormal = value;
					OnPropertyChanged(m => m.TimeRemediationEasyNormal);
				}
			}
		}

		public int TimeRemediationEasyComplex
		{
			get { return _model.TimeRemediationEasyComplex; }
			set
			{
				if (_model.TimeRemediationEasyComplex != value)
				{
					Validate(m => m.TimeRemediationEasyComplex, value);
					_model.TimeRemediationEasyComplex = value;
					OnPropertyChanged(m => m.TimeRemediationEasyComplex);
				}
			}
		}

		public int TimeRemediationMediumSimple
		{
			get { return _model.TimeRemediationMediumSimple; }
			set
			{
				if (_model.TimeRemediationMediumSimple != value)
				{
					Validate(m => m.TimeRemediationMediumSimple, value);
					_model.TimeRemediationMediumSimple = value;
					OnPropertyChanged(m => m.TimeRemediationMediumSimple);
				}
			}
		}

		public int TimeRemediationMediumNormal
		{
			get { return _model.TimeRemediationMediumNormal; }
			set
			{
				if (_model.TimeRemediationMediumNormal != value)
				{
					Validate(m => m.TimeRemediationMediumNormal, value);
					_model.TimeRemediationMediumNormal = value;
					OnPropertyChanged(m => m.TimeRemediationMediumNormal);
				}
			}
		}

		public int TimeRemediationMediumComplex
		{
			get { return _model.TimeRemediationMediumComplex; }
			set
			{
				if (_model.TimeRemediationMediumComplex != value)
				{
					Validate(m => m.TimeRemediationMediumComplex, value);
					_model.TimeRemediationMediumComplex = value;
					OnPropertyChanged(m => m.TimeRemediationMediumComplex);
				}
			}
		}

		public int TimeRemediationHardSimple
		{
			get { return _model.TimeRemediationHardSimple; }
			set
			{
				if (_model.TimeRemediationHardSimple != value)
				{
					Validate(m => m.TimeRemediationHardSimple, value);
					_model.TimeRemediationHardSimple = value;
					OnPropertyChanged(m => m.TimeRemediationHardSimple);
				}
			}
		}

		public int TimeRemediationHardNormal
		{
			get { return _model.TimeRemediationHardNormal; }
			set
			{
				if (_model.TimeRemediationHardNormal != value)
				{
					Validate(m => m.TimeRemediationHardNormal, value);
					_model.TimeRemediationHardNormal = value;
					OnPropertyChanged(m => m.TimeRemediationHardNormal);
				}
			}
		}

		public int TimeRemediationHardComplex
		{
			get { return _model.TimeRemediationHardComplex; }
			set
			{
				if (_model.TimeRemediationHardComplex != value)
				{
					Validate(m => m.TimeRemediationHardComplex, value);
					_model.TimeRemediationHardComplex = value;
					OnPropertyChanged(m => m.TimeRemediationHardComplex);
				}
			}
		}
		#endregion
		#region Sample
		/// <summary>
		/// Sample-side outputs without the product; all are read-only pass-throughs whose values
		/// are computed by the model when read.
		/// </summary>
		public double EffortWithoutTimeSampleStag { get { return _model.EffortWithoutTimeSampleStag; } }
		public double EffortWithoutTimeSampleSmokeTest { get { return _model.EffortWithoutTimeSampleSmokeTest; } }
		public double EffortWithoutSampleAppsWithIssue { get { return _model.EffortWithoutSampleAppsWithIssue;} }
		public double EffortWithoutSampleTimeToIdentityAndFix { get { return _model.EffortWithoutSampleTimeToIdentityAndFix; } }
		public double EffortWithoutSampleManDaysStaging { get { return _model.EffortWithoutSampleManDaysStaging; } }
		public double EffortWithoutSampleManDaysTesting { get { return _model.EffortWithoutSampleManDaysTesting; } }
		public double EffortWithoutSampleManDaysIdentityAndFix { get { return _model.EffortWithoutSampleManDaysIdentityAndFix; } }
		public double EffortWithoutSampleCostStaging { get { return _model.EffortWithoutSampleCostStaging;} }
		public double EffortWithoutSampleCostTesting { get { return _model.EffortWithoutSampleCostTesting; } }
		public double EffortWithoutSampleCostIdentityAndFix { get { return _model.EffortWithoutSampleCostIdentityAndFix; } }
		public double EffortWithoutSampleTimeForProject { get { return _model.EffortWithoutSampleTimeForProject; } }
		public double EffortWithoutSampleTimeForProjectMonths { get { return _model.EffortWithoutSampleTimeForProjectMonths; } }
		public double EffortWithoutSampleCostProjectManager { get { return _model.EffortWithoutSampleCostProjectManager; } }
		public double EffortWithoutSampleCostTotal { get { return _model.EffortWithoutSampleCostTotal; } }
		#endregion


		#region Portfolio
		/// <summary>
		/// Portfolio-side outputs without the product, read-only and paired one to one with the
		/// sample members above.
		/// </summary>
		public double EffortWithoutTimePortfolioStag { get { return _model.EffortWithoutTimePortfolioStag;} }
		public double EffortWithoutTimePortfolioSmokeTest { get { return _model.EffortWithoutTimePortfolioSmokeTest; } }
		public double EffortWithoutPortfolioAppsWithIssue { get { return _model.EffortWithoutPortfolioAppsWithIssue; } }
		public double EffortWithoutPortfolioTimeToIdentityAndFix { get { return _model.EffortWithoutPortfolioTimeToIdentityAndFix;} }
		public double EffortWithoutPortfolioManDaysStaging { get { return _model.EffortWithoutPortfolioManDaysStaging;} }
		public double EffortWithoutPortfolioManDaysTesting { get { return _model.EffortWithoutPortfolioManDaysTesting; } }
		public double EffortWithoutPortfolioManDaysIdentityAndFix { get { return _model.EffortWithoutPortfolioManDaysIdentityAndFix;} }
		public double EffortWithoutPortfolioCostStaging { get { return _model.EffortWithoutPortfolioCostStaging; } }
		public double EffortWithoutPortfolioCostTesting { get { return _model.EffortWithoutPortfolioCostTesting; } }
		public double EffortWithoutPortfolioCostIdentityAndFix { get { return _model.EffortWithoutPortfolioCostIdentityAndFix;} }
		public double EffortWithoutPortfolioTimeForProject { get { return _model.EffortWithoutPortfolioTimeForProject; } }
		public double EffortWithoutPortfolioTimeForProjectMonths { get { return _model.EffortWithoutPortfolioTimeForProjectMonths; } }
		public double EffortWithoutPortfolioCostProjectManager { get { return _model.EffortWithoutPortfolioCostProjectManager; } }
		public double EffortWithoutPortfolioCostTotal { get { return _model.EffortWithoutPortfolioCostTotal; } }
		#endregion


		#region WithoutBriveTor
		/// <summary>
		/// Per-application totals without the product, taken directly from the model.
		/// </summary>
		public double EffortWithoutCostTotalPerApp { get { return _model.EffortWithoutCostTotalPerApp;} }
		public double EffortWithoutTimeTotalPerApp { get { return _model.EffortWithoutTimeTotalPerApp; } }
		#endregion


		#region Sample
		/// <summary>
		/// Sample-side outputs with the product; these getters add no rounding, so the view
		/// receives the model's raw double values.
		/// </summary>
		public double EffortWithSampleTimeStagingNoIssue { get { return _model.EffortWithSampleTimeStagingNoIssue; } }
		public double EffortWithSampleTimeTestingNoIssue { get { return _model.EffortWithSampleTimeTestingNoIssue; } }
		public double EffortWithSampleTimeStagingToTest { get { return _model.EffortWithSampleTimeStagingToTest; } }
		public double EffortWithSampleTimeTestingToTest { get { return _model.EffortWithSampleTimeTestingToTest; } }
		public double EffortWithSampleTimeStagingRemediation { get { return _model.EffortWithSampleTimeStagingRemediation; } }
		public double EffortWithSampleTimeTestingRemediation { get { return _model.EffortWithSampleTimeTestingRemediation; } }
		public double EffortWithSampleTimeTotalStaging { get { return _model.EffortWithSampleTimeTotalStaging; } }
		public double EffortWithSampleTimeTotalTesting { get { return _model.EffortWithSampleTimeTotalTesting; } }
		public double EffortWithSampleManDaysStaging { get { return _model.EffortWithSampleManDaysStaging;} }
		public double EffortWithSampleManDaysTesting { get { return _model.EffortWithSampleManDaysTesting; } }
		public double EffortWithSampleManDaysRemediation { get { return _model.EffortWithSampleManDaysRemediation;} }
		public double EffortWithSampleCostStaging { get { return _model.EffortWithSampleCostStaging; } }
		public double EffortWithSampleCostTesting { get { return _model.EffortWithSampleCostTesting;} }
		public double EffortWithSampleCostRemediation { get { return _model.EffortWithSampleCostRemediation; } }
		public double EffortWithSampleElapsedDaysStaging { get { return _model.EffortWithSampleElapsedDaysStaging;} }
		public double EffortWithSampleElapsedDaysTesting { get { return _model.EffortWithSampleElapsedDaysTesting; } }
		public double EffortWithSampleElapsedDaysRemediation { get { return _model.EffortWithSampleElapsedDaysRemediation; } }
		public double EffortWithSampleTimeBriveTor { get { return _model.EffortWithSampleTimeBriveTor; } }
		public double EffortWithSampleTimeForProject { get { return _model.EffortWithSampleTimeForProject;} }
		public double EffortWithSampleTimeForProjectMonths { get { return _model.EffortWithSampleTimeForProjectMonths;} }
		public double EffortWithSampleCostProjectManager { get { return _model.EffortWithSampleCostProjectManager; } }
		public double EffortWithSampleCostTotal { get { return _model.EffortWithSampleCostTotal;} }
		public double EffortWithSampleCostTotalLicense { get { return _model.EffortWithSampleCostTotalLicense; } }
		#endregion


		#region Portfolio
		/// <summary>
		/// Portfolio-side outputs with the product; read-only, and refreshed in the view only
		/// through the all-properties notification raised by some input change.
		/// </summary>
		public double EffortWithPortfolioAppsNoIssus { get { return _model.EffortWithPortfolioAppsNoIssus; } }
		public double EffortWithPortfolioTimeStagingNoIssue { get { return _model.EffortWithPortfolioTimeStagingNoIssue;} }
		public double EffortWithPortfolioTimeTestingNoIssue { get { return _model.EffortWithPortfolioTimeTestingNoIssue;} }
		public double EffortWithPortfolioAppsToTest { get { return _model.EffortWithPortfolioAppsToTest;} }
		public double EffortWithPortfolioTimeStagingToTest { get { return _model.EffortWithPortfolioTimeStagingToTest;} }
		public double EffortWithPortfolioTimeTestingToTest { get { return _model.EffortWithPortfolioTimeTestingToTest; } }
		public double EffortWithPortfolioAppsRemediation { get { return _model.EffortWithPortfolioAppsRemediation;} }
		public double EffortWithPortfolioTimeStagingRemediation { get { return _model.EffortWithPortfolioTimeStagingRemediation; } }
		public double EffortWithPortfolioTimeTestingRemediation { get { return _model.EffortWithPortfolioTimeTestingRemediation; } }
		public double EffortWithPortfolioTimeTotalRemediation { get { return _model.EffortWithPortfolioTimeTotalRemediation; } }
		public double EffortWithPortfolioAppsAction { get { return _model.EffortWithPortfolioAppsAction; } }
		public double EffortWithPortfolioTimeTotalStaging { get { return _model.EffortWithPortfolioTimeTotalStaging; } }
		public double EffortWithPortfolioTimeTotalTesting { get { return _model.EffortWithPortfolioTimeTotalTesting;} }
		public double EffortWithPortfolioManDaysStaging { get { return _model.EffortWithPortfolioManDaysStaging; } }
		public double EffortWithPortfolioManDaysTesting { get { return _model.EffortWithPortfolioManDaysTesting; } }
		public double EffortWithPortfolioManDaysRemediation { get { return _model.EffortWithPortfolioManDaysRemediation; } }
		public double EffortWithPortfolioCostStaging { get { return _model.EffortWithPortfolioCostStaging; } }
		public double EffortWithPortfolioCostTesting { get { return _model.EffortWithPortfolioCostTesting;} }
		public double EffortWithPortfolioCostRemediation { get { return _model.EffortWithPortfolioCostRemediation; } }
		public double EffortWithPortfolioElapsedDaysStaging { get { return _model.EffortWithPortfolioElapsedDaysStaging; } }
		public double EffortWithPortfolioElapsedDaysTesting { get { return _model.EffortWithPortfolioElapsedDaysTesting;} }
		public double EffortWithPortfolioElapsedDaysRemediation { get { return _model.EffortWithPortfolioElapsedDaysRemediation; } }
		public double EffortWithPortfolioTimeBriveTor { get { return _model.EffortWithPortfolioTimeBriveTor; } }
		public double EffortWithPortfolioTimeForProject { get { return _model.EffortWithPortfolioTimeForProject; } }
		public double EffortWithPortfolioTimeForProjectMonths { get { return _model.EffortWithPortfolioTimeForProjectMonths;} }
		public double EffortWithPortfolioCostProjectManager { get { return _model.EffortWithPortfolioCostProjectManager;} }
		public double EffortWithPortfolioCostTotal { get { return _model.EffortWithPortfolioCostTotal;} }
		public double EffortWithPortfolioCostTotalLicense { get { return _model.EffortWithPortfolioCostTotalLicense;} }
		#endregion


		#region WithBriveTor
		/// <summary>
		/// Per-application figures with the product, read directly from the model.
		/// </summary>
		public double EffortWithCostPerApp { get { return _model.EffortWithCostPerApp;} }
		public double EffortWithTimePerApp { get { return _model.EffortWithTimePerApp;} }
		#endregion
		#endregion

		#region Remediation Complexity Distribution
		/// <summary>
		/// The count setters in this region skip Validate and notify by string name; any int,
		/// negative included, is stored as given.
		/// </summary>
		public int RemediationAppsSimpleEasyCount
		{ get { return _model.RemediationAppsSimpleEasyCount; } set { if (_model.RemediationAppsSimpleEasyCount != value) { _model.RemediationAppsSimpleEasyCount = value; OnPropertyChanged("RemediationAppsSimpleEasyCount"); } } }
		/// <summary>
		/// Percentage companions to each count are read-only and computed by the model, so setting
		/// a count changes its percentage only through the model.
		/// </summary>
		public double RemediationAppsSimpleEasyCountPercent
		{ get { return _model.RemediationAppsSimpleEasyCountPercent; } }

		public int RemediationAppsSimpleMediumCount
		{ get { return _model.RemediationAppsSimpleMediumCount; } set { if (_model.RemediationAppsSimpleMediumCount != value) { _model.RemediationAppsSimpleMediumCount = value; OnPropertyChanged("RemediationAppsSimpleMediumCount"); } } }
		public double RemediationAppsSimpleMediumCountPercent
		{ get { return _model.RemediationAppsSimpleMediumCountPercent; } }

		public int RemediationAppsSimpleHardCount
		{ get { return _model.RemediationAppsSimpleHardCount; } set { if (_model.RemediationAppsSimpleHardCount != value) { _model.RemediationAppsSimpleHardCount = value; OnPropertyChanged("RemediationAppsSimpleHardCount"); } } }
		public double RemediationAppsSimpleHardCountPercent
		{ get { return _model.RemediationAppsSimpleHardCountPercent; } }

		public int RemediationAppsNormalEasyCount
		{ get { return _model.RemediationAppsNormalEasyCount; } set { if (_model.RemediationAppsNormalEasyCount != value) { _model.RemediationAppsNormalEasyCount = value; OnPropertyChanged("RemediationAppsNormalEasyCount"); } } }
		public double RemediationAppsNormalEasyCountPercent
		{ get { return _model.RemediationAppsNormalEasyCountPercent; } }

		public int RemediationAppsNormalMediumCount
		{ get { return _model.RemediationAppsNormalMediumCount; } set { if (_model.RemediationAppsNormalMediumCount != value) { _model.RemediationAppsNormalMediumCount = value; OnPropertyChanged("RemediationAppsNormalMediumCount"); } } }
		public double RemediationAppsNormalMediumCountPercent
		{ get { return _model.RemediationAppsNormalMediumCountPercent; } }

		public int RemediationAppsNormalHardCount
		{ get { return _model.RemediationAppsNormalHardCount; } set { if (_model.RemediationAppsNormalHardCount != value) { _model.RemediationAppsNormalHardCount = value; OnPropertyChanged("RemediationAppsNormalHardCount"); } } }
		public double RemediationAppsNormalHardCountPercent
		{ get { return _model.RemediationAppsNormalHardCountPercent; } }

		public int RemediationAppsComplexEasyCount
		{ get { return _model.RemediationAppsComplexEasyCount; } set { if (_model.RemediationAppsComplexEasyCount != value) { _model.RemediationAppsComplexEasyCount = value; OnPropertyChanged("RemediationAppsComplexEasyCount"); } } }
		public double RemediationAppsComplexEasyCountPercent
		{ get { return _model.RemediationAppsComplexEasyCountPercent; } }

		public int RemediationAppsComplexMediumCount
		{ get { return _model.RemediationAppsComplexMediumCount; } set { if (_model.RemediationAppsComplexMediumCount != value) { _model.RemediationAppsComplexMediumCount = value; OnPropertyChanged("RemediationAppsComplexMediumCount"); } } }
		public double RemediationAppsComplexMediumCountPercent
		{ get { return _model.RemediationAppsComplexMediumCountPercent; } }

		public int RemediationAppsComplexHardCount
		{ get { return _model.RemediationAppsComplexHardCount; } set { if (_model.RemediationAppsComplexHardCount != value) { _model.RemediationAppsComplexHardCount = value; OnPropertyChanged("RemediationAppsComplexHardCount"); } } }
		public double RemediationAppsComplexHardCountPercent
		{ get { return _model.RemediationAppsComplexHardCountPercent; } }

		/// <summary>
		/// Totals across the distribution have no setters; they are whatever the model derives from
		/// the individual counts.
		/// </summary>
		public int RemediationAppsTotalEasy
		{ get { return _model.RemediationAppsTotalEasy; } }
		public double RemediationAppsTotalEasyPercent
		{ get { return _model.RemediationAppsTotalEasyPercent; } }

		public int RemediationAppsTotalMedium
		{ get { return _model.RemediationAppsTotalMedium; } }
		public double RemediationAppsTotalMediumPercent
		{ get { return _model.RemediationAppsTotalMediumPercent; } }

		public int RemediationAppsTotalHard
		{ get { return _model.RemediationAppsTotalHard; } }
		public double RemediationAppsTotalHardPercent
		{ get { return _model.RemediationAppsTotalHardPercent; } }

		public int RemediationAppsTotalSimple
		{ get { return _model.RemediationAppsTotalSimple; } }
		public double RemediationAppsTotalSimplePercent
		{ get { return _model.RemediationAppsTotalSimplePercent; } }

		public int RemediationAppsTotalNormal
		{ get { return _model.RemediationAppsTotalNormal; } }
		public double RemediationAppsTotalNormalPercent
		{ get { return _model.RemediationAppsTotalNormalPercent; } }

		public int RemediationAppsTotalComplex
		{ get { return _model.RemediationAppsTotalComplex; } }
		public double RemediationAppsTotalComplexPercent
		{ get { return _model.RemediationAppsTotalComplexPercent; } }

		/// <summary>
		/// Overall remediation total and its percentage, both read-only model values.
		/// </summary>
		public int RemediationAppsTotal
		{ get { return _model.RemediationAppsTotal; } }
		public double RemediationAppsTotalPercent
		{ get { return _model.RemediationAppsTotalPercent; } }
		#endregion
		#region No remediation complexity distribution

		/// <summary>
		/// Counts for applications needing no remediation, split by complexity and by no issues, to
		/// test and exceptions; same unvalidated setter pattern as the remediation counts.
		/// </summary>
		public int NoRemediationAppsSimpleNoIssues
		{ get { return _model.NoRemediationAppsSimpleNoIssues; } set { if (_model.NoRemediationAppsSimpleNoIssues != value) { _model.NoRemediationAppsSimpleNoIssues = value; OnPropertyChanged("NoRemediationAppsSimpleNoIssues"); } } }
		public double NoRemediationAppsSimpleNoIssuesPercent
		{ get { return _model.NoRemediationAppsSimpleNoIssuesPercent; } }

		public int NoRemediationAppsNormalNoIssues
		{ get { return _model.NoRemediationAppsNormalNoIssues; } set { if (_model.NoRemediationAppsNormalNoIssues != value) { _model.NoRemediationAppsNormalNoIssues = value; OnPropertyChanged("NoRemediationAppsNormalNoIssues"); } } }
		public double NoRemediationAppsNormalNoIssuesPercent
		{ get { return _model.NoRemediationAppsNormalNoIssuesPercent; } }

		public int NoRemediationAppsComplexNoIssues
		{ get { return _model.NoRemediationAppsComplexNoIssues; } set { if (_model.NoRemediationAppsComplexNoIssues != value) { _model.NoRemediationAppsComplexNoIssues = value; OnPropertyChanged("NoRemediationAppsComplexNoIssues"); } } }
		public double NoRemediationAppsComplexNoIssuesPercent
		{ get { return _model.NoRemediationAppsComplexNoIssuesPercent; } }

		public int NoRemediationAppsSimpleToTest
		{ get { return _model.NoRemediationAppsSimpleToTest; } set { if (_model.NoRemediationAppsSimpleToTest != value) { _model.NoRemediationAppsSimpleToTest = value; OnPropertyChanged("NoRemediationAppsSimpleToTest"); } } }
		public double NoRemediationAppsSimpleToTestPercent
		{ get { return _model.NoRemediationAppsSimpleToTestPercent; } }

		public int NoRemediationAppsNormalToTest
		{ get { return _model.NoRemediationAppsNormalToTest; } set { if (_model.NoRemediationAppsNormalToTest != value) { _model.NoRemediationAppsNormalToTest = value; OnPropertyChanged("NoRemediationAppsNormalToTest"); } } }
		public double NoRemediationAppsNormalToTestPercent
		{ get { return _model.NoRemediationAppsNormalToTestPercent; } }

		public int NoRemediationAppsComplexToTest
		{ get { return _model.NoRemediationAppsComplexToTest; } set { if (_model.NoRemediationAppsComplexToTest != value) { _model.NoRemediationAppsComplexToTest = value; OnPropertyChanged("NoRemediationAppsComplexToTest"); } } }
		public double NoRemediationAppsComplexToTestPercent
		{ get { return _model.NoRemediationAppsComplexToTestPercent; } }

		public int NoRemediationAppsSimpleExceptions
		{ get { return _model.NoRemediationAppsSimpleExceptions; } set { if (_model.NoRemediationAppsSimpleExceptions != value) { _model.NoRemediationAppsSimpleExceptions = value; OnPropertyChanged("NoRemediationAppsSimpleExceptions"); } } }
		public double NoRemediationAppsSimpleExceptionsPercent
		{ get { return _model.NoRemediationAppsSimpleExceptionsPercent; } }

		public int NoRemediationAppsNormalExceptions
		{ get { return _model.NoRemediationAppsNormalExceptions; } set { if (_model.NoRemediationAppsNormalExceptions != value) { _model.NoRemediationAppsNormalExceptions = value; OnPropertyChanged("NoRemediationAppsNormalExceptions"); } } }
		public double NoRemediationAppsNormalExceptionsPercent
		{ get { return _model.NoRemediationAppsNormalExceptionsPercent; } }

		public int NoRemediationAppsComplexExceptions
		{ get { return _model.NoRemediationAppsComplexExceptions; } set { if (_model.NoRemediationAppsComplexExceptions != value) { _model.NoRemediationAppsComplexExceptions = value; OnPropertyChanged("NoRemediationAppsComplexExceptions"); } } }
		public double NoRemediationAppsComplexExceptionsPercent
		{ get { return _model.NoRemediationAppsComplexExceptionsPercent; } }

		/// <summary>
		/// Totals for the no-remediation groups are read-only and come straight from the model.
		/// </summary>
		public int NoRemediationAppsExceptionsTotal
		{ get { return _model.NoRemediationAppsExceptionsTotal;} }
		public double NoRemediationAppsExceptionsTotalPercent
		{ get { return _model.NoRemediationAppsExceptionsTotalPercent; } }

		public int NoRemediationAppsNoIssuesTotal
		{ get { return _model.NoRemediationAppsNoIssuesTotal; } }
		public double NoRemediationAppsNoIssuesTotalPercent
		{ get { return _model.NoRemediationAppsNoIssuesTotalPercent; } }

		public int NoRemediationAppsToTestTotal
		{ get { return _model.NoRemediationAppsToTestTotal; } }
		public double NoRemediationAppsToTestTotalPercent
		{ get { return _model.NoRemediationAppsToTestTotalPercent; } }

		/// <summary>
		/// Read-only model total with no percentage companion.
		/// </summary>
		public int TotalActionApps
		{ get { return _model.TotalActionApps;} }
		#endregion


		#region Additional calculations
		/// <summary>
		/// Integer results for remediation and testing times; none has a setter, so they change
		/// only through the model.
		/// </summary>
		public int ResultTimeRemediationSimpleEasy{get{return _model.ResultTimeRemediationSimpleEasy;}}
		public int ResultTimeRemediationSimpleMedium{get{return _model.ResultTimeRemediationSimpleMedium;}}
		public int ResultTimeRemediationSimpleHard{get{return _model.ResultTimeRemediationSimpleHard;}}
		public int ResultTimeRemediationEasyTotal{get{return _model.ResultTimeRemediationEasyTotal;}}
		public int ResultTimeRemediationNormalEasy{get{return _model.ResultTimeRemediationNormalEasy;}}
		public int ResultTimeRemediationNormalMedium{get{return _model.ResultTimeRemediationNormalMedium;}}
		public int ResultTimeRemediationNormalHard{get{return _model.ResultTimeRemediationNormalHard;}}
		public int ResultTimeRemediationMediumTotal{get{return _model.ResultTimeRemediationMediumTotal;}}
		public int ResultTimeRemediationComplexEasy{get{return _model.ResultTimeRemediationComplexEasy;}}
		public int ResultTimeRemediationComplexMedium{get{return _model.ResultTimeRemediationComplexMedium;}}
		public int ResultTimeRemediationComplexHard{get{return _model.ResultTimeRemediationComplexHard;}}
		public int ResultTimeRemediationHardTotal{get{return _model.ResultTimeRemediationHardTotal;}}
		public int ResultTimeRemediationTotal{get{return _model.ResultTimeRemediationTotal;}}
		/// <summary>
		/// Testing time results by complexity and by group, all read-only pass-throughs.
		/// </summary>
		public int ResultTimeTestSimple { get { return _model.ResultTimeTestSimple; } }
		public int ResultTimeTestNormal { get { return _model.ResultTimeTestNormal; } }
		public int ResultTimeTestComplex { get { return _model.ResultTimeTestComplex; } }
		public int ResultTimeTest { get { return _model.ResultTimeTest; } }
		public int ResultTimeTestSimpleNoIssue { get { return _model.ResultTimeTestSimpleNoIssue; } }
		public int ResultTimeTestNormalNoIssue { get { return _model.ResultTimeTestNormalNoIssue; } }
		public int ResultTimeTestComplexNoIssue { get { return _model.ResultTimeTestComplexNoIssue; } }
		public int ResultTimeTestNoIssues { get { return _model.ResultTimeTestNoIssues; } }
		public int ResultTimeTestSimpleToTest { get { return _model.ResultTimeTestSimpleToTest; } }
		public int ResultTimeTestNormalToTest { get { return _model.ResultTimeTestNormalToTest; } }
		public int ResultTimeTestComplexToTest { get { return _model.ResultTimeTestComplexToTest; } }
		public int ResultTimeTestToTest { get { return _model.ResultTimeTestToTest; } }
		public int ResultTimeTestTotal { get { return _model.ResultTimeTestTotal; } }
		#endregion

		/// <summary>
		/// Adds no setup of its own; the model must already be available through the base class
		/// before any property here is read.
		/// </summary>
		public ComplexityViewModel()
		{
		}

		/// <summary>
		/// Loads stored variables into the model, falling back to defaults when stored settings
		/// cannot be built, and always ends with a full refresh notification.
		/// </summary>
		public void ReadVariables()
		{
			// Settings are looked up under the calculator's settings name; a null result leaves
			// the model unchanged and skips straight to the refresh.
			Setting[] settings = UserFacade.ReadSettings(EffortCalculatorVariables.SettingsName);
			// An empty array is not null, so it still goes to Build with an empty dictionary, and
			// any exception from that falls back to defaults.
			if (settings != null)
			{
				// Set around SetVariables so the many values changing at once do not each raise
				// their own notification; one refresh follows instead.
				SwallowPropertyChanged = true;
				EffortCalculatorVariables vars;
				try
				{
					// ToDictionary is inside the try, so duplicate or null setting names throw
					// here and are caught like any Build failure, replacing the whole set with
					// defaults rather than loading part of it.
					vars = EffortCalculatorVariables.Build(settings.ToDictionary(s => s.Name, s => s.Value));
				}
				catch (Exception)
				{
					// Fallback to defaults
					vars = EffortCalculatorVariables.Default();
				}
				// The variables are applied in one call, whether built from settings or from
				// defaults, so the model never holds a mix of the two.
				_model.SetVariables(vars);
				// Cleared right after applying, so edits made through the view afterwards notify
				// as usual.
				SwallowPropertyChanged = false;
			}
			// Runs whether or not settings were found, telling bindings to re-read everything
			// after a load attempt.
			OnPropertyChanged("");
		}

		/// <summary>
		/// Writes the model's current variables to the user profile one by one, then sends the
		/// whole set to UserFacade in a single call.
		/// </summary>
		public void SaveVariables()
		{
			// GetVarialbes and ToSettings turn the model's variables into name and value string
			// pairs; this dictionary is the single source for both stores below.
			IDictionary<string, string> settings = _model.GetVarialbes().ToSettings();
			// The profile is updated before the facade call, so if SetSettings throws, the profile
			// already holds the new values.
			foreach (KeyValuePair<string, string> setting in settings)
			{
				UserProfile.Instance.SetUserSetting(setting.Key, setting.Value);
			}
			// Each pair becomes a Setting with Name and Value; an empty dictionary sends an empty
			// array.
			UserFacade.SetSettings(settings.Select(x => new Setting() { Name = x.Key, Value = x.Value }).ToArray());
		}

		#region Notify and Validate
		/// <summary>
		/// Ignores the given name on purpose: every change, including those by name such as
		/// ClientName, becomes a notification for all properties.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			// With INotifyPropertyChanged an empty name tells bindings that every property may
			// have changed, so derived outputs refresh without a list of dependencies.
			base.OnPropertyChanged(""); // Because we generate a bunch of properties dynamically we just let the view model know that EVERYTHING has likely changed
		}

		/// <summary>
		/// Takes an expression over the model rather than the view model, so each setter names the
		/// model member being validated, and forwards it with the raw value to the base
		/// implementation.
		/// </summary>
		protected void Validate<TProperty>(Expression<Func<ComplexityModel, TProperty>> expression, TProperty value)
		{
			base.Validate(expression, value);
		}
		#endregion
		
		/// <summary>
		/// Rounds to the default two decimals with away-from-zero midpoints; public and static so
		/// callers outside the class can match the rounding shown in the view.
		/// </summary>
		public static double RoundIt(double value)
		{
			return RoundIt(value, _precision);
		}
		/// <summary>
		/// Precision is the number of decimal places; 1 is used for the per-day and per-month
		/// inputs, and 7.25 becomes 7.3.
		/// </summary>
		public static double RoundIt(double value, int precision)
		{
			// Math.Round throws ArgumentOutOfRangeException when precision is below 0 or above 15,
			// so callers must keep precision in that range.
			return Math.Round(value, precision, _roundStrategy);
		}
	}
}
