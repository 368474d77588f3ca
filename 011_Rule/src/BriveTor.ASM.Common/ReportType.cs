namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The kinds of report the web site renders (see ReportHelper.ReportRepresentatives).
    /// </summary>
    public enum ReportType
    {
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
        Overview,
        Issue,
        Action,
        ApplicationIssues,
        ApplicationActions,
        SolutionTemplateReport
    }
}
