/*
 * Turns report HTML into single-file MHT archives and derives report names from report URLs.
 * Markup first goes through PrepareToMht, which asks HtmlHelper.CleanUp to inline style sheets and
 * background images, make URLs absolute and strip interactivity. The result is written to a file
 * on disk, which CDO reads by path or file URL and returns as MIME HTML through an ADODB stream
 * that is saved to the target path. GetReportDetails and GetReportDisplayName map URL query keys
 * and page names to a report type through ReportHelper.ReportRepresentatives. BrandHtml and
 * WordifyHtml are separate string transforms that add a cover image or strip expand/collapse
 * controls, event handlers and sort rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using System.IO;
using CDO;
using ADODB;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Common.Web.CSSParser;

namespace BriveTor.ASM.Common.Reporting
{
    public class ExportHelper
    {
        /// <summary>
        /// Widens any width="90%" attribute text to 100%, prepends a cover image and two line
        /// breaks to the first body element, and removes every table cell whose text starts with
        /// "Expand". The image path is baseUrl joined directly to "images/cover_landscape.jpg", so
        /// baseUrl needs its trailing slash: a base of ../site/ gives
        /// ../site/images/cover_landscape.jpg. Returns the re-serialized document.
        /// </summary>
        public static string BrandHtml(string html, string baseUrl)
        {
            html = html.Replace("width=\"90%\"", "width=\"100%\"");
            HtmlAgilityPack.HtmlDocument doc = HtmlHelper.StringToHtmlDoc(html);

            HtmlNodeCollection bodyNodes = doc.DocumentNode.SelectNodes("//body");
            // SelectNodes yields null rather than an empty collection when nothing matches, hence
            // the null checks here and below.
            if (bodyNodes != null)
            {
                bodyNodes[0].InnerHtml = "<p><IMG width=\"849\" height=\"600\" alt=\"\" src=\"" + baseUrl + "images/cover_landscape.jpg\" border=0></IMG></p>" + "<br /><br />" + bodyNodes[0].InnerHtml;
            }

            HtmlNodeCollection tdCollection = doc.DocumentNode.SelectNodes("//td");

            // ToList copies the matches first, so nodes are detached only after the selection has
            // been fully enumerated.
            if (tdCollection != null)
                tdCollection.Where(n => n.InnerText.StartsWith("Expand")).ToList().ForEach(n => n.Remove());

            return doc.DocumentNode.OuterHtml;
        }

        /// <summary>
        /// Unpacks one object argument into the four ExportToMHT inputs, in order: markup, page
        /// Uri, MHT destination path and temporary HTML path. The single-object signature lets it
        /// serve as a callback taking object; any other argument than a Quadruple&lt;string, Uri,
        /// string, string&gt; makes the cast throw InvalidCastException.
        /// </summary>
        public static void ToMHT(object parameters)
        {
            var quadruple = (Quadruple<string, Uri, string, string>)parameters;
            var html = quadruple.first;
            var pageUrl = quadruple.second;
            var mhtFileLocation = quadruple.third;
            var tempFileLocation = quadruple.fourth;
            ExportToMHT(html, pageUrl, mhtFileLocation, tempFileLocation);
        }

        /// <summary>
        /// Writes the prepared markup to tempFileLocation as UTF-8, has CDO build MIME HTML from
        /// that file, and saves the result over mhtFileLocation. The finally block deletes the
        /// temporary file whether or not conversion succeeds, and swallows any delete error so it
        /// cannot replace the conversion's own exception.
        /// </summary>
        public static void ExportToMHT(string html, Uri pageUrl, string mhtFileLocation, string tempFileLocation)
        {
            string preparedHtml = PrepareToMht(html, pageUrl);
            File.WriteAllText(tempFileLocation, preparedHtml, Encoding.UTF8);
            try
            {
                ADODB.Stream stream = ConvertToMHT(tempFileLocation);
                stream.SaveToFile(mhtFileLocation, SaveOptionsEnum.adSaveCreateOverWrite);
            }
            finally
            {
                try
                {
                    File.Delete(tempFileLocation);
                }
                catch { }
            }
        }

        /// <summary>
        /// Takes the outer HTML of the body's parent, the root html element, from a WinForms
        /// document and exports it using the document's own Url. The url argument is passed on as
        /// the temporary file path, so it must be a writable file location rather than a web
        /// address.
        /// </summary>
        public static void ExportToMHTUnAttendedHidden(string outfilename, System.Windows.Forms.HtmlDocument htmlDoc, string url, string baseUrl)
        {
            string html = htmlDoc.Body.Parent.OuterHtml;
            ExportHelper.ExportToMHT(html, htmlDoc.Url, outfilename, url);
        }

        /// <summary>
        /// Names the output after output, or title when output is null, plus a timestamp id, so
        /// title "Report" gives "Report [&lt;id&gt;].htm" in directory. The prepared markup is
        /// written to that .htm file and converted to a sibling .mht, whose full path is handed
        /// back through output. Unlike ExportToMHT, the intermediate .htm file stays on disk and is
        /// written with File.WriteAllText's default encoding.
        /// </summary>
        public static void ExportToWord(ref string output, string html, Uri url, string title, string directory, string baseUrl)
        {
            // The base name becomes part of the format string, so a name containing { or } makes
            // string.Format throw FormatException.
            output = string.Format((output ?? title) + " [{0}].htm", GetFriendlyFileId());

            string fileName = Path.Combine(directory, output);
            string mhtFile = Path.Combine(directory, Path.GetFileNameWithoutExtension(output) + ".mht");
            output = mhtFile;

            string html_toMHT = PrepareToMht(html, url);
            string branded = BrandHtml(html, baseUrl);
            File.WriteAllText(fileName, html_toMHT);
            ADODB.Stream stream = ConvertToMHT(fileName);
            stream.SaveToFile(mhtFile, SaveOptionsEnum.adSaveCreateOverWrite);

        }
        /// <summary>
        /// Builds a 17-digit local-time stamp from year, month, day, hour, minute, second and
        /// millisecond, each zero-padded: a time of 9:05:03.007 contributes 090503007 at the end.
        /// Ids sort in time order, and two calls within the same millisecond get the same id.
        /// </summary>
        public static string GetFriendlyFileId()
        {
            DateTime now = DateTime.Now;

            return now.Year.ToString("0000") +
                now.Month.ToString("00") +
                now.Day.ToString("00") +
                now.Hour.ToString("00") +
                now.Minute.ToString("00") +
                now.Second.ToString("00") +
                now.Millisecond.ToString("000");

        }
        /// <summary>
        /// Reads FRMKEY_MODULE_ID and FRMKEY_RESOLUTION from the URL, finds the matching report
        /// type, then sets report to its display name and resolution to that type's identifier.
        /// When nothing matches, module and resolution keep whatever the URL held and report stays
        /// empty.
        /// </summary>
        public static void GetReportDetails(string url, out string module, out string report, out string resolution)
        {
            module = GetDataFromUrl(url, "FRMKEY_MODULE_ID");
            resolution = GetDataFromUrl(url, "FRMKEY_RESOLUTION");
            report = "";

            List<KeyValuePair<ReportType, ReportRepresentative>> representatives;

            // Without a resolution key the last path segment, such as "Page.aspx", is compared
            // case-sensitively with each entry's page name plus ".aspx".
            if (string.IsNullOrEmpty(resolution))
            {
                string page = new Uri(url).Segments.Last();
                representatives = ReportHelper.ReportRepresentatives
                    .Where(rr => rr.Value.Url + ".aspx" == page).ToList();
            }
            else
            {
                // Copies resolution into a local because a lambda cannot capture an out parameter.
                string res = resolution;
                representatives = ReportHelper.ReportRepresentatives
                    .Where(r => r.Value.Identifier == res).ToList();
            }

            if (!representatives.Any()) return;

            // Single needs exactly one match. Page names shared by several entries, such as
            // MoeGroupSummary and ObtainReport, make it throw InvalidOperationException when the
            // URL has no resolution; the identifiers are all distinct, so matching on resolution
            // yields at most one.
            ReportType reportType = representatives.Single().Key;
            report = GetReportDisplayName(reportType);
            // Resolution is re-read from the table, so a URL matched by page name still returns
            // that type's identifier.
            resolution = ReportHelper.ReportRepresentatives[reportType].Identifier;

            // Search pages replace the display name with text built from the URL-decoded search
            // text, application name and table: search "a.dll" and table "msi_File" give "Search
            // for files: a.dll; Table: File". Each part is added only when its key has a value.
            if (reportType == ReportType.SearchBrowse)
            {
                string search = GetDataFromUrl(url, "FRMKEY_SEARCH_FOR");
                report = "Search" + (string.IsNullOrEmpty(search) ? "" : " for files: " + HttpUtility.UrlDecode(search));

                string application;
                if (!string.IsNullOrEmpty(application = GetDataFromUrl(url, "FRMKEY_APP_NAME")))
                {
                    report += "; Application: " + HttpUtility.UrlDecode(application);
                }

                string table;
                if (!string.IsNullOrEmpty(table = GetDataFromUrl(url, "FRMKEY_TABLE")))
                {
                    // Only a leading msi_ is removed; other table names are shown as they are and
                    // are not URL-decoded.
                    if (table.StartsWith("msi_"))
                    {
                        table = table.Substring(4);
                    }

                    report += "; Table: " + table;
                }
            }
        }

        /// <summary>
        /// Maps a report type to a readable title. EffortCalculator, SearchBrowse, Unknown and any
        /// other unlisted type return an empty string. These titles are separate from
        /// ReportExportNames.Constants and some differ: SiteMap gives "Sitemap" here while
        /// RemediationSiteMap is "Sitemap View".
        /// </summary>
        public static string GetReportDisplayName(ReportType reportType)
        {
            string reportName = string.Empty;
            switch (reportType)
            {
                case ReportType.OverviewSummary:
                    reportName = "Overview Summary";
                    break;
                case ReportType.EstateView:
                    reportName = "Estate View";
                    break;
                case ReportType.AssessmentApplication:
                    reportName = "Application Issues";
                    break;
                case ReportType.AssessmentAction:
                    reportName = "Application Actions";
                    break;
                case ReportType.PivotIssues:
                    reportName = "Issue View";
                    break;
                case ReportType.PivotActions:
                    reportName = "Action View";
                    break;
                case ReportType.ActionDetail:
                    reportName = "Action Remediation";
                    break;
                case ReportType.ApplicationDetail:
                    reportName = "Application Remediation";
                    break;
                case ReportType.SiteMap:
                    reportName = "Sitemap";
                    break;
                case ReportType.AdSom:
                    reportName = "Organizational Units";
                    break;
                case ReportType.AdGroup:
                    reportName = "AD Groups";
                    break;
                case ReportType.SccmCollection:
                    reportName = "ConfigMgr Collections";
                    break;
                case ReportType.User:
                    reportName = "Users";
                    break;
                case ReportType.Computer:
                    reportName = "Devices";
                    break;
                case ReportType.ForwardPath:
                    reportName = "Forward Path";
                    break;
            }
            return reportName;
        }

        /// <summary>
        /// Takes the markup and the associated Uri and prepares it to be saved
        /// to an MHT file.
        /// </summary>
        public static string PrepareToMht(string html, Uri url)
        {
            HtmlAgilityPack.HtmlDocument doc = HtmlHelper.StringToHtmlDoc(html);
            return PrepareToMht(doc, url);
        }
        
        /// <summary>
        /// Collects the style sheets from the serialized markup before CleanUp edits the document,
        /// so they are read from the page as loaded.
        /// </summary>
        public static string PrepareToMht(HtmlAgilityPack.HtmlDocument doc, Uri url)
        {
            List<StyleSheet> styleSheets = CssParser.GetStyleSheets(url, doc.DocumentNode.OuterHtml);

            // The combined flags ask CleanUp to remove interactivity, inline style sheets and
            // background images, make every URL absolute, and reveal hidden and collapsed
            // elements.
            HtmlHelper.CleanUp(
                doc,
                url,
                CleanOptions.RemoveInteractivity | CleanOptions.InlineStyleSheets | CleanOptions.ReplaceAllUrlsToAbsolute | CleanOptions.InlineBackgroundImages
                | CleanOptions.ShowHiddenElements
                | CleanOptions.ExpandCollapsed,
                styleSheets
                );

            // Prepends an HTML 4.01 Strict doctype, then rewrites single-quoted src attributes to
            // double quotes, e.g. src='a.png' becomes src="a.png"; the lazy match stops at the
            // first closing quote.
            string output = "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">" + HtmlHelper.HtmlDocToString(doc);
            output = Regex.Replace(output, @"src='(.*?)'", "src=\"$1\"");

            // Drops the local reference and forces a full garbage collection before the string is
            // returned.
            doc = null;
            GC.Collect();

            return output;
        }

        /// <summary>
        /// Reduces report markup to static content through a fixed order of string edits: shared
        /// interactivity removal, then the comment-delimited expand/collapse-all block, then inputs
        /// between the link markers turned into images, then event-handler attributes,
        /// javascript:void(0); text, the sort header row and expand/collapse images. Finally, a
        /// Remediation link following a closing span is replaced by an empty-href link on a new
        /// line.
        /// </summary>
        public static string WordifyHtml(string html)
        {
            int start = 0;
            int end = 0;

            const string startLink = "<!--Expand/Collapse All Links : Begin-->";
            const string endLink = "<!--Expand/Collapse All Links : End-->";
            const string startpoint = "<!--link startpoint-->";
            const string endpoint = "<!--link endpoint-->";

            html = HtmlHelper.RemoveInteractivityElements(html);

            // remove expand/collapse all links
            start = html.IndexOf(startLink);
            end = html.IndexOf(endLink);
            // A marker at index 0 is treated like a missing one, so it is left in place. The end
            // marker must follow the start marker; everything from the start marker through the
            // end marker is dropped.
            if (start > 0)
            {
                var sb = new StringBuilder(html.Length);
                sb.Append(html.Substring(0, start));
                sb.Append(html.Substring(end + endLink.Length));
                html = sb.ToString();
            }

            // replace the links with images
            start = html.IndexOf(startpoint);
            end = html.IndexOf(endpoint);
            // Only the text between the markers has <INPUT renamed to <IMG, case-sensitively; the
            // start marker is kept and the end marker is removed.
            if (start > 0)
            {
                var strb = new StringBuilder(html.Length);
                var sb = new StringBuilder(end - start);

                strb.Append(html.Substring(0, start));
                sb.Append(html.Substring(start, end - start));
                sb.Replace("<INPUT", "<IMG");
                strb.Append(sb.ToString());
                strb.Append(html.Substring(end + endpoint.Length));
                html = strb.ToString();
            }

            // remove "onclick" or "onmouseover" events
            Regex regex = new Regex(@"\s+(on(load|click|mouseover|mouseenter|mouseleave)\s*=\s*((""[^""]+"")|('[^']+')))", RegexOptions.IgnoreCase);
            // Group 1 spans the leading whitespace plus the whole attribute with a non-empty
            // quoted value, so cutting it leaves the tag intact: <a onclick="go()" href=x> becomes
            // <a href=x>. Unquoted or empty values are not matched.
            MatchCollection matches = regex.Matches(html);
            if (matches.Count > 0)
            {
                var html2 = new StringBuilder(html.Length);
                start = 0;
                // Matches come in order and never overlap, so start only moves forward and the
                // text between them is copied unchanged.
                for (int i = 0; i < matches.Count; i++)
                {
                    Group group = matches[i].Groups[1];
                    html2.Append(html.Substring(start, group.Index - start));
                    start = group.Index + group.Length;
                }
                html2.Append(html.Substring(start));
                html = html2.ToString();
            }

            html = html.Replace("javascript:void(0);", "");

            // remove the row holding the sort image
            int sortIndex = html.IndexOf("images\\sort_asc.gif");
            // Finds the first backslash-style sort_asc.gif reference and removes its enclosing
            // table row. The backward scan looks for an uppercase "<TR " within 1000 characters
            // and the forward scan looks for "</TR>"; when neither is found the indices end
            // exactly 2000 apart, and the size check then skips removal.
            if (sortIndex > 0)
            {
                int rowStart = sortIndex - 3;
                for (; rowStart > sortIndex - 1000; rowStart--)
                {
                    if (html[rowStart] == ' ' && html[rowStart - 1] == 'R' && html[rowStart - 2] == 'T' && html[rowStart - 3] == '<')
                    {
                        rowStart -= 4;
                        break;
                    }
                }

                int rowEnd = sortIndex + 20;
                for (; rowEnd < sortIndex + 1000; rowEnd++)
                {
                    if (html[rowEnd] == '<' && html[rowEnd + 1] == '/' && html[rowEnd + 2] == 'T' && html[rowEnd + 3] == 'R' && html[rowEnd + 4] == '>')
                    {
                        rowEnd += 5;
                        break;
                    }
                }

                if (rowEnd - rowStart < 2000)
                {
                    html = html.Remove(rowStart, rowEnd - rowStart);
                }
            }

            // remove expand.gif and collapse.gif
            string pattern = "\\<img.*?(expand|collapse)\\.gif.?\\>";
            // Removes each img tag naming expand.gif or collapse.gif; the lazy match stays on one
            // line because . does not match newlines.
            Regex objPatt = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            html = objPatt.Replace(html, "");

            // click of remediation tag
            pattern = "\\</SPAN\\>\\s*\\<a.*\\>Remediation\\</a\\>";
            // The greedy .* runs on one line from a closing span to the last Remediation link on
            // that line, and the whole match is replaced by a line break and an empty-href link.
            objPatt = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            html = objPatt.Replace(html, "</SPAN><br /><a href=\"\">Remediation</a>");

            return html;
        }

        /// <summary>
        /// Writes html to pathfilename, has CDO build MIME HTML from that path, and saves the
        /// result over the same file, so the HTML is replaced in place by the archive. Every "/" is
        /// removed from both names first. Failures are logged, not thrown, and the method returns
        /// false if the message stream was never obtained.
        /// </summary>
        public static bool Write(string filename, string pathfilename, string html)
        {
            bool isMetaData = false;

            try
            {
                filename = filename.Replace("/", "");
                pathfilename = pathfilename.Replace("/", "");

                File.WriteAllText(pathfilename, html);

                //Create a new stream object to write the MIME formatted email
                CDO.Message cdoMessage = new CDO.Message();
                cdoMessage.MimeFormatted = true;
                cdoMessage.CreateMHTMLBody(pathfilename, CdoMHTMLFlags.cdoSuppressNone, "", "");
                cdoMessage.HTMLBodyPart.ContentTransferEncoding = "quoted-printable";

                try
                {
                    // Write the MIME formatted data to the stream
                    ADODB.Stream stream = cdoMessage.GetStream();
                    isMetaData = true;
                    stream.SaveToFile(pathfilename, SaveOptionsEnum.adSaveCreateOverWrite);

                }
                catch (Exception saveEx)
                {
                    // Save errors are wrapped with a message and then caught by the outer handler,
                    // which logs them.
                    throw new ApplicationException("Failed to save the MTH file due to error: " + saveEx.Message);
                }
            }

            catch (Exception ex)
            {
                Logger.Exception("ReportViewer encountered an error while saving the html file", ex);
            }

            return isMetaData;
        }
        private static ADODB.Stream ConvertToMHT(string url)
        {
            CDO.Message cdoMessage = new CDO.Message();
            cdoMessage.MimeFormatted = true;
            cdoMessage.CreateMHTMLBody("file://" + url.Replace("\\", "/"), CdoMHTMLFlags.cdoSuppressNone, null, null);
            cdoMessage.HTMLBodyPart.ContentTransferEncoding = "quoted-printable";
            return cdoMessage.GetStream();
        }
        private static string GetDataFromUrl(string url, string key)
        {
            return WebHelper.GetDataFromUrl(url, key);
        }

        /// <summary>
        /// Pairs two flags, with first holding enabled and second holding hidden.
        /// </summary>
        public class EnabledHidden : Pair<bool, bool>
        {
            public EnabledHidden(bool enabled, bool hidden) : base(enabled, hidden) { }
        }
    }
}
