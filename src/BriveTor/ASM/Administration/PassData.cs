/*
 * Plain data containers with no behaviour of their own. One class carries a module and application
 * selection with its counts. The others hold report values, mostly as strings: a report owns a
 * list of per-module entries, and each entry owns a list of rule groups. Every value is a public
 * field, so callers fill and read them directly, and nothing here checks that related fields
 * agree.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Administration
{
    public class PassData
    {
        /// <summary>
        /// Modules and the three application lists have no initializer and stay null until a caller
        /// assigns them.
        /// </summary>
        public List<RuleModule> Modules;
        /// <summary>
        /// Nothing ties SelectedModule to an entry of Modules; a caller can set either one
        /// independently.
        /// </summary>
        public RuleModule SelectedModule;
        public List<Application> AllApplications;
        /// <summary>
        /// These are separate fields, but if both are given the same list object, a change made
        /// through one shows in the other.
        /// </summary>
        public List<Application> OriginalSelectedApplications;
        public List<Application> SelectedApplications;
        public string SelectedGroupName;
        /// <summary>
        /// These counts are plain ints that start at zero and are not derived from the lists above;
        /// callers set them.
        /// </summary>
        public int FileCountMedium;
        public int FileCountComplex;
        public int RegistryCountMedium;
        public int RegistryCountComplex;
        /// <summary>
        /// Before and after counts come in matching Simple, Normal and Complex triples, and nothing
        /// here makes either triple add up to the number of applications.
        /// </summary>
        public int SimpleAppCountBefore;
        public int NormalAppCountBefore;
        public int ComplexAppCountBefore;

        public int SimpleAppCountAfter;
        public int NormalAppCountAfter;
        public int ComplexAppCountAfter;
    }

    /// <summary>
    /// Name and description both start as empty strings, so an unfilled group yields empty text
    /// rather than null.
    /// </summary>
    public class ReportRuleGroup
    {
        public string GroupName = "";
        public string GroupDescription = "";
    }

    /// <summary>
    /// Per-module report values held as strings; the class does no parsing, arithmetic or
    /// formatting, so every figure arrives here already as text.
    /// </summary>
    public class ReportRuleModule
    {
        /// <summary>
        /// The tag fields have no initializer and start null, unlike the later fields, which start
        /// as empty strings.
        /// </summary>
        public string tagBeforeRemedyRedNumApps;
        public string tagBeforeRemedyRedPercent;
        public string tagBeforeRemedyAmberNumApps;
        public string tagBeforeRemedyAmberPercent;
        public string tagBeforeRemedyGreenNumApps;
        public string tagBeforeRemedyGreenPercent;
        public string tagBeforeRemedyUndefinedNumApps;
        public string tagBeforeRemedyUndefinedPercent;
        public string tagBeforeRemedyTotalApps;
        public string tagBeforeRemedyChart;

        /// <summary>
        /// This after-remedy tag set has no undefined count or percent, unlike the before-remedy
        /// set above.
        /// </summary>
        public string tagAfterRemedyRedNumApps;
        public string tagAfterRemedyRedPercent;
        public string tagAfterRemedyAmberNumApps;
        public string tagAfterRemedyAmberPercent;
        public string tagAfterRemedyGreenNumApps;
        public string tagAfterRemedyGreenPercent;
        public string tagAfterRemedyTotalApps;
        public string tagAfterRemedyChart;

        public string tagLanroNiaLicenseCost;

        public string charttagIssueDistribution;

        /// <summary>
        /// From here on each string field starts empty, so reading a value that was never set gives
        /// an empty string rather than null.
        /// </summary>
        public string ModuleName = "";
        public string PercentageGreen = "";

        /// <summary>
        /// Each colour category has a count field and a percent field, with parallel sets for after
        /// and before remedy; both sets also include LOCKED and TOTAL entries.
        /// </summary>
        public string REDNumAppsAfterRemedy = "";
        public string REDPercentOfTotalAfterRemedy = "";
        public string AMBERNumAppsAfterRemedy = "";
        public string AMBERPercentOfTotalAfterRemedy = "";
        public string GREENNumAppsAfterRemedy = "";
        public string GREENPercentOfTotalAfterRemedy = "";
        public string UNDEFINEDNumAppsAfterRemedy = "";
        public string UNDEFINEDPercentOfTotalAfterRemedy = "";
        public string LOCKEDNumAppsAfterRemedy = "";
        public string LOCKEDPercentOfTotalAfterRemedy = "";
        public string TOTALNumAppsAfterRemedy = "";
        public string TOTALPercentOfTotalAfterRemedy = "";
        public string PieChartImageAfterRemedy = "";

        public string RemedyTeamRequired = "";
        public string RemedyTotalDays = "";
        public string ElapsedDays = "";
        public string CostPerApp = "";
        public string ProgrammeCost = "";

        public string REDNumAppsBeforeRemedy = "";
        public string REDPercentOfTotalBeforeRemedy = "";
        public string AMBERNumAppsBeforeRemedy = "";
        public string AMBERPercentOfTotalBeforeRemedy = "";
        public string GREENNumAppsBeforeRemedy = "";
        public string GREENPercentOfTotalBeforeRemedy = "";
        public string UNDEFINEDNumAppsBeforeRemedy = "";
        public string UNDEFINEDPercentOfTotalBeforeRemedy = "";
        public string LOCKEDNumAppsBeforeRemedy = "";
        public string LOCKEDPercentOfTotalBeforeRemedy = "";
        public string TOTALNumAppsBeforeRemedy = "";
        public string TOTALPercentOfTotalBeforeRemedy = "";
        public string PieChartWithoutAutoRemedy = "";
        public string PieChartWithAutoRemedy = "";

        public string IssueDistributionBarChart = "";

        public string PieChartBeforeRemediation = "";
        public string PieChartAfterRemediation = "";


        public string ultraLabel225 = "";
        public string ultraLabel221 = "";

        /// <summary>
        /// Sample and Port variants come in parallel fields here and in the groups below, and
        /// nothing links the values of a pair.
        /// </summary>
        public string LblSampleWithAppMonths = "";
        public string LblSampleWithAppCost = "";
        public string LblSampleWOAppMonths = "";
        public string LblSampleWOAppCost = "";
        public string LblSampleTimeSavings = "";
        public string LblSampleCostSavings = "";

        public string LblPortWithAppMonths = "";
        public string LblPortWOAppMonths = "";
        public string LblPortSavingsMonth = "";
        public string LblPortWithAppCost = "";
        public string LblPortWOAppCost = "";
        public string LblPortCostSavings = "";

        public string ultraLabel211 = "";
        public string LblResGreen = "";
        public string LblResGreenStaging = "";
        public string LblResGreenEffort = "";
        public string LblResAmber = "";
        public string LblResAmberStaging = "";
        public string LblResAdditionalEffort = "";
        public string LblResGreenAfter = "";
        public string LblResGreenAfterStaging = "";
        public string LblResRemediationTestingEffort = "";
        public string LblResGreenAfterRemediation = "";
        public string LblResTotal = "";
        public string LblResStagingTotal = "";
        public string LblResTestingTotal = "";
        public string LblResRemediationTotal = "";
        public string LblResTotalStagingManDays = "";
        public string LblResTotalTestingManDays = "";
        public string LblResTotalRemediationManDays = "";
        public string LblResTotalStagingCost = "";
        public string LblResTotalTestingCost = "";
        public string LblResTotalRemediationCost = "";
        public string LblResTotalStagingDays = "";
        public string LblResTotalTestingDays = "";
        public string LblResTotalRemediationDays = "";

        public string ultraLabel215 = "";
        public string LblResGreenPort = "";
        public string LblResGreenStagingPort = "";
        public string LblResGreenEffortPort = "";
        public string LblResAmberPort = "";
        public string LblResAmberStagingPort = "";
        public string LblResAdditionalEffortPort = "";
        public string LblResGreenAfterPort = "";
        public string LblResGreenAfterStagingPort = "";
        public string LblResRemediationTestingEffortPort = "";
        public string LblResGreenAfterRemediationPort = "";
        public string ultraLabel217 = "";
        public string LblResStagingTotalPort = "";
        public string LblResTestingTotalPort = "";
        public string LblResRemediationTotalPort = "";
        public string LblResTotalStagingManDaysPort = "";
        public string LblResTotalTestingManDaysPort = "";
        public string LblResTotalRemediationManDaysPort = "";
        public string LblResTotalStagingCostPort = "";
        public string LblResTotalTestingCostPort = "";
        public string LblResTotalRemediationCostPort = "";
        public string LblResTotalStagingDaysPort = "";
        public string LblResTotalTestingDaysPort = "";
        public string LblResTotalRemediationDaysPort = "";
        public string LblResTotalExcutionTime = "";
        public string LblResTotalExcutionTimePort = "";
        public string LblResTotalProjManCost = "";
        public string LblResTotalProjManCostPort = "";
        public string LblResTotalCost = "";
        public string LblResPortTotalCost = "";
        public string LblResTotalCostPerApp = "";
        public string LblResTotalDurationPerApp = "";

        /// <summary>
        /// The WO fields repeat the same Sample and Port pattern, and each one starts as an empty
        /// string.
        /// </summary>
        public string LblWOSampleApps = "";
        public string ultraLabel37 = "";
        public string LblWOSampleStageApps = "";
        public string LblWOSampleStageHr = "";
        public string ultraLabel39 = "";
        public string LblWOSampleTestingApps = "";
        public string LblWOSampleTestingHr = "";
        public string LblResWOIdFixSamplePercent = "";
        public string LblResWOAppsTotal = "";
        public string LblWOSampleTestingHrTotal = "";
        public string LblWOStagingDays = "";
        public string LblWOTestingDays = "";
        public string LblWOFixID = "";
        public string LblWOStagingCost = "";
        public string LblWOStagingTesting = "";
        public string LblWOFixIdTotal = "";

        public string LblWOPortApps = "";
        public string ultraLabel209 = "";
        public string LblWOPortStageApps = "";
        public string LblWOPortStageHr = "";
        public string ultraLabel219 = "";
        public string LblWOPortTestingApps = "";
        public string LblWOPortTestingHr = "";
        public string LblResWOIdFixPortPercent = "";
        public string LblResWOPortAppsTotal = "";
        public string LblWOPortTestingHrTotal = "";
        public string LblWOPortStagingDays = "";
        public string LblWOPortTestingDays = "";
        public string LblWOPortFixID = "";
        public string LblWOPortStagingCost = "";
        public string LblWOPortStagingTesting = "";
        public string LblWOPortFixIdTotal = "";

        public string LblWOSampleTotalTime = "";
        public string LblWOPortTotalTime = "";
        public string LblWOSampleTotalPMCost = "";
        public string LblWOPortTotalPMCost = "";
        public string LblWOSampleTotalCost = "";
        public string LblWOPortTotalCost = "";

        public string ultraLabel269 = "";

        public string ultraLabel267 = "";
        /// <summary>
        /// The Te fields are strings too, so any numeric value in them has to be parsed by the
        /// caller before use.
        /// </summary>
        public string TePortfolio = "";
        public string TePercentageMSIPort = "";
        public string TePercExpectedIssues = "";
        public string TePercExpectedExceptions = "";
        public string TeHourToID = "";
        public string TeWorkingHoursPerDay = "";
        public string TeDaysPerMonth = "";
        public string TeCurrency = "";
        /// <summary>
        /// CompatibilityChecks starts as an empty list, so callers can add groups without creating
        /// the list first.
        /// </summary>
        public List<ReportRuleGroup> CompatibilityChecks = new List<ReportRuleGroup>();

        /// <summary>
        /// ActionEffortData has no initializer and stays null until it is assigned.
        /// </summary>
        public ActionEffortData ActionEffortData;
    }

    /// <summary>
    /// Top-level report container holding module-independent strings plus the list of per-module
    /// entries.
    /// </summary>
    public class WordReport
    {
        /// <summary>
        /// NumApplications is an int starting at zero, and no code here keeps it equal to
        /// tagNumApplicationsInScope or to any list count.
        /// </summary>
        public int NumApplications;
        /// <summary>
        /// These string fields have no initializer and start null.
        /// </summary>
        public string tagClient;
        public string tagDate;
        public string tagNumApplicationsInScope;
        public string tagStandardRemediationCost;
        public string tagRemedyProcessNumDays;
        public string tagProjectTeamNumPeople;
        public string tagTimeToCompleteMonths;
        public string tagCurrentCostPerApp;
        public string tagLanroNiaLicenseCost;
        public string ModuleName;

        public string tagSampleNumApplications;
        public string tagReductionCostPerApp;
        public string tagReductionTimePerApp;
        public string tagNewTimeToCompleteMonths;
        public string tagProjectReductionTime;
        public string tagProjectSavingCost;
        public string charttagLanroniaAutomationChart;

        public string tagAppComplexChart;
        public string tagAppComplexComplex;
        public string tagAppComplexNormal;
        public string tagAppComplexSimple;
        public string tagAppComplexComplexPercent;
        public string tagAppComplexNormalPercent;
        public string tagAppComplexSimplePercent;
        public string tagAppComplexTotal;
        public string tagProductVersion;
        public string tagProductNumApps;
        public string tagProductGroupName;
        public string tagProductFileThreshold;
        public string tagProductRegistryThreshold;
        public string tagFileCountMedium;
        public string tagFileCountComplex;
        public string tagRegCountMedium;
        public string tagRegCountComplex;

        /// <summary>
        /// UseDefaultCover starts false and ReportCoverImage starts null; nothing here requires an
        /// image to be set when the default cover is off.
        /// </summary>
        public bool UseDefaultCover;
        public string ReportCoverImage;

        /// <summary>
        /// ReportRuleModules starts as an empty list, so a report with no modules has zero entries
        /// rather than a null list.
        /// </summary>
        public List<ReportRuleModule> ReportRuleModules = new List<ReportRuleModule>();
    }
}
