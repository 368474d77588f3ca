using System;
using System.Collections.Generic;
using System.Web.Services;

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
            return CompatibilityManagementAdmin.Read(token, rule_module_id, application_id);
        }

        [WebMethod]
        public List<Objects.ApplicationCompatibility> Create(string token, List<int> rule_module_id_list, int application_id, Objects.ApplicationCompatibilityComment status)
        {
            return CompatibilityManagementAdmin.Create(token, rule_module_id_list, application_id, status);
        }

        [WebMethod]
        public void SetStatus(string token, int app_compat_id, Objects.ApplicationCompatibilityComment status)
        {
            CompatibilityManagementAdmin.SetStatus(token, app_compat_id, status);
        }

        [WebMethod]
        public void DeleteStatus(string token, int app_compat_id, int status_id)
        {
            CompatibilityManagementAdmin.DeleteStatus(token, app_compat_id, status_id);
        }
    }
}
