using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over CompatibilityManagementAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMCompatibilityManagement : WebService
    {
        [WebMethod]
        public List<Objects.ApplicationCompatibility> Read(string token, int? rule_module_id, int? application_id)
        {
            try
            {
                // Either id may be null and is passed through as null, so the filter is left to
                // CompatibilityManagementAdmin.
                return CompatibilityManagementAdmin.Read(token, rule_module_id, application_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationCompatibility> Create(string token, List<int> rule_module_id_list, int application_id, Objects.ApplicationCompatibilityComment status)
        {
            try
            {
                // One call can link several rule modules to a single application, all with the
                // same status.
                return CompatibilityManagementAdmin.Create(token, rule_module_id_list, application_id, status);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetStatus(string token, int app_compat_id, Objects.ApplicationCompatibilityComment status)
        {
            try
            {
                // Changes the status of an existing compatibility record, identified by
                // app_compat_id.
                CompatibilityManagementAdmin.SetStatus(token, app_compat_id, status);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteStatus(string token, int app_compat_id, int status_id)
        {
            try
            {
                // Both ids are passed on: the record and the status to remove from it.
                CompatibilityManagementAdmin.DeleteStatus(token, app_compat_id, status_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
