/*
 * Keeps the table that links each report type to a page name, a resolution identifier and a title,
 * and uses it in both directions. It builds Reporting/<page>.aspx request URLs with FRMKEY_ query
 * keys, and it recovers a report type from a page URL. It also keeps a process-wide registry of
 * reports of unknown type, keyed by identifier and handed out only as copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Collections.Specialized;
using System.IO;
using BriveTor.ASM.Common.Web.CSSParser;
using HtmlAgilityPack;

namespace BriveTor.ASM.Common.Reporting
{
    public static class ReportHelper
    {
        /// <summary>
        /// Builds a new dictionary on every read, so callers can change the result without
        /// affecting anyone else, and each access allocates again. Three entries share the page
        /// MoeGroupSummary and two share ObtainReport; only their identifiers tell them apart.
        /// </summary>
        public static Dictionary<ReportType, ReportRepresentative> ReportRepresentatives
        {
            get
            {
                return new Dictionary<ReportType, ReportRepresentative>(){
                    { ReportType.EstateView,            new ReportRepresentative("EstateViewReport",        "quick_start",              ReportExportNames.Constants.EstateView) },
                    { ReportType.ForwardPath,           new ReportRepresentative("ForwardPath",             "forward_path",             ReportExportNames.Constants.ForwardPath) },
                    { ReportType.AssessmentApplication, new ReportRepresentative("AssessmentReport",        "app_group_summary",        ReportExportNames.Constants.IssueView) },
                    { ReportType.OverviewSummary,       new ReportRepresentative("OverViewSummary",         "overview_summary",         ReportExportNames.Constants.Overview) },
                    { ReportType.AssessmentAction,      new ReportRepresentative("ActionReport",            "action_summary",           ReportExportNames.Constants.ActionView) },
                    { ReportType.PivotIssues,           new ReportRepresentative("PivotViewReport",         "err_summary",              ReportExportNames.Constants.PivotIssues) },
                    { ReportType.PivotActions,          new ReportRepresentative("PivotActionViewReport",   "pivot_action_view",        ReportExportNames.Constants.PivotActions) },
                    { ReportType.SiteMap,               new ReportRepresentative("SiteMap",                 "site_map",                 ReportExportNames.Constants.RemediationSiteMap) },
                    { ReportType.AdSom,                 new ReportRepresentative("MoeGroupSummary",         "moe_adsom_summary",        ReportExportNames.Constants.OUSummary)},
                    { ReportType.SccmCollection,        new ReportRepresentative("MoeGroupSummary",         "moe_sccmcollection_summary",        ReportExportNames.Constants.ConfigMgrSummary)},
                    { ReportType.AdGroup,               new ReportRepresentative("MoeGroupSummary",         "moe_adgroup_summary",        ReportExportNames.Constants.GroupSummary)},
                    { ReportType.Computer,              new ReportRepresentative("MoeComputerSummary",      "moe_computer_summary",     ReportExportNames.Constants.ComputerSummary) },
                    { ReportType.User,                  new ReportRepresentative("MoeUserSummary",          "moe_user_summary",         ReportExportNames.Constants.UserSummary) },
                    { ReportType.ApplicationDetail,     new ReportRepresentative("ObtainReport",            "app_detail",               ReportExportNames.Constants.RemediationIssues) },
                    { ReportType.ActionDetail,          new ReportRepresentative("ObtainReport",            "action_detail",            ReportExportNames.Constants.RemediationActions) },
                    { ReportType.EffortCalculator,      new ReportRepresentative("",                        "effort_calculator",        ReportExportNames.Constants.EffortCalculator) },
                    { ReportType.SearchBrowse,          new ReportRepresentative("SearchBrowseReport",      "search_browse",            "Search") }
                };
            }
        }

        /// <summary>
        /// Process-wide store that is read only through copies; entries are only ever added.
        /// </summary>
        private static Dictionary<string, CoreReportData> unknownTypeReports = new Dictionary<string,CoreReportData>();
        public static Dictionary<string, CoreReportData> UnknownTypeReports
        {
            get { return new Dictionary<string, CoreReportData>(unknownTypeReports); }
        }

        /// <summary>
        /// Accepts only data whose Type is Unknown; the first data registered for an identifier
        /// wins and later ones are ignored.
        /// </summary>
        public static void AddUnknownTypeReport(string identifier, CoreReportData data)
        {
            if (data.Type != ReportType.Unknown || unknownTypeReports.ContainsKey(identifier)) return;
            unknownTypeReports.Add(identifier, data);
        }

        /// <summary>
        /// Returns the resolution identifier for a type, or an empty string for a type outside the
        /// table, such as Unknown.
        /// </summary>
        public static string ResolutionFor(ReportType reportType)
        {
            if (!ReportRepresentatives.ContainsKey(reportType))
                return "";
            return ReportRepresentatives[reportType].Identifier;
        }

        /// <summary>
        /// Matches the URL's file name, without extension and ignoring case, against the page
        /// names. One match decides the type. Several matches are settled by the FRMKEY_RESOLUTION
        /// value, so page MoeGroupSummary with moe_adgroup_summary gives AdGroup. No match yields
        /// Unknown.
        /// </summary>
        public static ReportType ReportTypeFromUrl(Uri url)
        {
            string pageName = Path.GetFileNameWithoutExtension(url.LocalPath);
            var representatives = ReportRepresentatives.Where(rr => rr.Value.Url.Equals(pageName, StringComparison.InvariantCultureIgnoreCase)).ToList();
            
            ReportType type;

            if (representatives.Count > 1)
            {
                string resolution = WebHelper.GetDataFromUrl(url, "FRMKEY_RESOLUTION");
                // Single throws InvalidOperationException when the resolution is missing or
                // matches none of the shared entries.
                var item = representatives.Single(rr => rr.Value.Identifier.Equals(resolution, StringComparison.InvariantCultureIgnoreCase));
                type = item.Key;
            }
            else if (representatives.Count == 1)
            {
                type = representatives.Single().Key;   
            }
            else
            {
                type = ReportType.Unknown;
            }
            return type;
        }

        /// <summary>
        /// Assembles a relative request URL, adding query keys in the order shown and leaving out
        /// null ids. For AssessmentAction, the path is Reporting/ActionReport.aspx and
        /// FRMKEY_RESOLUTION is action_summary.
        /// </summary>
        public static string BuildReportRequest(CoreReportData coreReportData, int? image_id, int? pre_image_id, string token, string customisation = "", string customUrl = null, int? appSelectionId = null)
        {
            var qs = new NameValueCollection();

            qs.Add("FRMKEY_TOKEN", token);
            qs.Add("FRMKEY_MODULE_ID", coreReportData.RuleModuleIdentifier);

            // Customisation is added only when the type's numeric value is not 0 and the type is
            // not Unknown. It is URL-encoded here and again in JoinNvcToQs, so it arrives encoded
            // twice.
            if ((int)coreReportData.Type != 0 && coreReportData.Type != ReportType.Unknown)
            {
                qs.Add("FRMKEY_CUSTOMISATION", HttpUtility.UrlEncode(customisation));
            }

            if (image_id != null)
                qs.Add("FRMKEY_POSTIMAGE", image_id.Value.ToString());

            if (pre_image_id != null)
                qs.Add("FRMKEY_PREIMAGE", pre_image_id.Value.ToString());

            if (appSelectionId != null)
            {
                qs.Add("FRMKEY_SELECTION", appSelectionId.ToString());
            }

            if(ReportRepresentatives.ContainsKey(coreReportData.Type))
                qs.Add("FRMKEY_RESOLUTION", ReportRepresentatives[coreReportData.Type].Identifier);

            // Known types use their table page; Unknown or unlisted types use customUrl instead,
            // and a null customUrl leaves the page name empty, giving Reporting/.aspx.
            return string.Format("Reporting/{0}.aspx?{1}",
                        (ReportRepresentatives.ContainsKey(coreReportData.Type) && coreReportData.Type != ReportType.Unknown) ? ReportRepresentatives[coreReportData.Type].Url : customUrl,
                JoinNvcToQs(qs));
        }

        /// <summary>
        /// Overload with no image ids, empty customisation and no custom page.
        /// </summary>
        public static string BuildReportRequest(CoreReportData coreReportData, string token)
        {
            return BuildReportRequest(coreReportData, null, null, token);
        }

        /// <summary>
        /// Joins the pairs as key=value separated by &amp;, URL-encoding both sides; a key added
        /// twice would appear once with its values comma-joined by NameValueCollection.
        /// </summary>
        private static string JoinNvcToQs(NameValueCollection qs)
        {
            return string.Join(
                @"&",
                Array.ConvertAll(qs.AllKeys, key => string.Format("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(qs[key])))
                );
        }

        /// <summary>
        /// Compares ordinally, ignoring case, against three module identifiers, so "iemodule" also
        /// counts.
        /// </summary>
        public static bool IsReportWeb(string identifier)
        {
            return string.Compare(identifier, "IEModule", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(identifier, "FFModule", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(identifier, "WebKitModule", StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
