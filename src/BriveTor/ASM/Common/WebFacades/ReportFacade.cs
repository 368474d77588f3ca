/*
 * Produces PDF and CSV reports through the report extractor service. Each export looks up, or
 * creates, the default customisation profile for the module named in the FRMKEY_MODULE_ID query
 * value. It then forwards every query key and value as string pairs, together with the optional
 * pre and post image ids. The Begin and End calls are made back to back, so each export blocks
 * until the report is returned.
 */
using System;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Collections.Specialized;

namespace BriveTor.ASM.Common.WebFacades
{
    public class ReportFacade : BaseFacade
    {
        public static byte[] GetPdfReport(NameValueCollection query, int? pre_image_id, int? post_image_id)
        {
            ReportCustomisation profile = CustomisationFacade.GetDefaultCustomisation(query["FRMKEY_MODULE_ID"]);
            // Example: the query a=1&FRMKEY_MODULE_ID=M1 becomes the pairs (a,1) and
            // (FRMKEY_MODULE_ID,M1). The module key is sent along with the rest.
            IAsyncResult var = WebServiceFactory.ASMReportExtractor.BeginReadPdf(
                            BaseFacade.Token,
                            null,
                            profile.Id,
                            query.AllKeys.Select(x => new PairOfStringString { first = x, second = query[x] }).ToArray(),
                            pre_image_id, post_image_id,
                            null, null);
            return WebServiceFactory.ASMReportExtractor.EndReadPdf(var);
        }

        public static string GetModuleIdentifier( string query )
        {
            const string MODULE = "module='";

            // Example: for "select x where module='SEC' and y" the start lands just after module='
            // and the result is "SEC". With no module=' text the method returns null. With no
            // closing quote IndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
            int module_start = query.IndexOf( MODULE );
            if ( module_start != -1 )
            {
                module_start += MODULE.Length;
                int module_end = query.IndexOf( "'", module_start );
                string result = query.Substring( module_start, module_end - module_start );
                return result;
            }
            return null;
        }

        public static string GetCsvReport(NameValueCollection query, int? pre_image_id, int? post_image_id)
        {
            ReportCustomisation profile = CustomisationFacade.GetDefaultCustomisation(query["FRMKEY_MODULE_ID"]);
            IAsyncResult var = WebServiceFactory.ASMReportExtractor.BeginReadCsv(
                                BaseFacade.Token,
                                null,
                                profile.Id,
                                query.AllKeys.Select(x => new PairOfStringString { first = x, second = query[x] }).ToArray(),
                                pre_image_id, post_image_id,
                                null, null);
            return WebServiceFactory.ASMReportExtractor.EndReadCsv(var);

        }
    }
}
