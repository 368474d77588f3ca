using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over VMConfigurationAdmin.
    /// </summary>
    [WebService(Namespace = "http://softvendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMVMConfiguration : WebService
    {
        [WebMethod]
        public Objects.VMConfiguration[] RetrieveUserVMConfigurations(string token)
        {
            return VMConfigurationAdmin.RetrieveUserVMConfigurations(token);
        }

        [WebMethod]
        public Objects.VMConfiguration RetrieveUserVMConfiguration(string token, int id)
        {
            return VMConfigurationAdmin.RetrieveUserVMConfiguration(token, id);
        }

        [WebMethod]
        public Objects.VMConfiguration[] SaveUserVMConfigurations(string token, Objects.VMConfiguration[] vmConfigurations)
        {
            return VMConfigurationAdmin.SaveUserVMConfigurations(token, vmConfigurations);
        }

        [WebMethod]
        public void DeleteUserVMConfigurations(string token, int[] ids)
        {
            VMConfigurationAdmin.DeleteUserVMConfigurations(token, ids);
        }
    }
}
