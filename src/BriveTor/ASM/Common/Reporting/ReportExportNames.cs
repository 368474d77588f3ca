/*
 * Builds the titles given to exported reports. Constants holds the fixed base titles, which
 * ReportHelper also puts into its report table. The methods add module, application and version
 * text to a title, and GetReportName picks the right one for a report type. Overview and
 * ForwardPath carry the current date instead and are computed only once.
 */
using System;
using System.Linq;
using System.IO;

namespace BriveTor.ASM.Common.Reporting
{
    public class ReportExportNames
    {
        /// <summary>
        /// Base titles that ReportHelper.ReportRepresentatives also reads, so editing one changes
        /// both uses.
        /// </summary>
        public class Constants
        {
            public static readonly string Overview = "Overview Summary";
            public static readonly string EstateView = "Estate View";
            public static readonly string ActionView = "Application Actions";
            public static readonly string IssueView = "Application Issues";
            public static readonly string PivotIssues = "Issue View";
            public static readonly string PivotActions = "Action View";
            public static readonly string RemediationIssues = "Remediation Issues";
            public static readonly string RemediationActions = "Remediation Actions";
            public static readonly string RemediationSiteMap = "Sitemap View";
            public static readonly string ForwardPath = "Forward Path";
            public static readonly string UserSummary = "User Summary";
            public static readonly string ComputerSummary = "Device Summary";
            public static readonly string EffortCalculator = "Effort Calculator";
            public static readonly string OUSummary = "OU Summary";
            public static readonly string ConfigMgrSummary = "ConfigMgr Collections Summary";
            public static readonly string GroupSummary = "Group Summary";
        }

        /// <summary>
        /// Evaluated once, when the class is first initialised, so the date suffix stays fixed for
        /// the life of the process. The short date follows the current culture, and characters not
        /// allowed in file names are removed, so a date written with slashes keeps only its digits
        /// and any other separators.
        /// </summary>
        public static readonly string Overview = string.Format(
                    "{0} {1}",
                    Constants.Overview,
                    new string(
                        DateTime.Now.Date.ToShortDateString()
                        .Where(c => !Path.GetInvalidFileNameChars().Contains(c))
                        .ToArray()
                    )
                 );

        /// <summary>
        /// Built the same way as Overview, using the Forward Path title.
        /// </summary>
        public static readonly string ForwardPath = string.Format(
                    "{0} {1}",
                    Constants.ForwardPath,
                    new string(
                        DateTime.Now.Date.ToShortDateString()
                        .Where(c => !Path.GetInvalidFileNameChars().Contains(c))
                        .ToArray()
                    )
                 );

        public static string EstateView(string moduleName)
        {
            return string.Format("{0} for {1}", Constants.EstateView, moduleName);
        }

        /// <summary>
        /// This method and the next three write out the same text as the matching Constants fields
        /// instead of reading them, so editing a constant does not change these names.
        /// </summary>
        public static string IssueView(string moduleName)
        {
            return "Application Issues for " + moduleName;
        }
        public static string ActionView(string moduleName)
        {
            return "Application Actions for " + moduleName;
        }
        public static string PivotIssues(string moduleName)
        {
            return "Issue View for " + moduleName;
        }
        public static string PivotActions(string moduleName)
        {
            return "Action View for " + moduleName;
        }
        /// <summary>
        /// Module M, app "Viewer" and version "2.0" give "Issue Details for Viewer 2.0 in M"; null
        /// parts become empty text.
        /// </summary>
        public static string RemediationIssues(string moduleName, string appName, string appVersion)
        {
            return "Issue Details for " + appName + " " + appVersion + " in " + moduleName;
        }
        public static string RemediationActions(string moduleName, string appName, string appVersion)
        {
            return "Action Details for " + appName + " " + appVersion + " in " + moduleName;
        }
        public static string RemediationSiteMap(string appName)
        {
            return "Sitemap for " + appName;
        }
        public static string UserSummary(string moduleName)
        {
            return Constants.UserSummary + " for " + moduleName;
        }
        public static string ComputerSummary(string moduleName)
        {
            return Constants.ComputerSummary + " for " + moduleName;
        }
        /// <summary>
        /// groupType supplies the leading words, so "OU" and module M give "OU Summary for M".
        /// </summary>
        public static string GroupSummary(string moduleName, string groupType)
        {
            return groupType + " Summary for " + moduleName;
        }
        /// <summary>
        /// Picks the title builder for each report type. AdSom, AdGroup and SccmCollection pass
        /// application as the group type, so callers put the group label there. EffortCalculator,
        /// SearchBrowse, Unknown and any unlisted type give an empty string.
        /// </summary>
        public static string GetReportName(ReportType reportType, string module = "", string application = "", string appVersion = "")
        {
            string reportName = string.Empty;

            switch (reportType)
            {
                case ReportType.OverviewSummary:
                    reportName = Overview;
                    break;
                case ReportType.EstateView:
                    reportName = EstateView(module);
                    break;
                case ReportType.AssessmentApplication:
                    reportName = IssueView(module);
                    break;
                case ReportType.AssessmentAction:
                    reportName = ActionView(module);
                    break;
                case ReportType.PivotIssues:
                    reportName = PivotIssues(module);
                    break;
                case ReportType.PivotActions:
                    reportName = PivotActions(module);
                    break;
                case ReportType.AdSom:
                case ReportType.AdGroup:
                case ReportType.SccmCollection:
                    reportName = GroupSummary(module, application);
                    break;
                case ReportType.User:
                    reportName = UserSummary(module);
                    break;
                case ReportType.Computer:
                    reportName = ComputerSummary(module);
                    break;
                case ReportType.ForwardPath:
                    reportName = ForwardPath;
                    break;
                case ReportType.ActionDetail:
                    reportName = RemediationActions(module, application, appVersion);
                    break;
                case ReportType.ApplicationDetail:
                    reportName = RemediationIssues(module, application, appVersion);
                    break;
                case ReportType.SiteMap:
                    reportName = RemediationSiteMap(application);
                    break;
            }
            return reportName;
        }
    }
}
