namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The kinds of report the web site renders (see ReportHelper.ReportRepresentatives).
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Members up to ADMIN_IMPACT_ANALYSIS_REPORT take the values 0 to 24 in order, so
        /// inserting one renumbers every later member. Unknown is 0, which is what an unset field
        /// holds.
        /// </summary>
        Unknown,
        OverviewSummary,
        EstateView,
        AssessmentApplication,
        AssessmentAction,
        PivotIssues,
        PivotActions,
        AdSom,
        AdGroup,
        SccmCollection,
        User,
        Computer,
        ForwardPath,
        ActionDetail,
        ApplicationDetail,
        SiteMap,
        EffortCalculator,
        SearchBrowse,
        SolutionTemplateReport,
        OSREPORT,
        ADMIN_IMPACT_BEFORE_INSTALL_REPORT,
        ADMIN_IMPACT_AFTER_INSTALL_REPORT,
        ADMIN_IMPACT_AFTER_BUILD_REPORT,
        ADMIN_IMPACT_AFTER_REBUILD_REPORT,
        ADMIN_IMPACT_ANALYSIS_REPORT,

        // the same reports as named by the menus' report links, the report viewer, the AD/SCCM report form and the batch export pages
        None = Unknown,
        Overview = EstateView,
        Issue = PivotIssues,
        Action = PivotActions,
        ApplicationIssues = AssessmentApplication,
        ApplicationActions = AssessmentAction,
        ACTION_REPORT = OverviewSummary,
        HISTORYREPORT = SolutionTemplateReport,
        ESTATE = EstateView,
        ASSESSMENT_REPORT = AssessmentApplication,
        COMPATIBILITY_SUMMARY = AssessmentApplication,
        ACTION_VIEW = AssessmentAction,
        PIVOT_ISSUES = PivotIssues,
        PIVOT_ACTIONS = PivotActions,
        COMPATIBILITY_DETAIL = ApplicationDetail,
        SEARCH_BROWSE = SearchBrowse,
        FORWARD_PATH = ForwardPath,
        AssessmentIssues = AssessmentApplication,
        Summary = AssessmentApplication,
        App = AssessmentAction,
        RemediationIssues = ApplicationDetail,
        ModuleReport = ApplicationDetail,
        RemediationAction = ActionDetail,
        AppReport = ActionDetail,

        // the same reports as the SDK names them
        IssueView = PivotIssues,
        ActionView = PivotActions,
        ApplicationRemediationReport = ApplicationDetail,
        ApplicationActionsTechnicalReport = ActionDetail,

        // the same reports as the automation's MHT exports name them (by the files they are saved to)
        MhtOverview = OverviewSummary,
        MhtAssessment = AssessmentApplication,
        MhtEV = EstateView,
        MhtAction = AssessmentAction,
        MhtRecommendations = ApplicationDetail,
        MhtCompatibility = ActionDetail,

        // the Xen solutions' own reports (the report page their data names), as the solutions menu names them
        XenUpgradeReport = SolutionTemplateReport,
        XenMigrationADOPTIONReport = SolutionTemplateReport,
        Users = SolutionTemplateReport,
        Report = SolutionTemplateReport
    }
}
