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
    /// The web service over VMConfigurationAdmin.
    /// </summary>
    [WebService(Namespace = "http://softvendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMVMConfiguration : WebService
    {
        /// <summary>
        /// Each web method forwards to VMConfigurationAdmin and passes any exception to
        /// XMLExceptionWrapper, so callers receive failures in its wrapped form.
        /// </summary>
        [WebMethod]
        public Objects.VMConfiguration[] RetrieveUserVMConfigurations(string token)
        {
            try
            {
                return VMConfigurationAdmin.RetrieveUserVMConfigurations(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // Rethrows the original exception if wrap_and_throw returns. It also gives every
                // path an exit, so the compiler needs no return value after the catch.
                throw;
            }
        }

        [WebMethod]
        public Objects.VMConfiguration RetrieveUserVMConfiguration(string token, int id)
        {
            try
            {
                return VMConfigurationAdmin.RetrieveUserVMConfiguration(token, id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.VMConfiguration[] SaveUserVMConfigurations(string token, Objects.VMConfiguration[] vmConfigurations)
        {
            try
            {
                return VMConfigurationAdmin.SaveUserVMConfigurations(token, vmConfigurations);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteUserVMConfigurations(string token, int[] ids)
        {
            try
            {
                VMConfigurationAdmin.DeleteUserVMConfigurations(token, ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
