/*
 * Builds a report URL from core report data, application ids and module names, and navigates the
 * shared cached browser to it. When the page loads, it is exported as MHT to the output file. If
 * the page turns out to be an error page, that page is saved instead and an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Common.Client.Reporting
{
    public static class ReportHelper
    {
        public static void SaveApplicationReport(
            string logonToken,
            string webServerBaseUrl,
            string tempFilesLocation,
            IEnumerable<int> appSids,
            int? pre_image_id,
            int? post_image_id,
            string outputfilename,
            string resolution,
            IEnumerable<string> modules,
            TimeSpan timeout,
            TimeSpan completion_delay)
        {
            // Slashes become underscores, e.g. a/b.mht becomes a_b.mht.
            string cleanedoutfilename = outputfilename.Replace("/", "_");

            List<string> appSidsAsStrs = appSids.Select(sid => sid.ToString()).ToList();

            // The representative whose Identifier equals resolution supplies the key. With no
            // match, FirstOrDefault gives the default key. modules.First() throws
            // InvalidOperationException when modules is empty.
            var reportData = new CoreReportData(
                Common.Reporting.ReportHelper.ReportRepresentatives.FirstOrDefault(o => o.Value.Identifier.Equals(resolution)).Key,
                modules.First()
            );
            var reportRequest = Common.Reporting.ReportHelper.BuildReportRequest(reportData, post_image_id,
                                                                           pre_image_id, logonToken, string.Empty, null, null);

            var info = new CachedBrowserObject.RequestInfo();

            // The customisation key is added only when applications are given and the request
            // lacks one.
            if (appSidsAsStrs.Any() && !reportRequest.Contains("FRMKEY_CUSTOMISATION="))
                reportRequest += "&FRMKEY_CUSTOMISATION=-2147483648";

            // One id uses FRMKEY_APP_SID and several use FRMKEY_APP_SIDS: ids 12 and 15 append
            // &FRMKEY_APP_SIDS=12,15.
            if (appSidsAsStrs.Any())
                reportRequest += "&" + (appSidsAsStrs.Count == 1 ? "FRMKEY_APP_SID" : "FRMKEY_APP_SIDS") + "=" + string.Join(",", appSidsAsStrs);
            
            // The module list is appended only for more than one module; a single module travels
            // in the report data.
            if (modules.Count() > 1)
                reportRequest = reportRequest + "&FRMKEY_CHECKED_REPORTS=" + string.Join(",", modules);

            info.url = webServerBaseUrl + reportRequest;
            info.target_frame = "_self";
            info.headers = "Content-Type: application/x-www-form-urlencoded;charset=UTF-8";
            info.suppress_scripting_errors = true;

            info.on_completion = (browser, e) =>
            {
                // ToUpper makes the error-page match ignore case.
                if (e.Url.AbsolutePath.ToUpper().Contains("ERROR.ASPX"))
                {
                    try
                    {
                        string errorReportName = string.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
                        string errorReportPath = Path.Combine(tempFilesLocation, errorReportName);
                        ExportHelper.ExportToMHTUnAttendedHidden(cleanedoutfilename, browser.Document, errorReportPath, webServerBaseUrl);
                    }
                    catch
                    {
                        // Any failure during export is replaced by this message.
                        throw new ApplicationException("Retrieving the report returned an error page. The error page could not be saved to the output file: " + cleanedoutfilename);
                    }
                    // Thrown even after a successful save. CachedBrowserObject catches it and
                    // RunRequest rethrows it to the caller.
                    throw new ApplicationException("Retrieving the report returned an error page. The error page was saved to the output file: " + cleanedoutfilename);
                }

                string reportName = string.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
                string reportPath = Path.Combine(tempFilesLocation, reportName);
                ExportHelper.ExportToMHTUnAttendedHidden(cleanedoutfilename, browser.Document, reportPath, webServerBaseUrl);
                // Returning true completes the request and releases RunRequest.
                return true;
            };

            // Blocks until the report is saved, an exception is raised, or the timeout expires.
            CachedBrowserObject.Instance.RunRequest(info, timeout, completion_delay);
        }
    }
}
