using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ReportCustomisationAdmin.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMReportCustomisation : WebService
    {
        [WebMethod]
        public List<Objects.ReportCustomisation> Read(string token, List<int> ids)
        {
            return ReportCustomisationAdmin.Read(token, ids);
        }

        [WebMethod]
        public Objects.ReportCustomisation Create(string token, Objects.ReportCustomisation entity)
        {
            return ReportCustomisationAdmin.Create(token, entity);
        }

        [WebMethod]
        public Objects.ReportCustomisation Update(string token, Objects.ReportCustomisation entity)
        {
            return ReportCustomisationAdmin.Update(token, entity);
        }

        [WebMethod]
        public Objects.ReportCustomisation Retreive(string token, Objects.ReportCustomisation entity)
        {
            return ReportCustomisationAdmin.Retreive(token, entity);
        }

        [WebMethod]
        public void Delete(string token, List<int> ids)
        {
            ReportCustomisationAdmin.Delete(token, ids);
        }

        [WebMethod]
        public string Export(string token, string[] identifiers)
        {
            return ReportCustomisationAdmin.Export(token, identifiers);
        }

        [WebMethod]
        public string Import(string token, string xml)
        {
            return ReportCustomisationAdmin.Import(token, xml);
        }
    }
}
