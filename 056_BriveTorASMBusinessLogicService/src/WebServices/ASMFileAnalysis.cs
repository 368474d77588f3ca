using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over FileAnalysisAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFileAnalysis : WebService
    {
        [WebMethod]
        public XmlNode GetSPAConfiguration(string token)
        {
            try
            {
                return FileAnalysisAdmin.GetSPAConfiguration(token).DocumentElement;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int LoadRunTimeAnalysis(string token, string guididentifier, byte[] gzipped_file_data)
        {
            try
            {
                return FileAnalysisAdmin.LoadRunTimeAnalysis(token, guididentifier, gzipped_file_data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int LoadSecurityData(string token, string guididentifier, string identifier, byte[] gzipped_file_data)
        {
            try
            {
                return FileAnalysisAdmin.LoadSecurityData(token, guididentifier, identifier, gzipped_file_data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
