using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebFacades;
using ReportExtractor = BriveTor.ASM.BusinessLogic.Service.ReportExtractor;

namespace BriveTor.ASM.Web.Reporting
{
    /// <summary>
    /// The report pages' code (web/Reporting/*.aspx, the pages ReportHelper.BuildReportRequest names): the page's
    /// FRMKEY_* values become the report data (CommonReportData), the server's report extractor makes the report and the
    /// page shows it; asked for CSV (FRMKEY_EXPORT_TYPE), the page sends the client to the CSV file the extractor wrote.
    /// A page whose report the extractor makes otherwise overrides Report. The server's error goes to Error.aspx, its
    /// report exceptions (no data for the applications) to FYI.aspx.
    /// </summary>
    public class BaseReport : Page
    {
        private string _report;

        /// <summary>The user the report is made for (the one of FRMKEY_TOKEN)</summary>
        protected int UserId { get; private set; }

        /// <summary>Where the client is sent instead of a report shown here</summary>
        protected string Location { get; set; }

        /// <summary>The form the client asked the report in</summary>
        protected ExportType Export
        {
            get
            {
                ExportType export;
                // The match ignores case. A missing or unknown value leaves export at the enum's
                // zero value, so that value is what a plain request gets.
                Enum.TryParse(Request.QueryString["FRMKEY_EXPORT_TYPE"], true, out export);
                return export;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // the web UI facades read the token from the session when no one has logged in to the site
            if (Request.QueryString["FRMKEY_TOKEN"] != null)
                Session["FRMKEY_TOKEN"] = Request.QueryString["FRMKEY_TOKEN"];

            try
            {
                CommonReportData crd;
                // The token must already be in the session. The transaction is committed before
                // Report runs, so the report is made outside it.
                using (var helper = new TokenServiceHelper(BaseFacade.Token))
                {
                    helper.BeginTran(Transaction.TransactionLengthEnum.Long);
                    UserId = new AuthenticatedUser().GetUser(helper.Transaction).DELEntity.user_id;
                    crd = new CommonReportData(helper.Transaction, this, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, UserId);
                    helper.CommitTran();
                }
                // Any exception from Report, like one from the user lookup, becomes a redirect.
                _report = Report(crd);
            }
            catch (ReportException ex)
            {
                // This catch must come before the general one, so that report exceptions go to FYI
                // rather than Error.
                Location = "~/FYI.aspx?message=" + HttpUtility.UrlEncode(ex.Message);
            }
            catch (Exception ex)
            {
                Location = "~/Error.aspx?message=" + HttpUtility.UrlEncode(ex.Message);
            }
            // The redirect stays outside the try, so the exception Response.Redirect raises to end
            // the response is not caught above. After a redirect Render is never reached.
            if (Location != null)
                Response.Redirect(Location);
        }

        /// <summary>
        /// The report the extractor makes for the page's values: its page, or in CSV the link to the file it wrote, of the
        /// resolution's CSV form where there is one (app_group_summary_csv for app_group_summary, ...)
        /// </summary>
        protected virtual string Report(CommonReportData crd)
        {
            // Every form but PlainText gets the extractor's page, including the default form when
            // the parameter is absent.
            if (Export != ExportType.PlainText)
                return ReportExtractor.Retrieve(crd);

            // For example, app_group_summary becomes app_group_summary_csv when Resolution defines
            // it; otherwise the resolution stays as it is. crd.URL itself is changed.
            string csv = crd.URL["FRMKEY_RESOLUTION"] + "_csv";
            if (Enum.IsDefined(typeof(RuleModuleManager.Resolution), csv))
                crd.URL["FRMKEY_RESOLUTION"] = csv;
            string link = ReportExtractor.RetrieveCsv(crd, crd.CustomisationID, crd.URL);
            if (string.IsNullOrEmpty(link))
                throw new ASMException("The CSV report could not be made; the server's log says why");
            Location = link;
            // A null report means OnLoad redirects to Location.
            return null;
        }

        /// <summary>A report's table, as the page shows it</summary>
        protected string Show(DataTable table)
        {
            var data = new DataSet();
            data.Tables.Add(table);
            return Show(data);
        }

        /// <summary>The named properties of the items, a row each, as the page shows them</summary>
        protected string Show<T>(IEnumerable<T> items, params string[] columns)
        {
            // The type's name becomes the table name, which is shown as the section heading.
            var table = new DataTable(typeof(T).Name);
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (T item in items)
                table.Rows.Add(columns.Select(c => typeof(T).GetProperty(c).GetValue(item, null)).ToArray());
            return Show(table);
        }

        /// <summary>A report's data set, its tables one after another: in HTML, or the lines of CSV</summary>
        protected string Show(DataSet data)
        {
            bool csv = Export == ExportType.PlainText;
            string title = Path.GetFileNameWithoutExtension(Request.FilePath);
            // The page's file name without its extension, e.g. Reporting/Summary.aspx gives
            // Summary.
            var page = new StringBuilder(csv ? "" : "<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h1>" + HttpUtility.HtmlEncode(title) + "</h1>");
            foreach (DataTable table in data.Tables)
            {
                if (!csv)
                    page.Append("<h2>" + HttpUtility.HtmlEncode(table.TableName) + "</h2><table class=\"report\">");
                // The column names come first, in CSV as well, so each table's CSV starts with its
                // own header line.
                page.Append(Row(table.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName), csv ? null : "th"));
                foreach (DataRow row in table.Rows)
                    page.Append(Row(row.ItemArray, csv ? null : "td"));
                if (!csv)
                    page.Append("</table>");
            }
            return page.Append(csv ? "" : "</body></html>").ToString();
        }

        // a row of cells in HTML (th or td), or a line of CSV
        private static string Row(IEnumerable<object> cells, string tag)
        {
            if (tag == null)
                return string.Join(",", cells.Select(c => AllAppIssueDetails.CSVItem(Convert.ToString(c)))) + "\r\n";
            return "<tr>" + string.Concat(cells.Select(c => "<" + tag + ">" + HttpUtility.HtmlEncode(Convert.ToString(c)) + "</" + tag + ">")) + "</tr>";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Render writes only _report, and a null report writes nothing, so none of the page's
            // own markup is sent.
            if (Export == ExportType.PlainText)
                Response.ContentType = "text/csv";
            writer.Write(_report);
        }
    }
}
