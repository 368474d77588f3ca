using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ReportCustomisationAdmin.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMReportCustomisation : WebService
    {
        /// <summary>
        /// This service's namespace is part of its SOAP contract and differs from that of
        /// ASMLicensing. Changing it breaks existing proxies.
        /// </summary>
        [WebMethod]
        public List<Objects.ReportCustomisation> Read(string token, List<int> ids)
        {
            try
            {
                return ReportCustomisationAdmin.Read(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The rethrow closes the path for the compiler. If wrap_and_throw returns, the
                // original exception propagates unchanged.
                throw;
            }
        }

        [WebMethod]
        public Objects.ReportCustomisation Create(string token, Objects.ReportCustomisation entity)
        {
            try
            {
                return ReportCustomisationAdmin.Create(token, entity);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.ReportCustomisation Update(string token, Objects.ReportCustomisation entity)
        {
            try
            {
                return ReportCustomisationAdmin.Update(token, entity);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The operation name is spelled Retreive, and so is the admin method. The name is part of
        /// the contract, so a rename breaks callers.
        /// </summary>
        [WebMethod]
        public Objects.ReportCustomisation Retreive(string token, Objects.ReportCustomisation entity)
        {
            try
            {
                return ReportCustomisationAdmin.Retreive(token, entity);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void Delete(string token, List<int> ids)
        {
            try
            {
                ReportCustomisationAdmin.Delete(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string RetrieveReportCover(string token)
        {
            try
            {
                return ReportCustomisationAdmin.RetrieveReportCover(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// Export returns a string and Import below accepts one. Neither is parsed or checked here,
        /// and both are handled entirely by ReportCustomisationAdmin.
        /// </summary>
        [WebMethod]
        public string Export(string token, string[] identifiers)
        {
            try
            {
                return ReportCustomisationAdmin.Export(token, identifiers);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string Import(string token, string xml)
        {
            try
            {
                return ReportCustomisationAdmin.Import(token, xml);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
