using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over RoleAdmin.
    /// </summary>
    [WebService(Namespace = "http://softwaremanager.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMRole : WebService
    {
        [WebMethod]
        public List<Objects.Role> Create(string token, List<Objects.Role> roles)
        {
            return RoleAdmin.Create(token, roles);
        }

        [WebMethod]
        public List<Objects.Role> Read(string token, List<int> ids)
        {
            return RoleAdmin.Read(token, ids);
        }

        [WebMethod]
        public void Update(string token, List<Objects.Role> roles)
        {
            RoleAdmin.Update(token, roles);
        }

        [WebMethod]
        public void Delete(string token, List<int> ids)
        {
            RoleAdmin.Delete(token, ids);
        }

        [WebMethod]
        public List<Objects.Facility> ReadFacilities(string token, int role_id)
        {
            return RoleAdmin.ReadFacilities(token, role_id);
        }

        [WebMethod]
        public void AddFacilities(string token, int role_id, List<int> facility_ids)
        {
            RoleAdmin.AddFacilities(token, role_id, facility_ids);
        }

        [WebMethod]
        public void RemoveFacilities(string token, int role_id, List<int> facility_ids)
        {
            RoleAdmin.RemoveFacilities(token, role_id, facility_ids);
        }
    }
}
