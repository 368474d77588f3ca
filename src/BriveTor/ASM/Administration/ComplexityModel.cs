/*
 * Estimates the effort and cost of a remediation project in two ways. The first is a baseline in
 * which every app is staged and smoke-tested and a share of apps is fixed. The second is built
 * from per-category app counts plus a time term that scales with app count
 * (EffortWith*TimeBriveTor). Both are worked out for a sample and for a whole portfolio, and the
 * difference is reported as savings. Inputs arrive through SetVariables and leave through
 * GetVarialbes, while the count properties are set one by one and are not part of that transfer.
 * Each figure is a get-only property recomputed on every read, chaining hours to man-days, then to
 * cost and elapsed days, then to months. Most steps go through RoundIt, so rounding builds up
 * along the chain.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Administration {
    /// <summary>
    /// The validation attributes on the input properties take effect only when a caller runs
    /// DataAnnotations validation. The computed properties read whatever values are currently
    /// assigned.
    /// </summary>
    public class ComplexityModel : ModelBase {

        /// <summary>
        /// A new instance starts from EffortCalculatorVariables.Default() rather than from zeros.
        /// The counts stay 0, so TotalApps is 0 until they are set.
        /// </summary>
        public ComplexityModel() {
            SetVariables(EffortCalculatorVariables.Default());
        }

    /// <summary>
    /// Has no validation attributes and is copied through SetVariables and GetVarialbes unchanged.
    /// </summary>
    public string ClientName { get; set; }
        /// <summary>
        /// Range bounds are inclusive, and {1} and {2} in the message are filled with the minimum
        /// and maximum. This value replaces TotalApps in the baseline portfolio chain and in the
        /// portfolio BriveTor term, and it is the numerator in CoerceForPortfolio.
        /// </summary>
        [Required]
        [Range(1, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        public int PortfolioAppsCount { get; set; }
        /// <summary>
        /// StringLength(3) limits the code to at most three characters and sets no minimum. The
        /// value is appended to SavingCostPortfolioFormatted.
        /// </summary>
        [StringLength(3)]
        [Required]
        public string Currency { get; set; }
        /// <summary>
        /// Every hours-to-man-days step divides by this value. The lower bound of 1 keeps it away
        /// from zero for validated input.
        /// </summary>
        [Required]
        [Range(1, 24, ErrorMessage = "This value must be a number with 1 digit between {1} and {2}.")]
        public double WorkingHoursPerDay { get; set; }
        /// <summary>
        /// The divisor that turns elapsed project days into months in each *TimeForProjectMonths
        /// property.
        /// </summary>
        [Required]
        [Range(1, 28, ErrorMessage = "This value must be a number with 1 digit between {1} and {2}.")]
        public double WorkingDayPerMonth { get; set; }
        /// <summary>
        /// Share of apps that get the higher weight (5) in the two BriveTor time formulas.
        /// </summary>
        [Required]
        [Range(0, 100, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        public int PercentMSI { get; set; }
        /// <summary>
        /// Subtracted in both SavingCost properties and added in both *CostTotalLicense properties.
        /// </summary>
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a whole number bigger than {1}.")]
        [Required]
        public int LicenseCost { get; set; }

        /// <summary>
        /// Per-app value charged to every sample or portfolio app in the baseline only. It is
        /// treated as hours, because the product is divided by WorkingHoursPerDay.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "This value must be a number between {1} and {2} and allow 2 float digits.")]
        [Required]
        public double TimeSmokeTesting { get; set; }
        /// <summary>
        /// Used only by the baseline, as the share of apps that need TimeToIdentityAndFix.
        /// </summary>
        [Required]
        [Range(0, 100, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        public int PercentAppsWithIssues { get; set; }
        [Required]
        [Range(0, 100, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        public int PercentAppsExceptions { get; set; }
        /// <summary>
        /// Hours charged per app with issues in the baseline, multiplied by the rounded count from
        /// EffortWithout*AppsWithIssue.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2} and allow 2 float digits..")]
        [Required]
        public double TimeToIdentityAndFix { get; set; }

        /// <summary>
        /// Per-app staging hours, used on both sides. The baseline charges it for every app, and
        /// the other estimate charges it for the no-issue, to-test and remediation groups.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2} and allow 2 float digits.")]
        [Required]
        public double TimeStaging { get; set; }
        /// <summary>
        /// The team sizes divide man-days into elapsed days. The minimum of 1 keeps those divisions
        /// away from zero for validated input.
        /// </summary>
        [Range(1, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        [Required]
        public int SizeRemediationTeam { get; set; }
        [Range(1, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        [Required]
        public int SizeTestingStagingTeam { get; set; }
        /// <summary>
        /// Daily rates multiplied by man-days. Testers and stagers share one rate, and the project
        /// manager rate is charged per elapsed project day.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        [Required]
        public int CostRemediatorPerDay { get; set; }
        [Range(0, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        [Required]
        public int CostTesterStagerPerDay { get; set; }
        [Required]
        [Range(0, 1000000, ErrorMessage = "This value must be a whole number between {1} and {2}.")]
        public int CostProjectManagerPerDay { get; set; }
        /// <summary>
        /// Per-app testing hours by complexity. They apply to remediated, no-issue and to-test apps
        /// alike in the ResultTimeTest* properties.
        /// </summary>
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeTestingSimple { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeTestingNormal { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeTestingComplex { get; set; }
        /// <summary>
        /// The nine remediation times are named difficulty first, then complexity, while the count
        /// properties name complexity first. The ResultTimeRemediation* cells pair them
        /// accordingly.
        /// </summary>
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeRemediationEasySimple { get; set; }
        [Required]
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        public int TimeRemediationEasyNormal { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeRemediationEasyComplex { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeRemediationMediumSimple { get; set; }
        [Required]
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        public int TimeRemediationMediumNormal { get; set; }
        [Required]
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        public int TimeRemediationMediumComplex { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeRemediationHardSimple { get; set; }
        [Required]
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        public int TimeRemediationHardNormal { get; set; }
        [Range(0, Int32.MaxValue, ErrorMessage = "This value must be a number with 1 digit more than {1}.")]
        [Required]
        public int TimeRemediationHardComplex { get; set; }

        /// <summary>
        /// Copies every input field from vars and leaves the count properties untouched, so calling
        /// it after counts are set keeps them. A null vars throws NullReferenceException on the
        /// first member access.
        /// </summary>
        public void SetVariables(EffortCalculatorVariables vars) {
             ClientName = vars.ClientName;
             PortfolioAppsCount = vars.PortfolioAppsCount;
             Currency = vars.Currency;
             WorkingDayPerMonth = vars.WorkingDayPerMonth;
             WorkingHoursPerDay = vars.WorkingHoursPerDay;
             TimeSmokeTesting = vars.TimeSmokeTesting;
             PercentAppsExceptions = vars.PercentAppsExceptions;
             PercentAppsWithIssues = vars.PercentAppsWithIssues;
             TimeToIdentityAndFix = vars.TimeToIdentityAndFix;
             PercentMSI = vars.PercentMSI;
             LicenseCost = vars.LicenseCost;
             TimeStaging = vars.TimeStaging;
             SizeRemediationTeam = vars.SizeRemediationTeam;
             SizeTestingStagingTeam = vars.SizeTestingStagingTeam;
             CostRemediatorPerDay = vars.CostRemediatorPerDay;
             CostTesterStagerPerDay = vars.CostTesterStagerPerDay;
             CostProjectManagerPerDay = vars.CostProjectManagerPerDay;
             TimeRemediationEasySimple = vars.TimeRemediationEasySimple;
             TimeRemediationEasyNormal = vars.TimeRemediationEasyNormal;
             TimeRemediationEasyComplex = vars.TimeRemediationEasyComplex;
             TimeRemediationMediumSimple = vars.TimeRemediationMediumSimple;
             TimeRemediationMediumNormal = vars.TimeRemediationMediumNormal;
             TimeRemediationMediumComplex = vars.TimeRemediationMediumComplex;
             TimeRemediationHardSimple = vars.TimeRemediationHardSimple;
             TimeRemediationHardNormal = vars.TimeRemediationHardNormal;
             TimeRemediationHardComplex = vars.TimeRemediationHardComplex;
             TimeTestingSimple = vars.TimeTestingSimple;
             TimeTestingNormal = vars.TimeTestingNormal;
             TimeTestingComplex = vars.TimeTestingComplex;
        }

        /// <summary>
        /// Builds a new EffortCalculatorVariables on each call, mirroring SetVariables field by
        /// field. Any new input property must be added to both methods to survive a round trip.
        /// </summary>
        public EffortCalculatorVariables GetVarialbes()
        {
            var varialbes = new EffortCalculatorVariables()
            {
                ClientName = ClientName,
                PortfolioAppsCount = PortfolioAppsCount,
                Currency = Currency,
                WorkingDayPerMonth = WorkingDayPerMonth,
                WorkingHoursPerDay = WorkingHoursPerDay,
                TimeSmokeTesting = TimeSmokeTesting,
                PercentAppsExceptions = PercentAppsExceptions,
                PercentAppsWithIssues = PercentAppsWithIssues,
                TimeToIdentityAndFix = TimeToIdentityAndFix,
                PercentMSI = PercentMSI,
                LicenseCost = LicenseCost,
                TimeStaging = TimeStaging,
                SizeRemediationTeam = SizeRemediationTeam,
                SizeTestingStagingTeam = SizeTestingStagingTeam,
                CostRemediatorPerDay = CostRemediatorPerDay,
                CostTesterStagerPerDay = CostTesterStagerPerDay,
                CostProjectManagerPerDay = CostProjectManagerPerDay,
                TimeRemediationEasySimple = TimeRemediationEasySimple,
                TimeRemediationEasyNormal = TimeRemediationEasyNormal,
                TimeRemediationEasyComplex = TimeRemediationEasyComplex,
                TimeRemediationMediumSimple = TimeRemediationMediumSimple,
                TimeRemediationMediumNormal = TimeRemediationMediumNormal,
                TimeRemediationMediumComplex = TimeRemediationMediumComplex,
                TimeRemediationHardSimple = TimeRemediationHardSimple,
                TimeRemediationHardNormal = TimeRemediationHardNormal,
                TimeRemediationHardComplex = TimeRemediationHardComplex,
                TimeTestingSimple = TimeTestingSimple,
                TimeTestingNormal = TimeTestingNormal,
                TimeTestingComplex = TimeTestingComplex

            };

            return varialbes;
        }

        /// <summary>
        /// Sample size, including exceptions, which TotalActionApps leaves out. It is the divisor
        /// for per-app figures, Percentage and CoerceForPortfolio, so it is 0 until counts are
        /// assigned.
        /// </summary>
        public int TotalApps { get { return RemediationAppsTotal + NoRemediationAppsExceptionsTotal + NoRemediationAppsNoIssuesTotal + NoRemediationAppsToTestTotal; } }

        // Summary

        public double SavingCostSample { get { return EffortWithoutSampleCostTotal-EffortWithSampleCostTotal-LicenseCost; } }
        /// <summary>
        /// Baseline cost minus the other estimate minus the licence cost. It is negative when the
        /// alternative plus licence costs more. The difference is not passed through RoundIt again,
        /// though each total already was.
        /// </summary>
        public double SavingCostPortfolio { get { return EffortWithoutPortfolioCostTotal-EffortWithPortfolioCostTotal-LicenseCost; } }
        /// <summary>
        /// "#,0.##" gives group separators and at most two decimals in the current culture. For
        /// example, 12345.678 with "EUR" becomes "12,345.68 EUR" under an English culture.
        /// </summary>
        public string SavingCostPortfolioFormatted { get { return string.Format("{0:#,0.##} {1}", SavingCostPortfolio, Currency); } }

        /// <summary>
        /// Subtracts two month figures that were already rounded, then rounds the difference again.
        /// </summary>
        public double SavingMonthsSample { get { return RoundIt(EffortWithoutSampleTimeForProjectMonths-EffortWithSampleTimeForProjectMonths); } }
        public double SavingMonthsPortfolio { get { return RoundIt(EffortWithoutPortfolioTimeForProjectMonths - EffortWithPortfolioTimeForProjectMonths); } }
        /// <summary>
        /// Adds "s" only when the value is greater than 1. So 2 gives "2 months", while 1, 0.5, 0
        /// and negative values keep "month".
        /// </summary>
        public string SavingMonthsPortfolioFormatted { get { return string.Format("{0} month{1}", SavingMonthsPortfolio, SavingMonthsPortfolio>1 ? "s" : ""); } }

        // Estimate Effort Without BriveTor

        // Time for sample
        public double EffortWithoutTimeSampleStag { get { return RoundIt(TotalApps * TimeStaging); } }
        /// <summary>
        /// The baseline charges smoke testing to every sample app, exceptions included, because it
        /// uses TotalApps rather than the category counts.
        /// </summary>
        public double EffortWithoutTimeSampleSmokeTest { get { return RoundIt((TotalApps) * TimeSmokeTesting); } }
        /// <summary>
        /// The multiplication happens in int before the division by 100.0. For example, 40 apps at
        /// 25 percent gives 1000 / 100.0 = 10 apps.
        /// </summary>
        public double EffortWithoutSampleAppsWithIssue { get { return RoundIt((TotalApps) * PercentAppsWithIssues / 100.0); } }
        public double EffortWithoutSampleTimeToIdentityAndFix { get { return RoundIt(EffortWithoutSampleAppsWithIssue * TimeToIdentityAndFix); } }
        /// <summary>
        /// Converts hours to man-days. For example, 80 staging hours at 8 hours per day gives 10
        /// man-days.
        /// </summary>
        public double EffortWithoutSampleManDaysStaging { get { return RoundIt(EffortWithoutTimeSampleStag / WorkingHoursPerDay); } }
        public double EffortWithoutSampleManDaysTesting { get { return RoundIt(EffortWithoutTimeSampleSmokeTest / WorkingHoursPerDay); } }
        public double EffortWithoutSampleManDaysIdentityAndFix { get { return RoundIt(EffortWithoutSampleTimeToIdentityAndFix / WorkingHoursPerDay); } }
        public double EffortWithoutSampleCostStaging { get { return RoundIt(EffortWithoutSampleManDaysStaging * CostTesterStagerPerDay); } }
        public double EffortWithoutSampleCostTesting { get { return RoundIt(EffortWithoutSampleManDaysTesting * CostTesterStagerPerDay); } }
        public double EffortWithoutSampleCostIdentityAndFix { get { return RoundIt(EffortWithoutSampleManDaysIdentityAndFix * CostRemediatorPerDay); } }
        /// <summary>
        /// Each activity's man-days are divided by its own team and the results are added, so the
        /// activities count one after another. For example, 10 fix days over 2 remediators, plus 10
        /// staging days over 5, plus 5 testing days over 5, gives 5 + 2 + 1 = 8 days.
        /// </summary>
        public double EffortWithoutSampleTimeForProject { get { return RoundIt(EffortWithoutSampleManDaysIdentityAndFix / SizeRemediationTeam + EffortWithoutSampleManDaysStaging / SizeTestingStagingTeam + (EffortWithoutSampleManDaysTesting / SizeTestingStagingTeam)); } }
        /// <summary>
        /// Elapsed days over working days per month. For example, 8 / 20 = 0.4 months before
        /// RoundIt.
        /// </summary>
        public double EffortWithoutSampleTimeForProjectMonths { get { return RoundIt(EffortWithoutSampleTimeForProject / WorkingDayPerMonth); } }
        /// <summary>
        /// The project manager is charged for every elapsed project day, not for man-days.
        /// </summary>
        public double EffortWithoutSampleCostProjectManager { get { return EffortWithoutSampleTimeForProject * CostProjectManagerPerDay; } }
        /// <summary>
        /// The project manager cost is added to the three activity costs, so longer elapsed time
        /// raises cost even when man-days stay the same.
        /// </summary>
        public double EffortWithoutSampleCostTotal { get { return RoundIt(EffortWithoutSampleCostStaging + EffortWithoutSampleCostTesting + EffortWithoutSampleCostIdentityAndFix + EffortWithoutSampleCostProjectManager); } }


        // Time for portfolio
        public double EffortWithoutTimePortfolioStag { get { return RoundIt(PortfolioAppsCount * TimeStaging); } }
        /// <summary>
        /// The portfolio baseline repeats the sample chain with PortfolioAppsCount in place of
        /// TotalApps. It is computed directly, not scaled through CoerceForPortfolio.
        /// </summary>
        public double EffortWithoutTimePortfolioSmokeTest { get { return RoundIt(PortfolioAppsCount * TimeSmokeTesting); } }
        /// <summary>
        /// Same int-then-double order as the sample version. For example, 400 apps at 25 percent
        /// gives 100 apps.
        /// </summary>
        public double EffortWithoutPortfolioAppsWithIssue { get { return RoundIt(PortfolioAppsCount * PercentAppsWithIssues / 100.0); } }
        public double EffortWithoutPortfolioTimeToIdentityAndFix { get { return RoundIt(EffortWithoutPortfolioAppsWithIssue * TimeToIdentityAndFix); } }
        public double EffortWithoutPortfolioManDaysStaging { get { return RoundIt(EffortWithoutTimePortfolioStag / WorkingHoursPerDay); } }
        public double EffortWithoutPortfolioManDaysTesting { get { return RoundIt(EffortWithoutTimePortfolioSmokeTest / WorkingHoursPerDay); } }
        public double EffortWithoutPortfolioManDaysIdentityAndFix { get { return RoundIt(EffortWithoutPortfolioTimeToIdentityAndFix / WorkingHoursPerDay); } }
        public double EffortWithoutPortfolioCostStaging { get { return RoundIt(EffortWithoutPortfolioManDaysStaging * CostTesterStagerPerDay); } }
        public double EffortWithoutPortfolioCostTesting { get { return RoundIt(EffortWithoutPortfolioManDaysTesting * CostTesterStagerPerDay); } }
        public double EffortWithoutPortfolioCostIdentityAndFix { get { return RoundIt(EffortWithoutPortfolioManDaysIdentityAndFix * CostRemediatorPerDay); } }
        /// <summary>
        /// Same sequential sum of per-team elapsed days as the sample version, applied to portfolio
        /// man-days.
        /// </summary>
        public double EffortWithoutPortfolioTimeForProject { get { return RoundIt(EffortWithoutPortfolioManDaysIdentityAndFix / SizeRemediationTeam + EffortWithoutPortfolioManDaysStaging / SizeTestingStagingTeam + (EffortWithoutPortfolioManDaysTesting / SizeTestingStagingTeam)); } }
        public double EffortWithoutPortfolioTimeForProjectMonths { get { return RoundIt(EffortWithoutPortfolioTimeForProject / WorkingDayPerMonth); } }
        public double EffortWithoutPortfolioCostProjectManager { get { return RoundIt(EffortWithoutPortfolioTimeForProject * CostProjectManagerPerDay); } }
        public double EffortWithoutPortfolioCostTotal { get { return RoundIt(EffortWithoutPortfolioCostStaging + EffortWithoutPortfolioCostTesting + EffortWithoutPortfolioCostIdentityAndFix + EffortWithoutPortfolioCostProjectManager); } }


        /// <summary>
        /// Per-app average over the sample. When TotalApps is 0, the double division produces
        /// infinity or NaN instead of throwing, before RoundIt sees it.
        /// </summary>
        public double EffortWithoutCostTotalPerApp { get { return RoundIt(EffortWithoutSampleCostTotal / TotalApps); } }
        /// <summary>
        /// Adds the three baseline man-day figures and divides by TotalApps, with the same zero
        /// behaviour as EffortWithoutCostTotalPerApp.
        /// </summary>
        public double EffortWithoutTimeTotalPerApp { get { return RoundIt((EffortWithoutSampleManDaysIdentityAndFix + EffortWithoutSampleManDaysStaging + EffortWithoutSampleManDaysTesting) / TotalApps); } }

        // Estimate Effort With BriveTor

        // Time for apps in sample
        public double EffortWithSampleTimeStagingNoIssue { get { return RoundIt(NoRemediationAppsNoIssuesTotal * TimeStaging); } }
        /// <summary>
        /// Testing hours come from per-complexity counts times TimeTesting*, not from a flat
        /// per-app value.
        /// </summary>
        public double EffortWithSampleTimeTestingNoIssue { get { return RoundIt(ResultTimeTestNoIssues); } }

        /// <summary>
        /// To-test apps are staged and tested but are not remediated.
        /// </summary>
        public double EffortWithSampleTimeStagingToTest { get { return RoundIt(NoRemediationAppsToTestTotal * TimeStaging); } }
        public double EffortWithSampleTimeTestingToTest { get { return RoundIt(ResultTimeTestToTest); } }

        /// <summary>
        /// Only remediated, no-issue and to-test apps are charged here. Exception apps add no
        /// staging, testing or remediation hours on this side, although they count in TotalApps.
        /// </summary>
        public double EffortWithSampleTimeStagingRemediation { get { return RoundIt(RemediationAppsTotal * TimeStaging); } }
        public double EffortWithSampleTimeTestingRemediation { get { return RoundIt(ResultTimeTest); } }


        /// <summary>
        /// Adds the staging hours of the three charged groups, each already rounded.
        /// </summary>
        public double EffortWithSampleTimeTotalStaging { get { return RoundIt(EffortWithSampleTimeStagingNoIssue + EffortWithSampleTimeStagingToTest + EffortWithSampleTimeStagingRemediation); } }
        /// <summary>
        /// Testing counterpart of the staging total, built from the three ResultTimeTest* sums.
        /// </summary>
        public double EffortWithSampleTimeTotalTesting { get { return RoundIt(EffortWithSampleTimeTestingNoIssue + EffortWithSampleTimeTestingToTest + EffortWithSampleTimeTestingRemediation); } }

        public double EffortWithSampleManDaysStaging { get { return RoundIt(EffortWithSampleTimeTotalStaging / WorkingHoursPerDay); } }
        public double EffortWithSampleManDaysTesting { get { return RoundIt(EffortWithSampleTimeTotalTesting / WorkingHoursPerDay); } }
        /// <summary>
        /// ResultTimeRemediationTotal is an int of hours, and dividing it by the double
        /// WorkingHoursPerDay gives fractional man-days.
        /// </summary>
        public double EffortWithSampleManDaysRemediation { get { return RoundIt(ResultTimeRemediationTotal / WorkingHoursPerDay); } }

        public double EffortWithSampleCostStaging { get { return RoundIt(EffortWithSampleManDaysStaging * CostTesterStagerPerDay); } }
        public double EffortWithSampleCostTesting { get { return RoundIt(EffortWithSampleManDaysTesting * CostTesterStagerPerDay); } }
        public double EffortWithSampleCostRemediation { get { return RoundIt(EffortWithSampleManDaysRemediation * CostRemediatorPerDay); } }

        /// <summary>
        /// Elapsed days for each activity are computed and rounded separately here, whereas the
        /// baseline divides by team size inside one sum.
        /// </summary>
        public double EffortWithSampleElapsedDaysStaging { get { return RoundIt(EffortWithSampleManDaysStaging / SizeTestingStagingTeam); } }
        public double EffortWithSampleElapsedDaysTesting { get { return RoundIt(EffortWithSampleManDaysTesting / SizeTestingStagingTeam); } }
        public double EffortWithSampleElapsedDaysRemediation { get { return RoundIt(EffortWithSampleManDaysRemediation / SizeRemediationTeam); } }

        /// <summary>
        /// Time that grows with the number of apps and is added to the elapsed project days.
        /// </summary>
        public double EffortWithSampleTimeBriveTor {
            get {
                // AwayFromZero makes halves round up. For example, 50 percent of 5 apps is 2.5,
                // which becomes 3 MSI apps where the default banker's rounding would give 2.
                int msiApps = (int)Math.Round((PercentMSI / 100.0) * TotalApps, 0, MidpointRounding.AwayFromZero);
                // MSI apps weigh 5 and the others 2, each divided by 60 and the sum by 12. For
                // example, 100 apps at 30 percent gives (30*5/60 + 70*2/60)/12 = (2.5 + 2.333)/12
                // ≈ 0.403. The floor of 0.1 applies when the sample is empty or very small.
                double value = Math.Max(0.1, ((msiApps * 5 / 60.0 + (TotalApps - msiApps) * 2 / 60.0) / 12.0));
                return RoundIt(value);
            }
        }

        /// <summary>
        /// The BriveTor term is added as days alongside the three elapsed-day figures, so the
        /// project manager cost covers it as well.
        /// </summary>
        public double EffortWithSampleTimeForProject { get { return RoundIt(EffortWithSampleElapsedDaysStaging + EffortWithSampleElapsedDaysTesting + EffortWithSampleElapsedDaysRemediation + EffortWithSampleTimeBriveTor); } }
        public double EffortWithSampleTimeForProjectMonths { get { return RoundIt(EffortWithSampleTimeForProject / WorkingDayPerMonth); } }
        /// <summary>
        /// The project manager rate is charged on the whole elapsed time, including the BriveTor
        /// term.
        /// </summary>
        public double EffortWithSampleCostProjectManager { get { return RoundIt(EffortWithSampleTimeForProject * CostProjectManagerPerDay); } }

        /// <summary>
        /// Cost without the licence. EffortWithSampleCostTotalLicense adds it back.
        /// </summary>
        public double EffortWithSampleCostTotal { get { return RoundIt(EffortWithSampleCostProjectManager + EffortWithSampleCostStaging + EffortWithSampleCostTesting + EffortWithSampleCostRemediation); } }
        /// <summary>
        /// Licence-inclusive total, for display next to the baseline total.
        /// </summary>
        public double EffortWithSampleCostTotalLicense { get { return RoundIt(EffortWithSampleCostTotal + LicenseCost); } }

        /// <summary>
        /// Scales a sample figure by the portfolio-to-sample ratio. For example, 30 staging hours
        /// for a 40-app sample scale to 400 * 30 / 40 = 300 hours for a 400-app portfolio. With
        /// TotalApps at 0, the double division gives infinity or NaN before RoundIt.
        /// </summary>
        private double CoerceForPortfolio(double value){
             return RoundIt(PortfolioAppsCount * value / TotalApps);
        }

        // Effort with portfolio is calculated form sample results

        public double EffortWithPortfolioAppsNoIssus { get { return CoerceForPortfolio(NoRemediationAppsNoIssuesTotal); } }

        /// <summary>
        /// Scales sample hours that were already rounded, so portfolio figures inherit the sample's
        /// rounding.
        /// </summary>
        public double EffortWithPortfolioTimeStagingNoIssue { get { return CoerceForPortfolio(EffortWithSampleTimeStagingNoIssue); } }
        public double EffortWithPortfolioTimeTestingNoIssue { get { return CoerceForPortfolio(EffortWithSampleTimeTestingNoIssue); } }


        public double EffortWithPortfolioAppsToTest { get { return CoerceForPortfolio(NoRemediationAppsToTestTotal); } }

        public double EffortWithPortfolioTimeStagingToTest { get { return CoerceForPortfolio(EffortWithSampleTimeStagingToTest); } }
        public double EffortWithPortfolioTimeTestingToTest { get { return CoerceForPortfolio(EffortWithSampleTimeTestingToTest); } }


        /// <summary>
        /// App counts are scaled too, and can come out fractional. For example, 3 of 40 remediated
        /// apps for a 400-app portfolio gives 30, while 3 of 7 for 10 apps gives about 4.29.
        /// </summary>
        public double EffortWithPortfolioAppsRemediation { get { return CoerceForPortfolio(RemediationAppsTotal); } }

        public double EffortWithPortfolioTimeStagingRemediation { get { return CoerceForPortfolio(EffortWithSampleTimeStagingRemediation); } }
        public double EffortWithPortfolioTimeTestingRemediation { get { return CoerceForPortfolio(EffortWithSampleTimeTestingRemediation); } }

        /// <summary>
        /// Scales the raw int remediation hours directly, because the sample side has no rounded
        /// remediation-hours property.
        /// </summary>
        public double EffortWithPortfolioTimeTotalRemediation { get { return CoerceForPortfolio(ResultTimeRemediationTotal); } }


        /// <summary>
        /// Adds the three scaled groups. Exceptions are left out, so this is the scaled counterpart
        /// of TotalActionApps.
        /// </summary>
        public double EffortWithPortfolioAppsAction { get { return RoundIt(EffortWithPortfolioAppsNoIssus + EffortWithPortfolioAppsToTest + EffortWithPortfolioAppsRemediation); } }

        public double EffortWithPortfolioTimeTotalStaging { get { return RoundIt(EffortWithPortfolioTimeStagingNoIssue + EffortWithPortfolioTimeStagingToTest + EffortWithPortfolioTimeStagingRemediation); } }
        public double EffortWithPortfolioTimeTotalTesting { get { return RoundIt(EffortWithPortfolioTimeTestingNoIssue + EffortWithPortfolioTimeTestingToTest + EffortWithPortfolioTimeTestingRemediation); } }

        /// <summary>
        /// Man-days are recomputed from the scaled hours rather than by scaling the sample
        /// man-days. Results can therefore differ slightly from scaling
        /// EffortWithSampleManDaysStaging.
        /// </summary>
        public double EffortWithPortfolioManDaysStaging { get { return RoundIt(EffortWithPortfolioTimeTotalStaging / WorkingHoursPerDay); } }
        public double EffortWithPortfolioManDaysTesting { get { return RoundIt(EffortWithPortfolioTimeTotalTesting / WorkingHoursPerDay); } }
        public double EffortWithPortfolioManDaysRemediation { get { return RoundIt(EffortWithPortfolioTimeTotalRemediation / WorkingHoursPerDay); } }

        public double EffortWithPortfolioCostStaging { get { return RoundIt(EffortWithPortfolioManDaysStaging * CostTesterStagerPerDay); } }
        public double EffortWithPortfolioCostTesting { get { return RoundIt(EffortWithPortfolioManDaysTesting * CostTesterStagerPerDay); } }
        public double EffortWithPortfolioCostRemediation { get { return RoundIt(EffortWithPortfolioManDaysRemediation * CostRemediatorPerDay); } }

        /// <summary>
        /// Same per-team division as the sample elapsed days, applied to portfolio man-days.
        /// </summary>
        public double EffortWithPortfolioElapsedDaysStaging { get { return RoundIt(EffortWithPortfolioManDaysStaging / SizeTestingStagingTeam); } }
        public double EffortWithPortfolioElapsedDaysTesting { get { return RoundIt(EffortWithPortfolioManDaysTesting / SizeTestingStagingTeam); } }
        public double EffortWithPortfolioElapsedDaysRemediation { get { return RoundIt(EffortWithPortfolioManDaysRemediation / SizeRemediationTeam); } }

        public double EffortWithPortfolioTimeBriveTor {
            get {

                // Computed directly from PortfolioAppsCount rather than scaled from the sample
                // term, so the 0.1 floor applies once to the whole portfolio.
                int msiApps = (int)Math.Round((PercentMSI / 100.0) * PortfolioAppsCount, 0, MidpointRounding.AwayFromZero);
                double value = Math.Max(0.1, ((msiApps * 5 / 60.0 + (PortfolioAppsCount - msiApps) * 2 / 60.0) / 12.0));
                return RoundIt(value);
            }
        }

        /// <summary>
        /// Scaled elapsed days plus the portfolio BriveTor term. This feeds both the month figure
        /// and the project manager cost.
        /// </summary>
        public double EffortWithPortfolioTimeForProject { get { return RoundIt(EffortWithPortfolioElapsedDaysStaging + EffortWithPortfolioElapsedDaysTesting + EffortWithPortfolioElapsedDaysRemediation + EffortWithPortfolioTimeBriveTor); } }
        public double EffortWithPortfolioTimeForProjectMonths { get { return RoundIt(EffortWithPortfolioTimeForProject / WorkingDayPerMonth); } }

        public double EffortWithPortfolioCostProjectManager { get { return RoundIt(EffortWithPortfolioTimeForProject * CostProjectManagerPerDay); } }

        /// <summary>
        /// Portfolio cost without the licence, used by SavingCostPortfolio, which subtracts
        /// LicenseCost separately.
        /// </summary>
        public double EffortWithPortfolioCostTotal { get { return RoundIt(EffortWithPortfolioCostProjectManager + EffortWithPortfolioCostStaging + EffortWithPortfolioCostTesting + EffortWithPortfolioCostRemediation); } }
        /// <summary>
        /// Adds the licence to the rounded total without a further RoundIt.
        /// </summary>
        public double EffortWithPortfolioCostTotalLicense { get { return EffortWithPortfolioCostTotal + LicenseCost; } }

        /// <summary>
        /// Per-app cost over the sample, divided by TotalApps, which includes exception apps even
        /// though they were not charged on this side.
        /// </summary>
        public double EffortWithCostPerApp { get { return RoundIt(EffortWithSampleCostTotal / TotalApps); } }
        /// <summary>
        /// Per-app man-days over TotalApps, the counterpart of EffortWithoutTimeTotalPerApp.
        /// </summary>
        public double EffortWithTimePerApp { get { return RoundIt((EffortWithSampleManDaysStaging + EffortWithSampleManDaysTesting + EffortWithSampleManDaysRemediation) / TotalApps); } }

        // adding numbers
        public int RemediationAppsSimpleEasyCount { get; set; }
        /// <summary>
        /// Percentage returns a fraction of TotalApps, not a value scaled by 100. For example, 10
        /// of 40 gives 0.25.
        /// </summary>
        public double RemediationAppsSimpleEasyCountPercent { get { return Percentage(RemediationAppsSimpleEasyCount); } }

        public int RemediationAppsSimpleMediumCount { get; set; }
        public double RemediationAppsSimpleMediumCountPercent { get { return Percentage(RemediationAppsSimpleMediumCount); } }

        public int RemediationAppsSimpleHardCount { get; set; }
        public double RemediationAppsSimpleHardCountPercent { get { return Percentage(RemediationAppsSimpleHardCount); } }

        public int RemediationAppsNormalEasyCount { get; set; }
        public double RemediationAppsNormalEasyCountPercent { get { return Percentage(RemediationAppsNormalEasyCount); } }

        public int RemediationAppsNormalMediumCount { get; set; }
        public double RemediationAppsNormalMediumCountPercent { get { return Percentage(RemediationAppsNormalMediumCount); } }

        public int RemediationAppsNormalHardCount { get; set; }
        public double RemediationAppsNormalHardCountPercent { get { return Percentage(RemediationAppsNormalHardCount); } }

        public int RemediationAppsComplexEasyCount { get; set; }
        public double RemediationAppsComplexEasyCountPercent { get { return Percentage(RemediationAppsComplexEasyCount); } }

        public int RemediationAppsComplexMediumCount { get; set; }
        public double RemediationAppsComplexMediumCountPercent { get { return Percentage(RemediationAppsComplexMediumCount); } }

        public int RemediationAppsComplexHardCount { get; set; }
        public double RemediationAppsComplexHardCountPercent { get { return Percentage(RemediationAppsComplexHardCount); } }

        /// <summary>
        /// Difficulty totals add one difficulty across all three complexities. Complexity totals
        /// below add across the difficulties.
        /// </summary>
        public int RemediationAppsTotalEasy { get { return RemediationAppsComplexEasyCount + RemediationAppsNormalEasyCount + RemediationAppsSimpleEasyCount; } }
        public double RemediationAppsTotalEasyPercent { get { return Percentage(RemediationAppsTotalEasy); } }

        public int RemediationAppsTotalMedium { get { return RemediationAppsComplexMediumCount + RemediationAppsNormalMediumCount + RemediationAppsSimpleMediumCount; } }
        public double RemediationAppsTotalMediumPercent { get { return Percentage(RemediationAppsTotalMedium); } }

        public int RemediationAppsTotalHard { get { return RemediationAppsComplexHardCount + RemediationAppsNormalHardCount + RemediationAppsSimpleHardCount; } }
        public double RemediationAppsTotalHardPercent { get { return Percentage(RemediationAppsTotalHard); } }

        /// <summary>
        /// The Simple, Normal and Complex totals also set how many remediated apps get each
        /// TimeTesting value in ResultTimeTest*.
        /// </summary>
        public int RemediationAppsTotalSimple { get { return RemediationAppsSimpleEasyCount + RemediationAppsSimpleHardCount + RemediationAppsSimpleMediumCount; } }
        public double RemediationAppsTotalSimplePercent { get { return Percentage(RemediationAppsTotalSimple); } }

        public int RemediationAppsTotalNormal { get { return RemediationAppsNormalEasyCount + RemediationAppsNormalHardCount + RemediationAppsNormalMediumCount; } }
        public double RemediationAppsTotalNormalPercent { get { return Percentage(RemediationAppsTotalNormal); } }

        public int RemediationAppsTotalComplex { get { return RemediationAppsComplexEasyCount + RemediationAppsComplexHardCount + RemediationAppsComplexMediumCount; } }
        public double RemediationAppsTotalComplexPercent { get { return Percentage(RemediationAppsTotalComplex); } }

        /// <summary>
        /// Summing the complexity totals gives the same result as summing the three difficulty
        /// totals, because both cover the same nine cells.
        /// </summary>
        public int RemediationAppsTotal { get { return RemediationAppsTotalSimple + RemediationAppsTotalNormal + RemediationAppsTotalComplex; } }
        public double RemediationAppsTotalPercent { get { return Percentage(RemediationAppsTotal); } }

        /// <summary>
        /// The six no-issue and to-test counts are charged staging and testing but no remediation.
        /// </summary>
        public int NoRemediationAppsSimpleNoIssues { get; set; }
        public double NoRemediationAppsSimpleNoIssuesPercent { get { return Percentage(NoRemediationAppsSimpleNoIssues); } }

        public int NoRemediationAppsNormalNoIssues { get; set; }
        public double NoRemediationAppsNormalNoIssuesPercent { get { return Percentage(NoRemediationAppsNormalNoIssues); } }

        public int NoRemediationAppsComplexNoIssues { get; set; }
        public double NoRemediationAppsComplexNoIssuesPercent { get { return Percentage(NoRemediationAppsComplexNoIssues); } }

        public int NoRemediationAppsSimpleToTest { get; set; }
        public double NoRemediationAppsSimpleToTestPercent { get { return Percentage(NoRemediationAppsSimpleToTest); } }

        public int NoRemediationAppsNormalToTest { get; set; }
        public double NoRemediationAppsNormalToTestPercent { get { return Percentage(NoRemediationAppsNormalToTest); } }

        public int NoRemediationAppsComplexToTest { get; set; }
        public double NoRemediationAppsComplexToTestPercent { get { return Percentage(NoRemediationAppsComplexToTest); } }

        public int NoRemediationAppsSimpleExceptions { get; set; }
        public double NoRemediationAppsSimpleExceptionsPercent { get { return Percentage(NoRemediationAppsSimpleExceptions); } }

        public int NoRemediationAppsNormalExceptions { get; set; }
        public double NoRemediationAppsNormalExceptionsPercent { get { return Percentage(NoRemediationAppsNormalExceptions); } }

        public int NoRemediationAppsComplexExceptions { get; set; }
        public double NoRemediationAppsComplexExceptionsPercent { get { return Percentage(NoRemediationAppsComplexExceptions); } }

        /// <summary>
        /// Exception counts feed only TotalApps and their own percentages. They add no hours on the
        /// alternative side.
        /// </summary>
        public int NoRemediationAppsExceptionsTotal { get { return NoRemediationAppsComplexExceptions + NoRemediationAppsNormalExceptions + NoRemediationAppsSimpleExceptions; } }
        public double NoRemediationAppsExceptionsTotalPercent { get { return Percentage(NoRemediationAppsExceptionsTotal); } }

        public int NoRemediationAppsNoIssuesTotal { get { return NoRemediationAppsComplexNoIssues + NoRemediationAppsNormalNoIssues + NoRemediationAppsSimpleNoIssues; } }
        public double NoRemediationAppsNoIssuesTotalPercent { get { return Percentage(NoRemediationAppsNoIssuesTotal); } }

        public int NoRemediationAppsToTestTotal { get { return NoRemediationAppsComplexToTest + NoRemediationAppsNormalToTest + NoRemediationAppsSimpleToTest; } }
        public double NoRemediationAppsToTestTotalPercent { get { return Percentage(NoRemediationAppsToTestTotal); } }

        /// <summary>
        /// TotalApps without the exception apps, that is, the apps that are actually charged on the
        /// alternative side.
        /// </summary>
        public int TotalActionApps { get { return NoRemediationAppsNoIssuesTotal + RemediationAppsTotal + NoRemediationAppsToTestTotal; } }

        // Computed values
        // Remediation time
        // Actions
        public int ResultTimeRemediationSimpleEasy { get { return TimeRemediationEasySimple * RemediationAppsSimpleEasyCount; } }
        /// <summary>
        /// Each cell multiplies the count for a complexity and difficulty pair by the time named
        /// difficulty first. For example, 3 Simple-Medium apps at TimeRemediationMediumSimple 4
        /// give 12 hours.
        /// </summary>
        public int ResultTimeRemediationSimpleMedium { get { return TimeRemediationMediumSimple * RemediationAppsSimpleMediumCount; } }
        public int ResultTimeRemediationSimpleHard { get { return TimeRemediationHardSimple * RemediationAppsSimpleHardCount; } }
        /// <summary>
        /// The Easy total takes the Easy cell from each complexity row. The Medium and Hard totals
        /// below do the same for their columns.
        /// </summary>
        public int ResultTimeRemediationEasyTotal { get { return ResultTimeRemediationSimpleEasy + ResultTimeRemediationNormalEasy + ResultTimeRemediationComplexEasy; } }

        public int ResultTimeRemediationNormalEasy { get { return TimeRemediationEasyNormal * RemediationAppsNormalEasyCount; } }
        public int ResultTimeRemediationNormalMedium { get { return TimeRemediationMediumNormal * RemediationAppsNormalMediumCount; } }
        public int ResultTimeRemediationNormalHard { get { return TimeRemediationHardNormal * RemediationAppsNormalHardCount; } }
        public int ResultTimeRemediationMediumTotal { get { return ResultTimeRemediationSimpleMedium + ResultTimeRemediationNormalMedium + ResultTimeRemediationComplexMedium; } }

        public int ResultTimeRemediationComplexEasy { get { return TimeRemediationEasyComplex * RemediationAppsComplexEasyCount; } }
        public int ResultTimeRemediationComplexMedium { get { return TimeRemediationMediumComplex * RemediationAppsComplexMediumCount; } }
        public int ResultTimeRemediationComplexHard { get { return TimeRemediationHardComplex * RemediationAppsComplexHardCount; } }
        public int ResultTimeRemediationHardTotal { get { return ResultTimeRemediationSimpleHard + ResultTimeRemediationNormalHard + ResultTimeRemediationComplexHard; } }

        /// <summary>
        /// Adding the three difficulty totals covers all nine cells once. This int is what
        /// EffortWithSampleManDaysRemediation and EffortWithPortfolioTimeTotalRemediation divide or
        /// scale.
        /// </summary>
        public int ResultTimeRemediationTotal { get { return ResultTimeRemediationEasyTotal + ResultTimeRemediationMediumTotal + ResultTimeRemediationHardTotal; } }

        // Actions
        public int ResultTimeTestSimple { get { return RemediationAppsTotalSimple * TimeTestingSimple; } }
        public int ResultTimeTestNormal { get { return RemediationAppsTotalNormal * TimeTestingNormal; } }
        public int ResultTimeTestComplex { get { return RemediationAppsTotalComplex * TimeTestingComplex; } }
        /// <summary>
        /// Testing hours for remediated apps by complexity. For example, 2 Simple apps at 3 hours
        /// plus 1 Complex app at 8 hours gives 14 hours.
        /// </summary>
        public int ResultTimeTest { get { return ResultTimeTestSimple + ResultTimeTestNormal + ResultTimeTestComplex; } }

        // No actions
        public int ResultTimeTestSimpleNoIssue { get { return NoRemediationAppsSimpleNoIssues * TimeTestingSimple; } }
        public int ResultTimeTestNormalNoIssue { get { return NoRemediationAppsNormalNoIssues * TimeTestingNormal; } }
        public int ResultTimeTestComplexNoIssue { get { return NoRemediationAppsComplexNoIssues * TimeTestingComplex; } }
        /// <summary>
        /// The same per-complexity testing times apply to apps with no issues, so these apps still
        /// cost testing time.
        /// </summary>
        public int ResultTimeTestNoIssues { get { return ResultTimeTestSimpleNoIssue + ResultTimeTestNormalNoIssue + ResultTimeTestComplexNoIssue; } }

        public int ResultTimeTestSimpleToTest { get { return NoRemediationAppsSimpleToTest * TimeTestingSimple; } }
        public int ResultTimeTestNormalToTest { get { return NoRemediationAppsNormalToTest * TimeTestingNormal; } }
        public int ResultTimeTestComplexToTest { get { return NoRemediationAppsComplexToTest * TimeTestingComplex; } }
        /// <summary>
        /// To-test apps use the same per-complexity testing times as the other groups.
        /// </summary>
        public int ResultTimeTestToTest { get { return ResultTimeTestSimpleToTest + ResultTimeTestNormalToTest + ResultTimeTestComplexToTest; } }

        /// <summary>
        /// The three testing groups are added together, and exception apps are not included.
        /// </summary>
        public int ResultTimeTestTotal { get { return ResultTimeTestNoIssues + ResultTimeTestToTest + ResultTimeTest; } }

        // Percentage
        private double Percentage(double value) {
            // Rounds to two decimals with banker's rounding. For example, 1 of 8 is 0.125, which
            // becomes 0.12. When TotalApps is 0, the result is NaN for a zero value or infinity
            // otherwise.
            return Math.Round(value / TotalApps, 2, MidpointRounding.ToEven);
        }

        /// <summary>
        /// Most derived figures in this class go through this one method, so the rounding rule for
        /// all of them is set in ComplexityViewModel.RoundIt.
        /// </summary>
        private static double RoundIt(double value)
        {
            return ComplexityViewModel.RoundIt(value);
        }
    }
}
