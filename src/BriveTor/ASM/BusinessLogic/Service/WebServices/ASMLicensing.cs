using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over LicenseAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMLicensing : WebService
    {
        /// <summary>
        /// Every method in this class hands the call to LicenseAdmin and sends any exception
        /// through XMLExceptionWrapper.wrap_and_throw before it leaves the service.
        /// </summary>
        [WebMethod]
        public string Read(string token)
        {
            try
            {
                return LicenseAdmin.Read(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // The compiler cannot see that wrap_and_throw leaves the method, so this rethrow
                // closes the path. If the wrapper ever returns, the original exception goes on
                // with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// last_hash is a ref parameter. ASMX reads it from the request and writes LicenseAdmin's
        /// value back into the response as an extra element.
        /// </summary>
        [WebMethod]
        public List<Use> ReadUses(string token, ref string last_hash)
        {
            try
            {
                return LicenseAdmin.ReadUses(token, ref last_hash);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Use> Use(string token, List<Use> uses_in)
        {
            try
            {
                return LicenseAdmin.Use(token, uses_in);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void RationalUnlock(string token)
        {
            try
            {
                LicenseAdmin.RationalUnlock(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool HasEntitlement(string token, string module)
        {
            try
            {
                return LicenseAdmin.HasEntitlement(token, module);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.LicenseEntitlement> ReadEntitlements(string token)
        {
            try
            {
                return LicenseAdmin.Entitlements(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
