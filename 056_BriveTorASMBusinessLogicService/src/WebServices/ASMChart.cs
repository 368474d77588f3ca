using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over Chart.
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
                Objects.Chart chart = new Objects.Chart();
                int green, amber, red, unanalysed, locked;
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
    }
}
