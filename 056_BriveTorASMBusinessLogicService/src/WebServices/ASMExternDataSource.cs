using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
            return ExternDataSource.ReadExternDataSources(token, data_source_id, rule_module_id);
        }

        [WebMethod]
        public List<Objects.ExternDataSource> ReadAll(string token)
        {
            return ExternDataSource.ReadExternDataSources(token);
        }

        [WebMethod]
        public bool UpdateExternProdSettings(string token, string[] settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version)
        {
            return ExternDataSource.UpdateExternProdSettings(token, settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version);
        }

        [WebMethod]
        public bool DeleteSourceMapping(string token, int source_id)
        {
            return ExternDataSource.DeleteSourceMapping(token, source_id);
        }

        [WebMethod]
        public bool DeleteJournal(string token, string publisher, int source_id)
        {
            return ExternDataSource.DeleteJournal(token, publisher, source_id);
        }

        [WebMethod]
        public void AcceptJournal(string token, int compatibility_comment_id)
        {
            ExternDataSource.AcceptJournal(token, compatibility_comment_id);
        }

        [WebMethod]
        public void CheckAllDataSource(string token, bool version, bool manufacturer, bool app_name)
        {
            ExternDataSource.CheckAllDataSource(token, version, manufacturer, app_name, token);
        }

        [WebMethod]
        public System.Data.DataSet ReadDataData(string token, string identifier)
        {
            return ExternDataSource.ReadDataData(token, identifier);
        }

        [WebMethod]
        public DataSet ReadDataDataWithSource(string token, string sourceID)
        {
            return ExternDataSource.ReadDataData(token, sourceID);
        }

    }
}
