using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over ExternDataSource.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMExternDataSource : WebService
    {
        [WebMethod]
        public List<Objects.ExternDataSource> Read(string token, int data_source_id, int rule_module_id)
        {
            try
            {
                // Reads only the sources that match both ids.
                return ExternDataSource.ReadExternDataSources(token, data_source_id, rule_module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ExternDataSource> ReadAll(string token)
        {
            try
            {
                // The same read with no id filter.
                return ExternDataSource.ReadExternDataSources(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateExternProdSettings(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version)
        {
            try
            {
                // The four flags and trustlevel are passed through unchanged. settings and
                // matched_modules are string arrays, so a SOAP client sends them as repeated
                // elements.
                return ExternDataSource.UpdateExternProdSettings(token, settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteSourceMapping(string token, int source_id)
        {
            try
            {
                // The bool result comes from ExternDataSource and is returned to the client as is.
                return ExternDataSource.DeleteSourceMapping(token, source_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteJournal(string token, string publisher, int source_id)
        {
            try
            {
                // Removes the journal of one publisher for a single source; both values are
                // needed.
                return ExternDataSource.DeleteJournal(token, publisher, source_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void AcceptJournal(string token, int compatibility_comment_id)
        {
            try
            {
                // Accepts the compatibility comment identified by compatibility_comment_id.
                ExternDataSource.AcceptJournal(token, compatibility_comment_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void CheckAllDataSource(string token, bool version, bool manufacturer, bool app_name)
        {
            try
            {
                // The token is passed twice: once as the credential and again as the final
                // argument.
                ExternDataSource.CheckAllDataSource(token, version, manufacturer, app_name, token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public System.Data.DataSet ReadDataData(string token, string identifier)
        {
            try
            {
                // A DataSet goes over SOAP with its schema inline, so the client can rebuild the
                // tables.
                return ExternDataSource.ReadDataData(token, identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataSet ReadDataDataWithSource(string token, string sourceID)
        {
            try
            {
                // This makes the same call as ReadDataData, with sourceID in the place of
                // identifier.
                return ExternDataSource.ReadDataData(token, sourceID);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

    }
}
