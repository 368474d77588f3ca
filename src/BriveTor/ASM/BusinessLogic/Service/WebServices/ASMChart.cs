using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.Tuples.Generic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over Chart, and the charts that RuleModuleArchitecture.ASMChart draws.
    /// </summary>
    [WebService(Namespace = "http://webservices.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMChart : WebService
    {
        [WebMethod]
        public Objects.Chart GetRagChartPieData(string token, string module_identifier, int? image_id, int? pre_image_id, int custom_report_id)
        {
            try
            {
                // Copies Chart's five out counts into one serializable object, because a SOAP
                // reply cannot carry out parameters from a nested call.
                Objects.Chart chart = new Objects.Chart();
                int green, amber, red, unanalysed, locked;
                // Chart takes pre_image_id before image_id, which is the reverse of this method's
                // own parameter order.
                Chart.GetRagChartPieData(token, module_identifier, pre_image_id, image_id, custom_report_id, out green, out amber, out red, out unanalysed, out locked);
                chart.Green = green;
                chart.Amber = amber;
                chart.Red = red;
                chart.Unanalysed = unanalysed;
                chart.Locked = locked;
                return chart;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public byte[] GetRagChartImageBytesFromRags(RuleModuleArchitecture.Charts.Rags rags, ChartAppearance chart_params)
        {
            try
            {
                // A client may omit chart_params; a default ChartAppearance is used then.
                return RuleModuleArchitecture.ASMChart.GetRagChartImageBytes(rags, chart_params ?? new ChartAppearance());
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public byte[] GetIssueDistributionBarChart(string token, List<int> app_sids, int? customisation_id, List<Pair<string, string>> parameters, List<int> selected_app_sids)
        {
            try
            {
                // GetIssueDistributionData fills these by ref; the chart is drawn from the table
                // alone.
                int tMax = 0, tPortfolio = 0;
                // The reports base URL comes from the server's configuration, not from the caller.
                DataTable data = ReportExtractor.GetIssueDistributionData(new CommonReportData(token, app_sids, customisation_id, Singleton<ServerConfiguration>.Instance.ReportsBaseUrl, ASMReportExtractor.ToNameValueCollection(parameters), selected_app_sids, null, null), ref tMax, ref tPortfolio);
                ChartAppearance appearance = new ChartAppearance();
                // The size is fixed at 600 by 300 pixels; the caller has no way to change it.
                appearance.Size = new System.Drawing.Size(600, 300);
                return RuleModuleArchitecture.ASMChart.GetIssueDistributionBarChartBytes(data, appearance);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
