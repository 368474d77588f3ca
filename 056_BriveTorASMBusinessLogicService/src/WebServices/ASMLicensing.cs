using System;
using System.Collections.Generic;
using System.Web.Services;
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
        [WebMethod]
        public string Read(string token)
        {
            return LicenseAdmin.Read(token);
        }

        [WebMethod]
        public List<Use> ReadUses(string token, ref string last_hash)
        {
            return LicenseAdmin.ReadUses(token, ref last_hash);
        }

        [WebMethod]
        public List<Use> Use(string token, List<Use> uses_in)
        {
            return LicenseAdmin.Use(token, uses_in);
        }

        [WebMethod]
        public void RationalUnlock(string token)
        {
            LicenseAdmin.RationalUnlock(token);
        }

        [WebMethod]
        public bool HasEntitlement(string token, string module)
        {
            return LicenseAdmin.HasEntitlement(token, module);
        }

        [WebMethod]
        public List<Objects.LicenseEntitlement> ReadEntitlements(string token)
        {
            return LicenseAdmin.Entitlements(token);
        }
    }
}
